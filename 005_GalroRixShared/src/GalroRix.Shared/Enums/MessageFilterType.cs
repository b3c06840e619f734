namespace GalroRix.Shared.Enums;

/// <summary>
/// Defines the types of filters that can be applied to messages.
/// </summary>
public enum MessageFilterType {
    /// <summary>
    /// No filtering applied - shows all messages.
    /// </summary>
    None,

    /// <summary>
    /// Filter messages by category only.
    /// </summary>
    Category,

    /// <summary>
    /// Filter messages by date range only.
    /// </summary>
    Dates,

    /// <summary>
    /// Filter messages by message type only.
    /// </summary>
    MessageType,
}
