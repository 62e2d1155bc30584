/*
 * Serializable parameter with two strings, rezerviranTermin and tipTermina, and a novDatum
 * DateTime that defaults to DateTime.MinValue.
 */
using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za prestaviTermin parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class prestaviTerminOperation
    {
        public string rezerviranTermin;
        public DateTime novDatum;
        public string tipTermina;
    }
}
