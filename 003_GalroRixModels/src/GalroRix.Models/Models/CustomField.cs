/*
 * Describes one attribute value attached to an entity by name and key, with its attribute id, type
 * name and code, an optional sequence and a confidentiality flag.
 */
namespace GalroRix.Models;

public struct CustomField
{
    public string EntityName { get; set; }
    public int EntityKey { get; set; }
    public string AttributeName { get; set; }
    public string AttributeValue { get; set; }
    public int? AttributeSeq { get; set; }
    public string AttributeType { get; set; }
    public int EntityAttributeId { get; set; }
    public short AttributeTypeCode { get; set; }
    public bool IsConfidential { get; set; }
}
