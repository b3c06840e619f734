/*
 * Request filters carrying a date string. MessageFilter adds optional arrays of message categories
 * and message types.
 */
namespace GalroRix.Models;

using System.Security.Cryptography;
using System.Text.Json.Serialization;

public class FilterDataRequest
{
	public string? DateStr { get; set; }
}

public class MessageFilter
{
	public MessageCategory[]? MessageCategories { get; set; }
	public MessageType[]? MessageTypes { get; set; }
	public string? DateStr { get; set; }
}
