/*
 * Lists the feedback categories. DataAnnotations Display names supply readable labels, for example
 * "Messages/Notifications", and the default value 0 is General.
 */
using System.ComponentModel.DataAnnotations;

namespace GalroRix.Shared.Models.Feedback;

public enum FeedbackType
{
    [Display(Name = "General")]
    General = 0,
    [Display(Name = "Student Information")]
    StudentInformation = 1,
    [Display(Name = "Bus Location")]
    BusLocation = 2,
    [Display(Name = "Messages/Notifications")]
    MessagesNotifications = 3,
    [Display(Name = "Forms")]
    Forms = 4,
    [Display(Name = "Account Information")]
    AccountInformation = 5,
    [Display(Name = "Incorrect Information")]
    IncorrectInformation = 6,
    [Display(Name = "Error")]
    Error = 7
}
