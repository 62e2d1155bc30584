/*
 * Returns a single dispensed medicine line with the inherited status and messages.
 */
using System;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;

namespace TALRITIX.eHealth.IK.Model
{
    [Serializable]
    public class VrniIzdanoZdraviloOdgovor : Odgovor
    {
        public IzdanoZdravilo IzdanoZdravilo { get; set; }
    }
}
