using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object customQueryExtended
    /// </summary>   
    [Serializable]
    [ComVisible(false)]
    public class customQueryExtended : customQuery
    {
    }
}
