/*
 * Exposes an advert as an explore tile. The constructor calls only the options-based base
 * constructor, so Location stays null and the inherited private-shoot rules treat the tile as
 * private. Title, description and cover image all come from the advert.
 */
using BriteRen.Common.Helpers;
using BriteRen.Common.Models;

namespace BriteRen.Common.ViewModels
{
    public class AdvertExploreItemViewModel : BaseExploreItemViewModel
    {
        Advert _advert;

        public Advert Advert
        {
            get => _advert;
            set
            {
                // Replacing the advert re-raises the three derived properties, because bindings
                // read them from _advert.
                SetProperty(ref _advert, value);
                RaisePropertyChanged(() => AdvertTitle);
                RaisePropertyChanged(() => AdvertDescription);
                RaisePropertyChanged(() => CoverImage);
            }
        }

        public string AdvertTitle => _advert.Title;

        public string AdvertDescription => _advert.Description;

        /// <summary>
        /// Overrides the base cover image so it uses the advert's image instead of the private-tile
        /// name that a null Location would give, with "res:empty.png" as the fallback image.
        /// </summary>
        public override string CoverImage => CloudinaryHelper.ToCloudinaryUrlWithDefaultImage(_advert.CoverImage, "res:empty.png", Options);

        public AdvertExploreItemViewModel(Advert advert, CloudinaryOptions options) : base(options)
        {
            _advert = advert;
        }
    }
}
