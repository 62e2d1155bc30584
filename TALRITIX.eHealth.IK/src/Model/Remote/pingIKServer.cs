using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za pingIKServer parameter
    /// </summary>   
    [Serializable]
    [ComVisible(false)]
    public class pingIKServer
    {
    }
}
