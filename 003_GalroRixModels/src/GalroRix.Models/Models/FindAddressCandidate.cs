/*
 * Models address lookup results: a list of candidates, each with matched address text, a point
 * given as X and Y, a score and string attributes.
 */
namespace GalroRix.Models;

public class FindAddressCandidateModel
{
    public List<FindAddressCandidate> Candidates { get; set; }
}

public class FindAddressCandidate
{
    public string Address { get; set; }

    public FindAddressCandidateLocation Location { get; set; }

    public double Score { get; set; }

    public Dictionary<string, string> Attributes { get; set; }
}

public class FindAddressCandidateLocation
{
    public double X { get; set; }

    public double Y { get; set; }
}
