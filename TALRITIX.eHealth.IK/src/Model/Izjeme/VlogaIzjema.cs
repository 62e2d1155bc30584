using System;

namespace TALRITIX.eHealth.IK.Model.Izjeme
{
    /// <summary>
    /// Uporabnik nima vloge za organizacijo; EntityId nosi naslov za oddajo vloge.
    /// </summary>
    [Serializable]
    public class VlogaIzjema : SplosnaIzjema
    {
        public VlogaIzjema(string message, string code, string url) : base(message, code, url) { }
    }
}
