/*
 * Certificate sources with Slovene Description labels and no XmlValue codes; WindowsStore, ordinal
 * 0, is the default.
 */
using System.ComponentModel;

namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum S35VirCertifikata
    {
        [Description("Windows Store")] WindowsStore,
        [Description("Kvalificirano digitalno potrdilo s profesionalne kartice")] KDP,
        [Description("Nekvalificirano digitalno potrdilo s profesionalne kartice")] NDP
    }
}
