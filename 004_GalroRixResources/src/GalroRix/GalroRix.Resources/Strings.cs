/*
 * Holds localizer keys as constants equal to the AppStrings member names, so renaming or removing
 * a resource breaks the build instead of failing a lookup at run time.
 */
namespace GalroRix.Resources;

/// <summary>
/// Keys of AppStrings read through IStringLocalizer&lt;AppStrings&gt;.
/// </summary>
public static class Strings
{
    public const string Step = nameof(AppStrings.Step);
    public const string ValidationDateEntry = nameof(AppStrings.ValidationDateEntry);
    public const string ValidationEmailEntry = nameof(AppStrings.ValidationEmailEntry);
    public const string ValidationIntegerEntry = nameof(AppStrings.ValidationIntegerEntry);
    public const string ValidationPhoneEntry = nameof(AppStrings.ValidationPhoneEntry);
    public const string ValidationTextEntry = nameof(AppStrings.ValidationTextEntry);
}
