namespace TALRITIX.eHealth.IK.MessagesService {
    using System.Xml.Serialization;
    using System.Web.Services.Protocols;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void GetAnnouncementsCompletedEventHandler(object sender, GetAnnouncementsCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void SubmitSignedAnnouncementCompletedEventHandler(object sender, SubmitSignedAnnouncementCompletedEventArgs e);
}
