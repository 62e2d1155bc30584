/*
 * Serializable parameter of four strings; unlike prestaviTerminOperation it takes
 * novRezerviranTermin as a string instead of a DateTime novDatum.
 */
using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za prestaviTerminV2 parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class prestaviTerminV2Operation
    {
        public string rezerviranTermin;
        public string novRezerviranTermin;
        public string zahtevaPacienta;
        public string medicinskoPogojeno;
    }
}
