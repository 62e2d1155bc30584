/*
 * Returns a single prescribed medicine line with the inherited status and messages.
 */
using System;
using TALRITIX.eHealth.IK.Model.Recepti.Zdravila;

namespace TALRITIX.eHealth.IK.Model
{
    [Serializable]
    public class VrniReceptOdgovor : Odgovor
    {
        public PredpisanoZdravilo PredpisanoZdravilo { get; set; }
    }
}
