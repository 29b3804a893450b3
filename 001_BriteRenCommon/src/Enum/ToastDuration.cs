/*
 * How long a toast shows: long or short.
 */
namespace BriteRen.Common.Enum
{
    public enum ToastDuration
    {
        Long,
        Short
    }
}
