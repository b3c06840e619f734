/*
 * Arrival estimate for a stop: an optional status plus minutes held as text.
 */
namespace GalroRix.Models;

public class StopEta
{
	public ArrivalStatus? Status { get; set; }

	public string? Minutes { get; set; }
}
