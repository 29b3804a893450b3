/*
 * Names which of two thumbs is meant: the upper or the lower.
 */
namespace BriteRen.Droid.Views.CustomComponents
{
    public enum Thumb
    {
        Upper,
        Lower
    }
}
