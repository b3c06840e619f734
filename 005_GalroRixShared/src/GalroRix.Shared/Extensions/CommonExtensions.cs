using Refit;

namespace GalroRix.Shared.Extensions;

public static class CommonExtensions
{
    private const double TOLERANCE = 0.000001; // This is close enough to be <= 1m apart

    /// <summary>
    /// Joins an enumerable list if string values into a delimiter-separated string.
    /// Will do nothing if values is null or empty.
    /// </summary>
    /// <param name="values">Values to join</param>
    /// <returns>A delimiter-separated string</returns>
    public static string JoinString(this IEnumerable<string>? values, char delimiter = ',')
    {
        string formatValuesString(string[] vals)
        {
            return string.Join(delimiter, vals);
        };

        // A null or empty sequence yields an empty string; ["a","b"] with ';' gives "a;b".
        return formatValuesString([.. (values ?? [])]);
    }

    /// <summary>
    /// Returns a Base64 encoded string.
    /// </summary>
    /// <param name="val"></param>
    /// <returns></returns>
    public static string ToBase64String(this string val)
    {
        var bytes = System.Text.Encoding.UTF8.GetBytes(val);
        return Convert.ToBase64String(bytes);
    }

    /// <summary>
    /// Returns true only if the input string is a validly-formatted email address.
    /// </summary>
    /// <param name="email"></param>
    /// <returns></returns>
    public static bool IsValidEmail(this string email)
    {
        return new System.ComponentModel.DataAnnotations.EmailAddressAttribute().IsValid(email);
    }

    /// <summary>
    /// Checks if a phone number is valid (exactly 10 digits after stripping non-digit chars).
    /// </summary>
    /// <param name="phoneNumber"></param>
    /// <returns></returns>
    public static bool IsValidPhoneNumber(this string phoneNumber)
    {
        // Formatting characters are dropped before counting, so "(555) 123-4567" passes, while "+1
        // 555 123 4567" keeps 11 digits and fails.
        var cleaned = new string(phoneNumber
            .Where(char.IsDigit)
            .ToArray());

        return cleaned.Length == 10;
    }

    /// <summary>
    /// Extension method to convert exception to string.
    /// </summary>
    /// <param name="ex"></param>
    /// <returns></returns>
    public static string BuildStringFromException(this Exception ex)
    {
        var sb = new System.Text.StringBuilder();
        var exception = ex;
        // Walks from the outermost exception inward, writing each message and then its stack trace
        // when one exists; an exception that was never thrown has no trace.
        while (exception is not null)
        {
            sb.AppendLine(exception.Message);
            if (!string.IsNullOrEmpty(exception.StackTrace))
            {
                sb.AppendLine(exception.StackTrace);
            }

            exception = exception.InnerException;
        }

        return sb.ToString();
    }

    /// <summary>
    /// Extension method to return heading in the opposite direction for zoom to fit of two points based on heading.
    /// </summary>
    /// <param name="heading">Heading in degrees, directly from the JSON source</param>
    /// <returns>heading in the opposite direction, all between 0-360</returns>
    public static double TurnAround(this double heading)
    {
        // For input in [0, 360] the result lies in (0, 360]: 90 gives 270, 0 gives 180, and 180
        // gives 360 rather than 0.
        var turnBack = heading - 180;
        if (turnBack <= 0)
        {
            turnBack += 360;
        }

        return turnBack;
    }

    public static List<double> GetOffsetPoint(this List<double> point, double bearing, double distance)
    {
        // The list holds [longitude, latitude], and the result is returned in that same order.
        var latitude = point[1];
        var longitude = point[0];
        var result = new CoordinateEntity(latitude, longitude).GetOffsetPoint(bearing, distance);

        return [result.Longitude, result.Latitude];
    }

    public static CoordinateEntity GetOffsetPoint(this CoordinateEntity point, double bearing, double distance)
    {
        var latitude = point.Latitude;
        var longitude = point.Longitude;

        // Metres divided by the mean Earth radius give the angular distance in radians; 6371 m
        // becomes 0.001.
        distance = distance / 6371000;
        bearing = bearing * (Math.PI / 180);

        var lat1 = latitude * (Math.PI / 180);
        var lon1 = longitude * (Math.PI / 180);

        var lat2 = Math.Asin((Math.Sin(lat1) * Math.Cos(distance)) + (Math.Cos(lat1) * Math.Sin(distance) * Math.Cos(bearing)));
        var lon2 = lon1 + Math.Atan2(Math.Sin(bearing) * Math.Sin(distance) * Math.Cos(lat1), Math.Cos(distance) - (Math.Sin(lat1) * Math.Sin(lat2)));

        // NaN input, or rounding past the Asin domain, yields NaN here; default is returned
        // instead of a coordinate.
        if (double.IsNaN(lat2) || double.IsNaN(lon2))
        {
            return default;
        }

        return new CoordinateEntity(lat2 * (180 / Math.PI), lon2 * (180 / Math.PI));
    }
    
    public static bool IsSamePoint(this CoordinateEntity point, List<double> otherPoint)
    {
        // otherPoint uses [longitude, latitude] order, and both axes must differ by strictly less
        // than TOLERANCE.
        return Math.Abs(point.Latitude - otherPoint[1]) < TOLERANCE && Math.Abs(point.Longitude - otherPoint[0]) < TOLERANCE;
    }


    public static string FormatDate(this string input)
    {
        // Parsing uses the current culture; unparseable input leaves DateTime.MinValue, which
        // formats as "01/01/0001".
        DateTime.TryParse(input, out DateTime result);
        var formattedDate = result.ToString("MM/dd/yyyy");
        // "/" in a format string stands for the culture's date separator, so these replacements
        // turn "." or "-" separators back into "/".
        return formattedDate.Replace('.', '/').Replace('-', '/').Replace(". ", "/");
    }

    /// <summary>
    /// This method will clean the string of data formatting tags, like <p> or <br>, as well as replacing HTML entities with valid characters, and unicode encodings
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public static string SanitizeHtmlString(this string input)
    {
        // Html is not human readable, so we need to convert &nbsp to a space before using WebUtility to decode the rest of the characters
        var htmlDecodedInput = System.Net.WebUtility.HtmlDecode(input.Replace("&nbsp;", " "));

        // Remove any HTML tags
        var cleanedInput = System.Text.RegularExpressions.Regex.Replace(htmlDecodedInput, "<[^>]+>", "");

        // Decoding runs before tag removal, so encoded markup such as "&lt;b&gt;" becomes "<b>"
        // and is stripped as well.
        return cleanedInput;
    }

    public static string RemoveScriptTags(this string input)
    {
        // The lazy match removes each script block separately, [\s\S] lets a block span lines, and
        // tag case is ignored.
        return System.Text.RegularExpressions.Regex.Replace(input, @"<script[^>]*>[\s\S]*?</script>", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
    }

    /// <summary>
    /// Only the platform's newline sequence is removed, so a bare "\n" survives on Windows; null
    /// stays null.
    /// </summary>
    public static string? SanitizeForLogs(this string? str) => str?.Replace(Environment.NewLine, "");
}
