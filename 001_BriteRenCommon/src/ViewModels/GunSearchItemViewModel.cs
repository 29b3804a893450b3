/*
 * Search result row for a gun. Setting Gun also sets the row's caption to the gun's GunName.
 */
using BriteRen.Common.Enum;
using BriteRen.Common.Models;

namespace BriteRen.Common.ViewModels
{
    public class GunSearchItemViewModel : SearchItemViewModel
    {
        private Gun _gun;
        public Gun Gun
        {
            get => _gun;
            set
            {
                SetProperty(ref _gun, value);
                // A null gun leaves the caption null.
                Caption = _gun?.GunName;
            }
        }

        public override SearchResultType SearchResultType => SearchResultType.Gun;

        public GunSearchItemViewModel(Gun gun)
        {
            Gun = gun;
        }
    }
}
