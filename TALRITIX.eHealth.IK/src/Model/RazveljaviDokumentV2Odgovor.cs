using System;

namespace TALRITIX.eHealth.IK.Model
{
    /// <summary>
    /// Odgovor storitve na razveljavitev napotnice in dokument razveljavitve.
    /// </summary>
    [Serializable]
    public class RazveljaviDokumentV2Odgovor : Odgovor
    {
        public string result { get; set; }
        public string referralXML { get; set; }
    }
}
