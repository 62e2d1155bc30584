/*
 * Configuration element describing a person through seven string attributes. IdBPI, Ime and
 * Priimek are marked required and the other four are optional. Each property stores and fetches
 * its value through the base class's indexer, using the same name as the attribute.
 */
using System.Configuration;
using TALRITIX.eHealth.IK.Model.EHealthBase;

namespace IKReceptiTest.Configuration
{
	public class UporabnikConfigElement : ConfigurationElement
	{
		public UporabnikConfigElement()
		{
		}

		/// <summary>
		/// Copies all seven values from the model object, one per attribute, so the element mirrors
		/// it and can be written back to configuration; a null argument throws
		/// NullReferenceException on the first property read.
		/// </summary>
		public UporabnikConfigElement(ZdravstveniDelavec uporabnik)
		{
			IdBPI = uporabnik.IdBPI;
			Ime = uporabnik.Ime;
			Priimek = uporabnik.Priimek;
			Predpona = uporabnik.Predpona;
			Pripona = uporabnik.Pripona;
			Email = uporabnik.Email;
			Telefon = uporabnik.Telefon;
		}

		[ConfigurationProperty("IdBPI", IsRequired = true)]
		public string IdBPI
		{
			get { return (string)this["IdBPI"]; }
			set { this["IdBPI"] = value; }
		}

		[ConfigurationProperty("Ime", IsRequired = true)]
		public string Ime
		{
			get { return (string)this["Ime"]; }
			set { this["Ime"] = value; }
		}

		[ConfigurationProperty("Priimek", IsRequired = true)]
		public string Priimek
		{
			get { return (string)this["Priimek"]; }
			set { this["Priimek"] = value; }
		}

		[ConfigurationProperty("Predpona", IsRequired = false)]
		public string Predpona
		{
			get { return (string)this["Predpona"]; }
			set { this["Predpona"] = value; }
		}

		[ConfigurationProperty("Pripona", IsRequired = false)]
		public string Pripona
		{
			get { return (string)this["Pripona"]; }
			set { this["Pripona"] = value; }
		}

		[ConfigurationProperty("Email", IsRequired = false)]
		public string Email
		{
			get { return (string)this["Email"]; }
			set { this["Email"] = value; }
		}

		[ConfigurationProperty("Telefon", IsRequired = false)]
		public string Telefon
		{
			get { return (string)this["Telefon"]; }
			set { this["Telefon"] = value; }
		}
	}
}
