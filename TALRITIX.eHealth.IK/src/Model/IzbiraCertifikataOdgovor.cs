/*
 * Certificate-choice response that carries the certificate's raw data as a Base64 string.
 */
using System;
using TALRITIX.eHealth.IK.Model.Vmesniki;

namespace TALRITIX.eHealth.IK.Model
{
    [Serializable]
    public class IzbiraCertifikataOdgovor : Odgovor, IIzbiraCertifikataOdgovor
    {
        public string Base64RawData { get; set; }
    }
}
