/*
 * Serializable booking-office contact record; all eight fields are plain strings, including the
 * postal code and address, so no format is enforced.
 */
using System;

namespace TALRITIX.eHealth.IK.Model.Napotnice
{
    /// <summary>
    /// Pisarna (naročanje) izvajalca.
    /// </summary>
    [Serializable]
    public class Pisarna
    {
        public string SpletniNaslov { get; set; }
        public string DelovniCas { get; set; }
        public string EMail { get; set; }
        public string Fax { get; set; }
        public string Kraj { get; set; }
        public string Naslov { get; set; }
        public string Phone { get; set; }
        public string PostnaStevilka { get; set; }
    }
}
