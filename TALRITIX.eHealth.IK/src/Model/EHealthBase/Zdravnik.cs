/*
 * ZdravstveniDelavec extended with one field, the S04VrstaZdravnika kind.
 */
using System;
using TALRITIX.eHealth.IK.Model.Enum;

namespace TALRITIX.eHealth.IK.Model.EHealthBase
{
    [Serializable]
    public class Zdravnik : ZdravstveniDelavec
    {
        public S04VrstaZdravnika VrstaZdravnika { get; set; }
    }
}
