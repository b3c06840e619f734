namespace GalroRix.Models;

/// <summary>
/// Term to set the school year. Default is single term
/// </summary>
public class Term
{
    /// <summary>
    /// term_id key.
    /// </summary>
    public int TermId { get; set; }

    /// <summary>
    /// term_name.
    /// </summary>
    public string TermName { get; set; }

    /// <summary>
    /// term_desc.
    /// </summary>
    public string TermDescription { get; set; }

    /// <summary>
    /// Term Start Date.
    /// </summary>
    public DateTime? StartDate { get; set; }

    /// <summary>
    /// Term End Date.
    /// </summary>
    public DateTime? EndDate { get; set; }

    /// <summary>
    /// Term is active.
    /// </summary>
    public bool Active { get; set; }

    /// <summary>
    /// Term is default.
    /// </summary>
    public bool Default { get; set; }

    /// <summary>
    /// Record create date.
    /// </summary>
    public DateTime? AddDate { get; set; }

    /// <summary>
    /// User inserted record.
    /// </summary>
    public string AddUser { get; set; }

    /// <summary>
    /// Last time record was updated.
    /// </summary>
    public DateTime? ModDate { get; set; }

    /// <summary>
    /// Last user updated the record.
    /// </summary>
    public string ModUser { get; set; }
    
    /// <summary>
    /// Record state.
    /// </summary>
    public short RecordState { get; set; }

    /// <summary>
    /// Is this an external schedule
    /// </summary>
    public bool IsExternalSchedule { get; set; }
}
