/*
 * Wraps one quarry name so a list of quarry can bind to it.
 */
namespace BriteRen.Common.ViewModels
{
  public class QuarryItemViewModel : BaseItemViewModel
  {
    private string _quarryName;

    public string QuarryName
    {
      get => _quarryName;
      set => SetProperty(ref _quarryName, value);
    }
  }
}
