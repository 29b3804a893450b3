/*
 * Declares a subclass of the base explore item view model that adds no members.
 */
using BriteRen.Common.Models;

namespace BriteRen.Common.ViewModels
{
    public class ExploreItemViewModel : BaseExploreItemViewModel
    {
        public ExploreItemViewModel(Location location, CloudinaryOptions options) : base(location, options)
        {
        }
    }
}
