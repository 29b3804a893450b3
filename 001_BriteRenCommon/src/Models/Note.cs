/*
 * Pairs a gun with its note text; the gun is fixed at construction while the message can be
 * replaced through SetNoteMessage.
 */
namespace BriteRen.Common.Models
{
    /// <summary>
    /// One gun's note on a shoot.
    /// </summary>
    public class Note
    {
        public Gun Gun { get; }
        public string Message { get; private set; }

        public Note(Gun gun, string message)
        {
            Gun = gun;
            Message = message;
        }

        public void SetNoteMessage(string message)
        {
            Message = message;
        }
    }
}
