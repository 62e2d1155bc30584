/*
 * Base exception with optional Code and EntityId. Its four constructors set different subsets of
 * them, and any left unset stay null.
 */
using System;

namespace TALRITIX.eHealth.IK.Model.Izjeme
{
    /// <summary>
    /// Splošna izjema knjižnice; Execution.ExecuteAndHandleErrors jo pretvori v Odgovor.
    /// </summary>
    [Serializable]
    public class SplosnaIzjema : Exception
    {
        public string Code { get; set; }
        public string EntityId { get; set; }

        public SplosnaIzjema(string message) : base(message) { }

        public SplosnaIzjema(string message, string entityId) : base(message)
        {
            EntityId = entityId;
        }

        /// <summary>
        /// Argument order is message, code, entityId; VlogaIzjema passes its url as entityId.
        /// </summary>
        public SplosnaIzjema(string message, string code, string entityId) : base(message)
        {
            Code = code;
            EntityId = entityId;
        }

        /// <summary>
        /// This is the only constructor that keeps an inner exception, and it leaves EntityId null.
        /// </summary>
        public SplosnaIzjema(string message, Exception innerException, string code) : base(message, innerException)
        {
            Code = code;
        }
    }
}
