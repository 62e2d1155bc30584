using System;

namespace TALRITIX.eHealth.IK.Model
{
    /// <summary>
    /// Odgovor storitve na popravek napotnice in dokument, ki ga je zapisala.
    /// </summary>
    [Serializable]
    public class PopraviDokumentV2Odgovor : Odgovor
    {
        public string result { get; set; }
        public string referralXML { get; set; }
    }
}
