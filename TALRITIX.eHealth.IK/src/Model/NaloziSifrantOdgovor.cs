/*
 * Response that carries a loaded code list as one string, Sifrant.
 */
using System;
using TALRITIX.eHealth.IK.Model.Vmesniki;

namespace TALRITIX.eHealth.IK.Model
{
    [Serializable]
    public class NaloziSifrantOdgovor : Odgovor, INaloziSifrantOdgovor
    {
        public string Sifrant { get; set; }
    }
}
