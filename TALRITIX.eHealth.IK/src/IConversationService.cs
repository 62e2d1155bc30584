/*
 * Unlike the XML-string contracts, this one takes and returns the generated conversationService
 * types directly. It inherits the security header with the common SecurityToken.
 */
namespace TALRITIX.eHealth.IK
{
    /// <summary>
    /// Consultations between doctor and pharmacist, and the EER's system messages.
    /// </summary>
    public interface IConversationService : Services.ISecurityHeader<Services.SecurityToken>
    {
        /// <summary>
        /// Only creating a conversation returns a string; the search and mark-as-read calls return
        /// record arrays.
        /// </summary>
        string newConversation(conversationService.ConversationRequestType conversationRequest);

        conversationService.ConversationRecordType[] searchConversations(conversationService.ConversationSearchType conversationSearchRequest);

        conversationService.SystemMessageRecordType[] searchSystemMessages(conversationService.SystemMessagesSearchType systemMessagesSearchRequest);

        /// <summary>
        /// Takes the same search type as searchSystemMessages and returns the same record type.
        /// </summary>
        conversationService.SystemMessageRecordType[] markSystemMessagesAsRead(conversationService.SystemMessagesSearchType systemMessagesSearchRequest);
    }
}
