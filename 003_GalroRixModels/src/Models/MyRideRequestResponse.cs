/*
 * Payload types built on RequestServiceBase for submitting feedback, listing release notes, and
 * resetting a password by Guid.
 */
using System;

namespace GalroRix.Models
{
    public class FeedbackSubmission : RequestServiceBase
    {
        public int Feelings { get; set; }
        public string UserEmail { get; set; }
        public string UserName { get; set; }
        public string Feedback { get; set; }
        public string OtherDetails { get; set; }
    }
    public class ReleaseNote : RequestServiceBase
    {
        public string Description { get; set; }
        /// <summary>
        /// The version id is nullable, so a note can have none, while ReleaseNoteId falls back to 0
        /// when unset.
        /// </summary>
        public int? ReleaseNoteVersionId { get; set; }
        public int ReleaseNoteId { get; set; }
        public string Category { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// This is non-nullable, so an unset date reads as DateTime.MinValue.
        /// </summary>
        public DateTime ReleaseDate { get; set; }
        /// <summary>
        /// Indicator whether or not we've displayed the information to the user with this release note
        /// </summary>
        public bool Displayed { get; set; }
    }
    public class ResetPassword : RequestServiceBase
    {
        public Guid Guid { get; set; }
        public string Email { get; set; }
        public bool ResetPasswordEnabled { get; set; }
    }
}
