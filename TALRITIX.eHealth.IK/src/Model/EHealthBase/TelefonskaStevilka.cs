/*
 * Serializable phone number with its type; Pacient.GetNumber filters entries by TipTelefona.
 */
using System;
using TALRITIX.eHealth.IK.Model.Enum;

namespace TALRITIX.eHealth.IK.Model.EHealthBase
{
    [Serializable]
    public class TelefonskaStevilka
    {
        public string Stevilka { get; set; }
        public S24TipTelefona TipTelefona { get; set; }
    }
}
