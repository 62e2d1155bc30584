/*
 * Serializable, COM-hidden wrapper around one string, cezmejniTermin, with no behavior.
 */
using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    [Serializable]
    [ComVisible(false)]
    public class OddajCezmejniTerminOperation
    {
        public string cezmejniTermin;
    }
}
