/*
 * Value type holding a student's ids, a tag id and an optional shared flag.
 */
namespace GalroRix.Models;

/// <summary>
/// Required Student Association.
/// </summary>
public struct StudentAssociationCache
{
    public int StudentId { get; set; }
    public string StudentUniqueId { get; set; }
    public string TagId { get; set; }
    public bool? IsShared { get; set; }
}
