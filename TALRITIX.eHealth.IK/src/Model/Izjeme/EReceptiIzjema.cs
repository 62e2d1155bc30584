/*
 * Exception built from a CDAWrapper. Its message is the first warning's fault string, or a fixed
 * text when the wrapper, its warnings or that string are null or the list is empty.
 */
using System;
using System.Linq;

namespace TALRITIX.eHealth.IK.Model.Izjeme
{
    /// <summary>
    /// Napaka centralnega registra e-receptov, s seznamom opozoril strežnika.
    /// </summary>
    [Serializable]
    public class EReceptiIzjema : SplosnaIzjema
    {
        public WarningType[] Warnings { get; set; }
        public bool IsWarning { get; set; }

        public EReceptiIzjema(CDAWrapper cdaWrapper)
            : base(cdaWrapper?.warning?.FirstOrDefault()?.faultstring ?? "Napaka centralnega registra e-receptov.")
        {
            Warnings = cdaWrapper?.warning;
        }
    }
}
