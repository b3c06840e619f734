using System.Reflection;
using GalroRix.Resources;

namespace GalroRix.Tests;

public class AppStringsTests
{
    // Keys the pages look up that AppStrings does not declare.
    private static readonly string[] ExtraKeys = ["RenreRo", "RenvaNornologies"];

    // Keys the code passes to string.Format, with the number of arguments its callers pass.
    public static TheoryData<string, int> FormattedKeys => new()
    {
        { "buslocTitle", 1 }, { "buslocFilteredRunStudent", 2 }, { "buslocFilteredRun", 1 }, { "buslocFilteredStudent", 1 },
        { "mainError", 1 }, { "studetailsNoInformationXDays", 1 }, { "studetailsScansBusNumber", 1 }, { "ValidationDateEntry", 1 },
        { "transSearchLocationHeader", 3 }, { "DistrictJoinMsg", 1 }, { "stuscaninfoLastScanAt", 2 }, { "sharestudentBusyMessage", 1 },
        { "ShareStudentTooManyEmails", 1 }, { "ShareStudentEmailAlreadyShared", 1 }, { "StudentOptOutMinPeriodAndOptInNoticeMessage", 2 },
        { "StudentOptOutMessageStudentOptedOutUntil", 1 }, { "routeTimeEstimatedTime", 1 }, { "RouteTimeDelaySingle", 1 },
        { "RouteTimeDelayMultiple", 1 }, { "RouteTimeEarlySingle", 1 }, { "RouteTimeEarlyMultiple", 1 },
        { "AreYouSureLeaveDistrict", 1 }, { "UnableToLeaveDistrictError", 1 },
    };

    [Fact]
    public void EveryKeyResolvesToText()
    {
        var properties = typeof(AppStrings).GetProperties(BindingFlags.Public | BindingFlags.Static)
            .Where(p => p.PropertyType == typeof(string)).ToList();

        Assert.Equal(692, properties.Count);
        Assert.All(properties, p => Assert.False(string.IsNullOrWhiteSpace((string?)p.GetValue(null)), p.Name));
        Assert.All(ExtraKeys, key => Assert.False(string.IsNullOrWhiteSpace(AppStrings.ResourceManager.GetString(key)), key));
    }

    [Theory]
    [MemberData(nameof(FormattedKeys))]
    public void FormattedTextTakesItsCallersArguments(string key, int argumentCount)
    {
        var arguments = Enumerable.Range(0, argumentCount).Select(i => $"<argument {i}>").ToArray();

        var text = string.Format(AppStrings.ResourceManager.GetString(key)!, arguments);

        Assert.All(arguments, argument => Assert.Contains(argument, text));
    }
}
