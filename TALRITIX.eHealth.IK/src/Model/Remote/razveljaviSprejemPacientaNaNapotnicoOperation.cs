/*
 * Serializable parameter with two strings, idNapotnice and razveljavitelj, the same shape as
 * razveljaviPoraboNapotniceOperation.
 */
using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za razveljaviSprejemPacientaNaNapotnico parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class razveljaviSprejemPacientaNaNapotnicoOperation
    {
        public string idNapotnice;
        public string razveljavitelj;
    }
}
