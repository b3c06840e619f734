/*
 * Converts density settings between the text field and select enums in both directions: Compact
 * and UltraCompact map by name, and any other value, including values not defined in the enum,
 * falls back to Standard.
 */
using AlreMex;

namespace GalroRix.Shared.Extensions;

public static class AlreMexComponentExtensions
{
    public static SelectDensityType ToSelectDensityType(this TextFieldDensityType density)
    {
        return density switch
        {
            TextFieldDensityType.Compact => SelectDensityType.Compact,
            TextFieldDensityType.UltraCompact => SelectDensityType.UltraCompact,
            _ => SelectDensityType.Standard,
        };
    }

    public static TextFieldDensityType ToTextFieldDensityType(this SelectDensityType densityType)
    {
        return densityType switch
        {
            SelectDensityType.Compact => TextFieldDensityType.Compact,
            SelectDensityType.UltraCompact => TextFieldDensityType.UltraCompact,
            _ => TextFieldDensityType.Standard,
        };
    }
}
