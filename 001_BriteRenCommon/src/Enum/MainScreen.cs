/*
 * Main screens, carried in NavigateToScreenEventArguments.NavigateTo.
 */
namespace BriteRen.Common.Enum
{
    public enum MainScreen
    {
        Shoots,
        Locations,
        Guns,
        More
    }
}
