/*
 * Handles version strings of the form core+metadata: ShortenVersionString trims the part after the
 * plus sign, and GetVersionCode drops it and keeps the core.
 */
namespace GalroRix.Shared.Extensions;

public static class VersionExtensions
{
    public static string ShortenVersionString(this Version version)
    {
        return version.ToString().ShortenVersionString();
    }

    public static string ShortenVersionString(this string versionString)
    {
        if (!versionString.Contains('+'))
        {
            return versionString;
        }

        var mergedParts = versionString.Split('+');
        // Only one plus sign with more than six following characters gets trimmed, e.g.
        // 1.2.3+abcdef123 becomes 1.2.3+abcdef, while a+b+c is returned unchanged.
        if (mergedParts.Length == 2 && mergedParts[1].Length > 6)
        {
            return $"{mergedParts[0]}+{mergedParts[1][..6]}";
        }

        return versionString;
    }

    public static string GetVersionCode(this string version)
    {
        var revision = version;
        if (version.Contains('+'))
        {
            var versionParts = version.Split('+');
            revision = versionParts[0];
        }

        return revision;
    }
}
