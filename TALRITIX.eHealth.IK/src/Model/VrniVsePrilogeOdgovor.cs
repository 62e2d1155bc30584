/*
 * Returns attachment summaries as a PovzetekPriloge array, while VrniPrilogoOdgovor carries the
 * content of one attachment.
 */
using System;
using TALRITIX.eHealth.IK.Model.Napotnice;

namespace TALRITIX.eHealth.IK.Model
{
    /// <summary>
    /// Seznam prilog napotnice.
    /// </summary>
    [Serializable]
    public class VrniVsePrilogeOdgovor : Odgovor
    {
        public PovzetekPriloge[] Priloge { get; set; }
    }
}
