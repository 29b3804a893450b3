/*
 * A subclass of BaseExploreItemViewModel that adds no members; its constructor passes both
 * arguments to the base unchanged.
 */
using BriteRen.Common.Models;

namespace BriteRen.Common.ViewModels
{
  public class FeaturedExploreItemViewModel : BaseExploreItemViewModel
  {
    public FeaturedExploreItemViewModel(Location location, CloudinaryOptions options) : base(location, options)
    {
    }
  }
}
