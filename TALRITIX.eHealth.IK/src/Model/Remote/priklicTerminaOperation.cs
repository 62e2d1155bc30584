/*
 * Serializable parameter of strings, a zacetniDatum DateTime and a nullable bool.
 */
using System;
using System.Runtime.InteropServices;

namespace TALRITIX.eHealth.IK.Model.Remote
{
    [Serializable]
    [ComVisible(false)]
    public class priklicTerminaOperation
    {
        public string sifraInstitucije;
        public string sifraStoritve;
        public string idNapotnice;
        public string nujnost;
        public DateTime zacetniDatum;
        public string pacient;
        public string diagnoza;
        public string cas;
        /// <summary>
        /// bool? has three states, so null stays distinct from false, unlike a plain bool.
        /// </summary>
        public bool? zaNavedenimCasom;
    }
}
