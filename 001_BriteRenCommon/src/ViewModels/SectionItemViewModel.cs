/*
 * Adds nothing to BaseItemViewModel beyond a parameterless constructor.
 */
namespace BriteRen.Common.ViewModels
{
    public class SectionItemViewModel : BaseItemViewModel
    {
        public SectionItemViewModel()
        {
        }
    }
}
