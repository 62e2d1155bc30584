/*
 * Configuration section holding two child elements of the same element type, one under the name ZD
 * and one under Lekarna, each cast from and stored into the base class's keyed storage.
 */
using System.Configuration;

namespace IKReceptiTest.Configuration
{
	public class InstitucijaConfigurationSection : ConfigurationSection
	{
		public InstitucijaConfigurationSection()
		{
		}

		[ConfigurationProperty("ZD")]
		public InstitucijaConfigElement InstitucijaZD
		{
			get { return (InstitucijaConfigElement)this["ZD"]; }
			set { this["ZD"] = value; }
		}

		[ConfigurationProperty("Lekarna")]
		public InstitucijaConfigElement InstitucijaLekarna
		{
			get { return (InstitucijaConfigElement)this["Lekarna"]; }
			set { this["Lekarna"] = value; }
		}
	}
}
