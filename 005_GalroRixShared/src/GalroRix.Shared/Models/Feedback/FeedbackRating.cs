/*
 * A one-to-five rating; the default value 0 is SelectRating.
 */
namespace GalroRix.Shared.Models.Feedback;

public enum FeedbackRating
{
    SelectRating = 0,
    HateIt = 1,
    DontLikeIt = 2,
    ItsOkay = 3,
    LikeIt = 4,
    LoveIt = 5
}
