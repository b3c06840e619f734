/*
 * Wraps the free-text query for an address lookup.
 */
namespace GalroRix.Models;

public class FindAddressCandidateRequest
{
    public string Query { get; set; }
}
