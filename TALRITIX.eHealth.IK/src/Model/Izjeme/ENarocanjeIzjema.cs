using System;

namespace TALRITIX.eHealth.IK.Model.Izjeme
{
    /// <summary>
    /// Napaka storitve eNaročanje; Code nosi šifro napake strežnika.
    /// </summary>
    [Serializable]
    public class ENarocanjeIzjema : SplosnaIzjema
    {
        public bool IsWarning { get; set; }

        public ENarocanjeIzjema(string message, Exception innerException = null, string code = null) : base(message, innerException, code) { }
    }
}
