/*
 * Gives pharmacists their own type while adding nothing to ZdravstveniDelavec.
 */
using System;
using TALRITIX.eHealth.IK.Model.EHealthBase;

namespace TALRITIX.eHealth.IK.Model.Recepti
{
    [Serializable]
    public class Farmacevt : ZdravstveniDelavec
    {
    }
}
