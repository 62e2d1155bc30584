/*
 * Exposes a conversation and system-message SOAP service through the same base adapter, so each
 * call reads the client through the idle-checking ws accessor. The constructor builds the client
 * and sets its URL from the KonfiguracijaRecepti section. It sets a User-Agent from the assembly
 * version and subscribes to configuration changes until Dispose unsubscribes. Each operation logs,
 * then forwards its request object unchanged and returns the service's typed result with no
 * conversion.
 */
using System;

using TALRITIX.eHealth.IK.conversationService;
using static TALRITIX.eHealth.IK.Helpers.Execution;

using log4net;

namespace TALRITIX.eHealth.IK
{
    /// <summary>
    /// Unlike the COS adapter, results here are typed objects and arrays, so there is no string
    /// re-encoding step.
    /// </summary>
    public class ConversationServiceAdapter : BaseServiceAdapter<conversationService.conversationService>, IConversationService, Services.ISecurityHeader<Services.SecurityToken>, IDisposable
    {
        private static readonly ILog Log = Logger.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public ConversationServiceAdapter()
        {
            string v = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

            this.ws = new conversationService.conversationService();
            this.ws.Url = Konfiguracija.IKConfig.Konfiguracija.KonfiguracijaRecepti.UrlSporocila;
            this.ws.UserAgent = String.Format("IK/{0}", v);

            Konfiguracija.IKConfig.OnConfigurationChanged += OnConfigurationChanged;
        }

        /// <summary>
        /// Only a fixed Info line is logged; the request contents are not written out.
        /// </summary>
        public string newConversation(ConversationRequestType conversationRequest)
        {
            Log.Info("Calling EER WS operation...");
            return ws.newConversation(conversationRequest);
        }

        public ConversationRecordType[] searchConversations(ConversationSearchType conversationSearchRequest)
        {
            Log.Info("Calling EER WS operation...");
            // Placeholders are filled by position, so labels must be matched to the argument list:
            // {4} and {5} are datumOd and datumDo, {6} is datumOdSpecified, {7} is status and {8}
            // is statusSpecified. A null request throws NullReferenceException here, before any
            // service call.
            Log.Debug(
                String.Format(
                    "idPredpisa = {0}, idPacienta = {1}, poizvedovalecBPI = {2}, poizvedovalecInstitucijaBPI = {3}, datumOd = {4}, datumDo = {5}, datumIzbran = {6}, tipKonzultacije = {7}, tipKonzultacijeSpecified = {8}, datumCasOd = {9}, datumCasDo = {10}, datumCasIzbran = {11}",
                    conversationSearchRequest.idPredpisa, conversationSearchRequest.idPacienta,
                    conversationSearchRequest.bpiOseba, conversationSearchRequest.bpiOrganizacija,
                    conversationSearchRequest.datumOd, conversationSearchRequest.datumDo,
                    conversationSearchRequest.datumOdSpecified, conversationSearchRequest.status,
                    conversationSearchRequest.statusSpecified, conversationSearchRequest.datumCasOd,
                    conversationSearchRequest.datumCasDo, conversationSearchRequest.datumCasOdSpecified));

            return ws.searchConversations(conversationSearchRequest);
        }

        public SystemMessageRecordType[] searchSystemMessages(SystemMessagesSearchType systemMessagesSearchRequest)
        {
            Log.Info("Calling EER WS operation...");
            // The same positional rule applies: {6} and {9} carry the two Specified flags, and
            // there is no status field in this request type.
            Log.Debug(
                String.Format(
                    "idPredpisa = {0}, idPacienta = {1}, poizvedovalecBPI = {2}, poizvedovalecInstitucijaBPI = {3}, datumOd = {4}, datumDo = {5}, datumIzbran = {6}, datumCasOd = {7}, datumCasDo = {8}, datumCasIzbran = {9}",
                    systemMessagesSearchRequest.idPredpisa, systemMessagesSearchRequest.idPacienta,
                    systemMessagesSearchRequest.bpiOseba, systemMessagesSearchRequest.bpiOrganizacija,
                    systemMessagesSearchRequest.datumOd, systemMessagesSearchRequest.datumDo,
                    systemMessagesSearchRequest.datumOdSpecified,
                    systemMessagesSearchRequest.datumCasOd, systemMessagesSearchRequest.datumCasDo,
                    systemMessagesSearchRequest.datumCasOdSpecified));

            return ws.searchSystemMessages(systemMessagesSearchRequest);
        }

        public SystemMessageRecordType[] markSystemMessagesAsRead(SystemMessagesSearchType systemMessagesSearchRequest)
        {
            Log.Info("Calling EER WS operation...");
            // Uses the same request type and the same Debug line as searchSystemMessages. Only the
            // client operation called afterwards differs.
            Log.Debug(
                String.Format(
                    "idPredpisa = {0}, idPacienta = {1}, poizvedovalecBPI = {2}, poizvedovalecInstitucijaBPI = {3}, datumOd = {4}, datumDo = {5}, datumIzbran = {6}, datumCasOd = {7}, datumCasDo = {8}, datumCasIzbran = {9}",
                    systemMessagesSearchRequest.idPredpisa, systemMessagesSearchRequest.idPacienta,
                    systemMessagesSearchRequest.bpiOseba, systemMessagesSearchRequest.bpiOrganizacija,
                    systemMessagesSearchRequest.datumOd, systemMessagesSearchRequest.datumDo,
                    systemMessagesSearchRequest.datumOdSpecified,
                    systemMessagesSearchRequest.datumCasOd, systemMessagesSearchRequest.datumCasDo,
                    systemMessagesSearchRequest.datumCasOdSpecified));



            return ws.markSystemMessagesAsRead(systemMessagesSearchRequest);
        }

        public void Dispose()
        {
            // Removes the handler from the event reached through the type; without this, the event
            // keeps this adapter reachable.
            Konfiguracija.IKConfig.OnConfigurationChanged -= OnConfigurationChanged;
        }

        private void OnConfigurationChanged(Konfiguracija.Konfiguracija konfiguracija)
        {
            // The URL changes only when the new configuration has a non-empty message URL;
            // otherwise the old URL stays.
            if (konfiguracija != null && konfiguracija.KonfiguracijaRecepti != null && !String.IsNullOrEmpty(konfiguracija.KonfiguracijaRecepti.UrlSporocila))
            {
                ws.Url = konfiguracija.KonfiguracijaRecepti.UrlSporocila;
            }
        }

        #region ISecurityHeader<SecurityToken> Members

        /// <summary>
        /// Read-only: the header lives on the client, and this property only returns it.
        /// </summary>
        public Services.SecurityToken SecurityTokenHeader
        {
            get
            {
                return ws.SecurityTokenHeader;
            }
        }

        #endregion
    }
}
