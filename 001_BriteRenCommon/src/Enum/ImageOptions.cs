/*
 * Actions offered for an image: delete, hide or unhide.
 */
namespace BriteRen.Common.Enum
{
    public enum ImageOptions
    {
        DeleteImage,
        HideImage,
        UnhideImage
    }
}
