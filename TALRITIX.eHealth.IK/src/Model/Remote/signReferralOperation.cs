using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za signReferral parametre
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class signReferralOperation
    {
        /// <summary>
        /// Carries the request together with its signature as separate strings.
        /// </summary>
        public string signReferralOperationRequest;
        public string podpis;
    }
}
