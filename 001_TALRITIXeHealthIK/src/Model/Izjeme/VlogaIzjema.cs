using System;

namespace TALRITIX.eHealth.IK.Model.Izjeme
{
    /// <summary>
    /// Uporabnik nima vloge za organizacijo; Url vodi na oddajo vloge.
    /// </summary>
    [Serializable]
    public class VlogaIzjema : SplosnaIzjema
    {
        public string Url { get; set; }

        public VlogaIzjema(string message, string code, string url) : base(message, code, null)
        {
            Url = url;
        }
    }
}
