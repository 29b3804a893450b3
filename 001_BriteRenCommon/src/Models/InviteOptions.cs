namespace BriteRen.Common.Models
{
    /// <summary>
    /// The gun whose options were opened on a shoot's list of guns, and the user looking at it.
    /// </summary>
    public class InviteOptions
    {
        public Gun SelectedGun { get; }
        public Gun UserInfo { get; }

        public InviteOptions(Gun selectedGun, Gun userInfo)
        {
            SelectedGun = selectedGun;
            UserInfo = userInfo;
        }
    }
}
