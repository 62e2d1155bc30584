/*
 * Returns referral summaries as a PovzetekNapotnice array, which is null until assigned.
 */
using System;
using TALRITIX.eHealth.IK.Model.Napotnice;

namespace TALRITIX.eHealth.IK.Model
{
    /// <summary>
    /// Seznam napotnic.
    /// </summary>
    [Serializable]
    public class VrniSeznamNapotnicOdgovor : Odgovor
    {
        public PovzetekNapotnice[] Napotnice { get; set; }
    }
}
