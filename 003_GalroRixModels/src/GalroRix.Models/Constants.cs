namespace GalroRix.Models;

using System.Linq;

#if false // built from GalroRix.Models/Models/DistrictInformation.cs
public class DistrictInformation
{
	public string? State { get; set; }
	public string? Name { get; set; }
	public string? Prefix { get; set; }
	public string? DomainName { get; set; }
}
#endif

// The Role enum was re-keyed from sparse values (500,501,510,520,521,522,530)
// to contiguous 1..10. Legacy values are preserved here for upgrade-script use.
public static class LegacyRoleValues
{
	public const int Driver = 500;
	public const int Chaperone = 501;
	public const int Student = 510;
	public const int Parent = 520;
	public const int SpecialEdParent = 521;
	public const int Monitor = 522;
	public const int Admin = 530;
}

public static class DateFormats
{
	public const string HtmlDateTimeLocalInput = @"yyyy\-MM\-dd\THH\:mm";
}

public class Constants
{
	public static UserInfo? User = new()
	{
		Email = "test@email.com",
		FullName = "Test User",
		Role = Role.Driver
	};
	public static UserInfo? GetUserInfo => User?.GetUserInfo();
}
