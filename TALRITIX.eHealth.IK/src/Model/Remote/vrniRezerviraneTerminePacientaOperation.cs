/*
 * Serializable parameter with pacientZZZSId and sifraStoritve strings and a vrniSprejeteTermine
 * bool that is false unless set.
 */
using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za vrniRezerviraneTerminePacienta parameter
    /// </summary>   
    [Serializable]
    [ComVisible(false)]
    public class vrniRezerviraneTerminePacientaOperation
    {
        public string pacientZZZSId;
        public string sifraStoritve;
        public bool vrniSprejeteTermine;
    }
}
