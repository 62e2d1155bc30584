/*
 * Serializable parameter with two strings, idNapotnice and izvajalec, and a datumSprejema DateTime
 * that defaults to DateTime.MinValue if unset.
 */
using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za sprejemPacientaNaNapotnico parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class sprejemPacientaNaNapotnicoOperation
    {
        public string idNapotnice;
        public string izvajalec;
        public DateTime datumSprejema;
    }
}
