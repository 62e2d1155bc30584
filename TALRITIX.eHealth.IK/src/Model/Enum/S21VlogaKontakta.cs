using System;
using System.ComponentModel;

using TALRITIX.eHealth.IK.Model.Attributes;


namespace TALRITIX.eHealth.IK.Model.Enum
{
    /// <summary>
    /// S21 - šifrant Vloge kontakta
    /// </summary>
    public enum S21VlogaKontakta
    {
        /// <summary>
        /// No Null member here, so the default value 0 is PacientSam.
        /// </summary>
        [XmlValue(Value = "at0.0.0.53")]
        [Description("Pacient sam")]
        PacientSam,
        [XmlValue(Value = "at0.0.0.54")]
        [Description("Zakoniti zastopnik")]
        ZakonitiZastopnik,
        [XmlValue(Value = "at0.0.0.55")]
        [Description("Pooblaščena oseba")]
        PooblascenaOseba
    }
}
