/*
 * Serializable, COM-hidden pair of strings, napotnica and ihIdentifikacija, passed together as one
 * object.
 */
using System;
using System.Runtime.InteropServices;
using TALRITIX.eHealth.IK.Model;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    [Serializable]
    [ComVisible(false)]
    public class PodpisNapotnice
    {
        public string napotnica;
        public string ihIdentifikacija;
    } 
}
