using System;
using TALRITIX.eHealth.IK.Model.Enum;

namespace TALRITIX.eHealth.IK.Model.Recepti
{
    /// <summary>
    /// Najdeni recept z razširjenega iskanja: doda stanje konzultacije in sistemskih sporočil.
    /// </summary>
    [Serializable]
    public class ReceptRezultatIskanja2 : ReceptRezultatIskanja
    {
        public TipKonzultacije TipKonzultacije { get; set; }
        public TipSistemskegaSporocila TipSistemskegaSporocila { get; set; }
    }
}
