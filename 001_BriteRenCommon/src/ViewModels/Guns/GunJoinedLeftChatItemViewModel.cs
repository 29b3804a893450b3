namespace BriteRen.Common.ViewModels.Guns
{
    /// <summary>
    /// Notice in a syndicate chat that a gun joined or left.
    /// </summary>
    public class GunJoinedLeftChatItemViewModel : BaseItemViewModel
    {
        public string Message { get; }

        public bool Joined { get; }

        public GunJoinedLeftChatItemViewModel(string message, bool joined)
        {
            Message = message;
            Joined = joined;
        }
    }
}
