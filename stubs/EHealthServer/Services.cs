// Stand-in for the national eHealth servers: the services it plays, each under its own path. Each part implements its
// Register method in its own file.
namespace EHealthServer
{
    public static partial class Services
    {
        public static void Register(StandIn server)
        {
            RegisterVS(server);
            RegisterEER(server);
            RegisterCOS(server);
            RegisterLexi(server);
        }

        /// <summary>Security scheme: STS, vsAdmin ping, announcements.</summary>
        static partial void RegisterVS(StandIn server);

        /// <summary>Central prescription register: prescribe, dispense, query, conversation, trans.</summary>
        static partial void RegisterEER(StandIn server);

        /// <summary>eOrdering and eReferrals.</summary>
        static partial void RegisterCOS(StandIn server);

        /// <summary>Drug interactions, contraindications and WADA.</summary>
        static partial void RegisterLexi(StandIn server);
    }
}
