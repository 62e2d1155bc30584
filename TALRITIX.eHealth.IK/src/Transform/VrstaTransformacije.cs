/*
 * Enumerates five transformation kinds, each carrying a distinct short code in its Description
 * attribute, separate from its member name.
 */
using System.ComponentModel;

namespace TALRITIX.eHealth.IK.Transform
{
    public enum VrstaTransformacije
    {
        [Description("p")]
        PaketReceptov,

        [Description("i")]
        IzdajaZdravil,

        [Description("pp")]
        RazveljavitevPaketaReceptov,

        [Description("pi")]
        StornacijaIzdajeZdravil,

        [Description("rp")]
        ZavrnitevPaketaReceptov
    }
}
