/*
 * Lets a fragment read and write the view model of its non-generic base as TViewModel.
 */
using BriteRen.Common.ViewModels;

namespace BriteRen.Droid
{
    public abstract class BaseFragment<TViewModel> : BaseFragment
        where TViewModel : class, IBaseViewModel
    {
        public new TViewModel ViewModel
        {
            // A stored model of another type throws InvalidCastException here, while null passes
            // through as null.
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
    }
}
