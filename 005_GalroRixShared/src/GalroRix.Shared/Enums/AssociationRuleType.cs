namespace GalroRix.Shared.Enums;

/// <summary>
/// Defines the association rule type for prebuilt forms.
/// </summary>
public enum AssociationRuleType {
    /// <summary>
    /// The default association rule type, and just means that the control should not be rendered or validated.
    /// </summary>
    Default = 0,

    /// <summary>
    /// Represents a text control.
    /// </summary>
    Text = 1,

    /// <summary>
    /// Represents a date control.
    /// </summary>
    Date = 2,

    /// <summary>
    /// Represents a telephone control.
    /// </summary>
    Telephone = 3,

    /// <summary>
    /// Represents a checkbox control.
    /// </summary>
    CheckBox = 4,

    /// <summary>
    /// Represents an option list control.
    /// </summary>
    OptionList = 5,

    /// <summary>
    /// Represents an email control.
    /// </summary>
    Email = 6,

    /// <summary>
    /// Represents a numeric control.
    /// </summary>
    Numeric = 7,

    /// <summary>
    /// Represents a memo control designed for multiline text input.
    /// </summary>
    Memo = 8
}
