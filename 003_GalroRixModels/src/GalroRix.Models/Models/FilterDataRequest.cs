/*
 * Describes a paged, sortable, keyword-filtered query with an optional date range. By default it
 * asks for the first page of 100 items and excludes inactive records.
 */
#nullable enable
namespace GalroRix.Models;

public class FilterDataRequest
{
    public int PageSize { get; set; } = 100;
    public int? PageNumber { get; set; } = 1;
    public string? Keyword { get; set; }
    public bool IncludeInactive { get; set; } = false;
    public bool Ascending { get; set; }
    public string? SortBy { get; set; }
    public DateTime? FromDate { get; set; }
    public DateTime? ToDate { get; set; }

    /// <summary>
    /// Mixes in all eight properties, so requests that differ in any filter, sort or paging value
    /// usually hash differently.
    /// </summary>
    public override int GetHashCode() => HashCode.Combine(Keyword,
                                                          IncludeInactive,
                                                          Ascending,
                                                          SortBy,
                                                          FromDate,
                                                          ToDate,
                                                          PageSize,
                                                          PageNumber);
}
