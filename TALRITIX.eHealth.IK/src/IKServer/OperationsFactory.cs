using TALRITIX.eHealth.IK.Konfiguracija;
using TALRITIX.eHealth.IK.VarnostnaShema;

namespace TALRITIX.eHealth.IK.IKServer
{
    /// <summary>
    /// Izbere izvajalca operacij: v seji oddaljenega namizja (z omogočenim oddaljenim delom) gredo klici prek datotek
    /// na IKServer, sicer se izvedejo v procesu s podanimi adapterji.
    /// </summary>
    public static class OperationsFactory
    {
        private static bool Remote()
        {
            return IKConfig.Konfiguracija.OmogociOddaljenoDelo && OperationsHelper.RunningRemote();
        }

        public static IOperations GetOperationsProxy(IVarnostnaShema varnostnaShema, IPrescribeService prescribeServiceAdapter, IDispenseService dispenseServiceAdapter,
            IQueryService queryServiceAdapter, IConversationService conversationServiceAdapter)
        {
            if (Remote())
            {
                return new FileWatcher(IKConfig.Konfiguracija);
            }
            return new Operations(varnostnaShema, prescribeServiceAdapter, dispenseServiceAdapter, queryServiceAdapter, conversationServiceAdapter);
        }

        public static IOperationsENAR GetOperationsProxy(IVarnostnaShema varnostnaShema, ICOSWebService cosServiceAdapter)
        {
            if (Remote())
            {
                return new FileWatcherENAR(IKConfig.Konfiguracija);
            }
            return new OperationsENAR(varnostnaShema, cosServiceAdapter);
        }
    }
}
