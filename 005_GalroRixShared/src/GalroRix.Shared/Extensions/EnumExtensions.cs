using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace GalroRix.Shared.Extensions;

public static class EnumExtensions
{
    /// <summary>
    /// Gets the display value of an enum which is decorated with the System.ComponentModel.DataAnnotations.DisplayAttribute
    /// attribute class. The attribute's Name property will be returned. If the attribute is missing, the enum member's
    /// name is returned; if the name cannot be determined, the enum value's string form is returned.
    /// </summary>
    public static string GetDisplayName(this Enum enumValue)
    {
        Type enumType = enumValue.GetType();
        // GetName is null for values that match no single member, such as combined flags or an
        // undefined cast, so ToString is used.
        var enumName = Enum.GetName(enumType, enumValue);

        if (enumName is null)
        {
            return enumValue.ToString();
        }

        var member = enumType.GetMember(enumName)[0];
        var displayAttribute = member.GetCustomAttributes(typeof(DisplayAttribute), false) as DisplayAttribute[];

        if (displayAttribute is null || displayAttribute.Length == 0)
        {
            return enumName;
        }

        // A DisplayAttribute without a Name falls back to ToString, not to the member name.
        return displayAttribute[0]?.Name ?? enumValue.ToString();
    }
}
