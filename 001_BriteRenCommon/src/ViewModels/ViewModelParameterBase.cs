/*
 * An empty parameter base class with only a parameterless constructor.
 */
namespace BriteRen.Common.ViewModels
{
    public class ViewModelParameterBase
    {
        public ViewModelParameterBase()
        {
        }
    }
}
