/*
 * Kind of search result: gun or location.
 */
namespace BriteRen.Common.Enum
{
    public enum SearchResultType
    {
        Gun,
        Location
    }
}
