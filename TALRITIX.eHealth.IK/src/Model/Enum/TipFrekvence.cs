/*
 * Frequency units, each with a Slovene Description template.
 */
using System.ComponentModel;

namespace TALRITIX.eHealth.IK.Model.Enum
{
    public enum TipFrekvence
    {
        /// <summary>
        /// Values are char codes: 'D' is 68, so (TipFrekvence)68 is NaDan and (char)NaDan is 'D'.
        /// No member is 0, so default(TipFrekvence) names no member.
        /// </summary>
        [Description("x na dan")]NaDan = (int)'D',
        [Description("x na teden")]NaTeden = (int)'T',
        [Description("x na mesec")]NaMesec = (int)'M',
        [Description("na x ur")]NaUre = (int)'U',
        [Description("po potrebi")]PoPotrebi = (int)'P',
        [Description("enkratno")]Enkratno = (int)'E',
        [Description("ostalo")]Ostalo = (int)'O'
    }
}
