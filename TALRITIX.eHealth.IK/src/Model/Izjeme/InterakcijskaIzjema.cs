using System;

namespace TALRITIX.eHealth.IK.Model.Izjeme
{
    /// <summary>
    /// Napaka storitve interakcij; Opozorilo pomeni, da je odgovor le opozorilo.
    /// </summary>
    [Serializable]
    public class InterakcijskaIzjema : SplosnaIzjema
    {
        public bool Opozorilo { get; set; }

        public InterakcijskaIzjema(string message, string code) : base(message, code, null) { }
    }
}
