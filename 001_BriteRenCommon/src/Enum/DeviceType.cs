/*
 * Device operating system, as returned by IPlatformService.DeviceOS.
 */
namespace BriteRen.Common.Enum
{
    public enum DeviceType
    {
        Android,
        iOS
    }
}
