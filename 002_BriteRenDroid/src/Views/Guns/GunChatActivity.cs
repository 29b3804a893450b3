/*
 * Hosts the gun chat container view model. It replaces the default back handling for some of its
 * fragments.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using BriteRen.Common.ViewModels.Guns;

namespace BriteRen.Droid.Views.Guns
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait,
            Theme = "@style/ChatTheme")]
    public class GunChatActivity : BaseAppCompatActivity<GunChatContainerViewModel>
    {
        protected override int LayoutId => Resource.Layout.activity_guns_container;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnBackPressed()
        {
            // While chat, in-common, contacts or invite content is shown, Back runs the view
            // model's CloseCommand and the default pop is skipped. Any other fragment gets the
            // normal back behaviour.
            if (CurrentFragment is ChatFragment
                || CurrentFragment is InCommonFragment
                || CurrentFragment is ContactsFragment
                || CurrentFragment is GunsInviteFragment)
            {
                ViewModel.CloseCommand.Execute();
                return;
            }
            base.OnBackPressed();
        }
    }
}
