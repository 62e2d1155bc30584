/*
 * Serializable, COM-hidden parameter holding two public strings, idBPI and application, with no
 * logic; both default to null.
 */
using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object HasInstitutionAuthorization metode
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class HasInstitutionAuthorization
    {
        public string idBPI;
        public string application;
    }
}
