using System;

namespace TALRITIX.eHealth.IK.Model
{
    /// <summary>
    /// Odgovor storitve na oddano napotnico in dokument, ki ga je zapisala.
    /// </summary>
    [Serializable]
    public class UstvariDokumentOdgovor : Odgovor
    {
        public string result { get; set; }
        public string referralXML { get; set; }
    }
}
