using BriteRen.Common.ViewModels;

namespace BriteRen.Droid
{
    public abstract class BaseFragment<TViewModel> : BaseFragment
        where TViewModel : class, IBaseViewModel
    {
        /// <summary>
        /// new hides the untyped base property.
        /// </summary>
        public new TViewModel ViewModel
        {
            // Cast through object so it compiles whatever base.ViewModel's declared type is.
            get => (TViewModel)(object)base.ViewModel;
            set => base.ViewModel = value;
        }
    }
}
