/*
 * Serializable, COM-hidden parameter of three strings, regija, sifraStoritve and stopnjaNujnosti,
 * with no logic or defaults beyond null.
 */
using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    /// <summary>
    /// Remote object za vrniProsteBlokTermine parameter
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class vrniProsteBlokTermineOperation
    {
        public string regija;
        public string sifraStoritve;
        public string stopnjaNujnosti;
    } 
}
