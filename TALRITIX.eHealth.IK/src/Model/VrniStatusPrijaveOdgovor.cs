/*
 * Reports the login state with the user's identifiers, the name, the client certificate as base64
 * text and two role flags, all plain settable values.
 */
using System;

namespace TALRITIX.eHealth.IK.Model
{
    /// <summary>
    /// Stanje prijave v varnostno shemo.
    /// </summary>
    [Serializable]
    public class VrniStatusPrijaveOdgovor : Odgovor
    {
        public bool JePrijavljen { get; set; }
        public string IdBPI { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public string B64EncodedClientCert { get; set; }
        public bool IsFarmacevt { get; set; }
        public bool IsSestraAdministrator { get; set; }
    }
}
