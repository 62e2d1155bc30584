using System;

namespace TALRITIX.eHealth.IK.Model.Napotnice
{
    /// <summary>
    /// Identifikacija dokumenta v informacijski hrbtenici (ročaj XDS).
    /// </summary>
    [Serializable]
    public class IHIdentifikacija
    {
        public string Id { get; set; }
        public string EnolicniId { get; set; }
        public string RepozitorijEnolicniId { get; set; }
    }
}
