/*
 * Serializable parameter carrying idPredpisa, a sporocilo string and a ZdravstveniDelavecRemote
 * posiljatelj; the nested object is serialized along with it.
 */
using System;
using System.Runtime.InteropServices;
using TALRITIX.eHealth.IK.Remote;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za metodo IsNovoSporociloFarmacevta
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class NovoSporociloFarmacevta
    {
        public string idPredpisa;
        public string sporocilo;
        public ZdravstveniDelavecRemote posiljatelj;
    }
}
