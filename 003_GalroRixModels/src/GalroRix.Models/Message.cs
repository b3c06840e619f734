/*
 * Carries one portal message: sender, recipients, subject, bodies, language, direction, type and
 * category, plus optional links to a notification, district, student and add date.
 */
using System;

namespace GalroRix.Models
{
    public class Message
    {
        public int PortalMsgLogId { get; set; }
        public string? FromAddress { get; set; }
        public Guid FromUserGuid { get; set; }
        public string? ToAddresses { get; set; }
        public string? Subject { get; set; }
        public string? HtmlBody { get; set; }
        /// <summary>
        /// Content starts as an empty string rather than null, unlike HtmlBody and the other
        /// strings, so readers can use it without a null check.
        /// </summary>
        public string Content { get; set; } = string.Empty;
        public string? Language { get; set; }
        public string? PortalMsgDirection { get; set; }
        public int PortalTypeId { get; set; }
        public int? PortalMsgCategoryId { get; set; }
        public string? CategoryName { get; set; }
        public int? PortalNotificationId { get; set; }
        public Guid? ParentPortalDistrictGuid { get; set; }
        /// <summary>
        /// Any code that reads or sets this gets an obsolete warning, but the property still stores
        /// values.
        /// </summary>
        [Obsolete("Currently not used")]
        public int? BusPassRequestId { get; set; }
        public int? StudentId { get; set; }
        public DateTime? AddDate { get; set; }
    }
}
