/*
 * Turns enum values into strings for the interop attributes and calls, using the text of a
 * DescriptionAttribute in place of the member name.
 */
using System;
using System.ComponentModel;

namespace AlreMex
{
    internal static class EnumHelper
    {
        public static string GetCustomDescription(object objEnum)
        {
            // Looks up the field named after the value and reads its DescriptionAttribute; if
            // there is none, the member name is returned.
            var attributes = (DescriptionAttribute[])objEnum.GetType().GetField(objEnum.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes.Length == 0)
            {
                return objEnum.ToString();
            }

            return attributes[0].Description;
        }

        public static string ToDescString(this Enum value)
        {
            return GetCustomDescription(value);
        }
    }
}
