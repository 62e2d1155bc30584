/*
 * Serializable, COM-hidden wrapper with the same single paketReceptov string field as
 * PodpisPaketaReceptov.
 */
using System;
using System.Runtime.InteropServices;
using TALRITIX.eHealth.IK.Model;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    [Serializable]
    [ComVisible(false)]
    public class PodpisRazveljavitvePaketaReceptov
    {
        public string paketReceptov;
    } 
}
