/*
 * Defines a configuration element whose seven string attributes are each stored and read through
 * the base class's keyed storage under the attribute's own name, with the getter casting the
 * stored value back to string. IdBPI is the only attribute marked required, so configuration that
 * omits it fails when the element is loaded; the other six are optional.
 */
using System.Configuration;
using TALRITIX.eHealth.IK.Model.EHealthBase;

namespace IKReceptiTest.Configuration
{
	public class InstitucijaConfigElement : ConfigurationElement
	{
		public InstitucijaConfigElement()
		{
		}

		/// <summary>
		/// Copies only IdBPI from the model object and leaves the optional attributes unset; a null
		/// argument throws NullReferenceException on the property read.
		/// </summary>
		public InstitucijaConfigElement(Institucija institucija)
		{
			IdBPI = institucija.IdBPI;
		}

		[ConfigurationProperty("IdBPI", IsRequired = true)]
		public string IdBPI
		{
			get { return (string)this["IdBPI"]; }
			set { this["IdBPI"] = value; }
		}

		[ConfigurationProperty("Id", IsRequired = false)]
		public string Id
		{
			get { return (string)this["Id"]; }
			set { this["Id"] = value; }
		}

		[ConfigurationProperty("Naziv", IsRequired = false)]
		public string Naziv
		{
			get { return (string)this["Naziv"]; }
			set { this["Naziv"] = value; }
		}

		[ConfigurationProperty("Ulica", IsRequired = false)]
		public string Ulica
		{
			get { return (string)this["Ulica"]; }
			set { this["Ulica"] = value; }
		}

		[ConfigurationProperty("PostaNaziv", IsRequired = false)]
		public string PostaNaziv
		{
			get { return (string)this["PostaNaziv"]; }
			set { this["PostaNaziv"] = value; }
		}

		[ConfigurationProperty("PostaSifra", IsRequired = false)]
		public string PostaSifra
		{
			get { return (string)this["PostaSifra"]; }
			set { this["PostaSifra"] = value; }
		}

		[ConfigurationProperty("KodaLokacije", IsRequired = false)]
		public string KodaLokacije
		{
			get { return (string)this["KodaLokacije"]; }
			set { this["KodaLokacije"] = value; }
		}
	}
}
