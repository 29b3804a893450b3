/*
 * Paging state for lists: a settable page size, a read-only current page, a load-more command and
 * a loading flag.
 */
using MvvmCross.Core.ViewModels;

namespace BriteRen.Common.ViewModels
{
    public interface ILoadMoreViewModel
    {
        int ItemsPerPage { get; set; }

        int CurrentPage { get; }

        IMvxAsyncCommand LoadMoreCommand { get; }

        bool LoadingMore { get; }
    }
}
