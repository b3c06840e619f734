namespace GalroRix.Models
{
    /// <summary>
    /// Represents a message that is to be displayed in the portal.
    /// </summary>
    public class Message
    {
        /// <summary>
        /// Custom contents of the message, this can be markup
        /// </summary>
        public string MessageBody { get; set; }
        /// <summary>
        /// Provision for a header to show before the message in some fashion
        /// </summary>
        public string MessageHeader { get; set; }
    }
}
