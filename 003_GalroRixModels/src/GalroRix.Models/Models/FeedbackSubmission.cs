/*
 * Holds feedback text with its type, a numeric rating and whether contact is allowed.
 */
#nullable enable
namespace GalroRix.Models;

public class FeedbackSubmission
{
    public string? Feedback { get; set; }
    public string? FeedbackType { get; set; }
    public int Rating { get; set; }
    public bool IsContactAllowed { get; set; }

    /// <summary>
    /// Builds a plain-text summary of three labelled lines, a blank line and then the feedback
    /// body, with each line terminated and null text printed as empty.
    /// </summary>
    public override string ToString()
    {
        var stringBuilder = new System.Text.StringBuilder();
        stringBuilder.AppendLine($"Feedback Type: {FeedbackType}");
        stringBuilder.AppendLine($"Rating: {Rating}");
        stringBuilder.AppendLine($"Contact Allowed: {IsContactAllowed}");
        stringBuilder.AppendLine();
        stringBuilder.AppendLine($"{Feedback}");
        return stringBuilder.ToString();
    }
}
