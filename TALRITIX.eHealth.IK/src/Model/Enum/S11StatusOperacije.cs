using System;

using TALRITIX.eHealth.IK.Model.Attributes;


namespace TALRITIX.eHealth.IK.Model.Enum
{
    /// <summary>
    /// S11 - šifrant Status rezultata operacije
    /// </summary>
    public enum S11StatusOperacije
    {
        /// <summary>
        /// Values are explicit, so the wire codes stay fixed if the members are reordered.
        /// </summary>
        OK = 0,
        Napaka = 1,
        Opozorilo = 2,
        Preklicano = 3
    }
}
