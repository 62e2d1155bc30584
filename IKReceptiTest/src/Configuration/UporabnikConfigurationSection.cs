/*
 * Configuration section exposing two elements of the same user element type, named Zdravnik and
 * Farmacevt, each cast from and stored into the base class's keyed storage.
 */
using System.Configuration;

namespace IKReceptiTest.Configuration
{
	public class UporabnikConfigurationSection : ConfigurationSection
	{
		public UporabnikConfigurationSection()
		{
		}

		[ConfigurationProperty("Zdravnik")]
		public UporabnikConfigElement Zdravnik
		{
			get { return (UporabnikConfigElement)this["Zdravnik"]; }
			set { this["Zdravnik"] = value; }
		}

		[ConfigurationProperty("Farmacevt")]
		public UporabnikConfigElement Farmacevt
		{
			get { return (UporabnikConfigElement)this["Farmacevt"]; }
			set { this["Farmacevt"] = value; }
		}
	}
}
