/*
 * Serializable parameter pairing the string idPredpisa with a ZdravstveniDelavecRemote;
 * serializing it works because that nested type is also marked Serializable.
 */
using System;
using System.Runtime.InteropServices;
using TALRITIX.eHealth.IK.Remote;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za metodo isciSistemskeObvestitve
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class IsciSistemskaSporocila
    {
        public string idPredpisa;
        public ZdravstveniDelavecRemote poizvedovalec;
    }
}
