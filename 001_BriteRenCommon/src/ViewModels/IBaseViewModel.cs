/*
 * Extends the MvvmCross view model with asynchronous go-back and close commands and their matching
 * Task methods.
 */
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;

namespace BriteRen.Common.ViewModels
{
    public interface IBaseViewModel : IMvxViewModel
    {
        IMvxAsyncCommand GoBackCommand { get; }

        IMvxAsyncCommand CloseCommand { get; }

        Task OnGoBackAsync();

        Task OnCloseAsync();
    }
}
