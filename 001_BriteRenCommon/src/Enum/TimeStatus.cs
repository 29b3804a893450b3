/*
 * Time relation of something: past, present or future.
 */
namespace BriteRen.Common.Enum
{
    public enum TimeStatus
    {
        Past,
        Present,
        Future
    }
}
