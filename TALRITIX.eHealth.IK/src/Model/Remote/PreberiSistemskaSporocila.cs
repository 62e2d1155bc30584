/*
 * Serializable parameter with the same two fields as IsciSistemskaSporocila: an idPredpisa string
 * and a ZdravstveniDelavecRemote poizvedovalec object.
 */
using System;
using System.Runtime.InteropServices;
using TALRITIX.eHealth.IK.Remote;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za metodo PreberiSistemskoObvestilo
    /// </summary>
    [Serializable]  
    [ComVisible(false)]
    public class PreberiSistemskaSporocila
    {
        public string idPredpisa;
        public ZdravstveniDelavecRemote poizvedovalec;
    }
}
