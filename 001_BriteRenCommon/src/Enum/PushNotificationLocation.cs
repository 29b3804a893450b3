/*
 * Push notification destinations, paired with an id in PushNotificationLocationArguments.
 */
namespace BriteRen.Common.Enum
{
    public enum PushNotificationLocation
    {
        GunInvitations,
        Shoots,
        Syndicate,
        MainPage
    }
}
