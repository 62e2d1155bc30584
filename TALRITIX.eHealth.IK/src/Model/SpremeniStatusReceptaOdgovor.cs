/*
 * Adds a dispensing identifier to the inherited status and messages.
 */
using System;

namespace TALRITIX.eHealth.IK.Model
{
    [Serializable]
    public class SpremeniStatusReceptaOdgovor : Odgovor
    {
        public string IzdajaZdravilaId { get; set; }
    }
}
