using System;

namespace TALRITIX.eHealth.IK.IKServer
{
    /// <summary>
    /// Ali knjižnica teče v seji oddaljenega namizja (takrat gredo klici prek IKServer na odjemalčevem računalniku).
    /// </summary>
    public static class OperationsHelper
    {
        /// <summary>
        /// Seja oddaljenega namizja: Windows jo označi s SESSIONNAME "RDP-Tcp#N" (lokalna seja je "Console").
        /// </summary>
        public static bool RunningRemote()
        {
            var session = System.Environment.GetEnvironmentVariable("SESSIONNAME");
            return session != null && session.StartsWith("RDP-", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Odjemalec seje oddaljenega namizja (CLIENTNAME).
        /// </summary>
        public static string GetClientAddress()
        {
            return System.Environment.GetEnvironmentVariable("CLIENTNAME");
        }
    }
}
