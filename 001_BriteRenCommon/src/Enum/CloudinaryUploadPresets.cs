/*
 * Upload preset choices for chat, shoot event and avatar images.
 */
namespace BriteRen.Common.Enum
{
    public enum CloudinaryUploadPresets
    {
        Chat,
        ShootEvent,
        Avatar
    }
}
