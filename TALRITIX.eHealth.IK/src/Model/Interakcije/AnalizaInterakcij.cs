/*
 * Declares five interfaces of identical shape: a selected string plus a string array named for the
 * category (breastfeeding excretion, AAP and rating, placental transfer, severity level).
 */
using System.Xml.Serialization;
using TALRITIX.eHealth.IK.Model.Attributes;

namespace TALRITIX.eHealth.IK.Model.Interakcije
{
    public interface IBreastFeedingExcreteds
    {
        /// <summary>
        /// Nothing here ties selected to the array's entries; an implementer decides whether it
        /// must match one of them.
        /// </summary>
        string selected { get; set; }
        string[] breastfeedingexcreted { get; set; }
    }

    public interface IBreastFeedingAaps
    {
        string selected { get; set; }
        string[] breastfeedingaap { get; set; }
    }

    public interface IBreastFeedingRatings
    {
        string selected { get; set; }
        string[] breastfeedingrating { get; set; }
    }

    public interface IPlacentalTransfers
    {
        string selected { get; set; }
        string[] placentaltransfer { get; set; }
    }

    public interface ISeverityLevels
    {
        string selected { get; set; }
        string[] severitylevel { get; set; }
    }
}
