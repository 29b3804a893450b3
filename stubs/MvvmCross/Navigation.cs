// Stands in for MvvmCross 5 (navigation service, view presenter and host setup), because the package registry here does not serve it.
using System;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.Navigation.EventArguments;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;

namespace MvvmCross.Core.Navigation.EventArguments
{
    public class NavigateEventArgs : EventArgs
    {
        public NavigateEventArgs(IMvxViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        public IMvxViewModel ViewModel { get; }
    }
}

namespace MvvmCross.Core.Navigation
{
    public delegate void AfterCloseEventHandler(object sender, NavigateEventArgs e);

    public interface IMvxNavigationService
    {
        event AfterCloseEventHandler AfterClose;

        Task Navigate<TViewModel>() where TViewModel : IMvxViewModel;

        Task Navigate<TViewModel, TParameter>(TParameter param) where TViewModel : IMvxViewModel<TParameter>;

        /// <summary>
        /// Completes when the view model is closed, with its result or default when closed without one.
        /// </summary>
        Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter param) where TViewModel : IMvxViewModel<TParameter, TResult>;

        Task<bool> Close(IMvxViewModel viewModel);

        Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result);

        bool ChangePresentation(MvxPresentationHint hint);
    }

    /// <summary>
    /// Builds view models through the IoC, prepares and initializes them, and hands them to the presenter.
    /// </summary>
    internal sealed class MvxNavigationService : IMvxNavigationService
    {
        private readonly IMvxViewPresenter _presenter;

        public MvxNavigationService(IMvxViewPresenter presenter)
        {
            _presenter = presenter;
        }

        public event AfterCloseEventHandler AfterClose;

        public async Task Navigate<TViewModel>() where TViewModel : IMvxViewModel
        {
            var viewModel = (TViewModel)Mvx.Construct(typeof(TViewModel));
            viewModel.Prepare();
            await ShowAsync(viewModel);
        }

        public async Task Navigate<TViewModel, TParameter>(TParameter param) where TViewModel : IMvxViewModel<TParameter>
        {
            var viewModel = (TViewModel)Mvx.Construct(typeof(TViewModel));
            viewModel.Prepare();
            viewModel.Prepare(param);
            await ShowAsync(viewModel);
        }

        public async Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter param) where TViewModel : IMvxViewModel<TParameter, TResult>
        {
            var viewModel = (TViewModel)Mvx.Construct(typeof(TViewModel));
            var closed = new TaskCompletionSource<object>();
            viewModel.CloseCompletionSource = closed;
            viewModel.Prepare();
            viewModel.Prepare(param);
            await ShowAsync(viewModel);
            var result = await closed.Task;
            return result is TResult typed ? typed : default(TResult);
        }

        public Task<bool> Close(IMvxViewModel viewModel)
        {
            CloseView(viewModel);
            (viewModel as IMvxCloseCompletion)?.CloseCompletionSource?.TrySetResult(null);
            return Task.FromResult(true);
        }

        public Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result)
        {
            CloseView(viewModel);
            viewModel.CloseCompletionSource?.TrySetResult(result);
            return Task.FromResult(true);
        }

        public bool ChangePresentation(MvxPresentationHint hint)
        {
            // A close hint closes like Close(viewModel), so a caller awaiting a result is released.
            if (hint is MvxClosePresentationHint closeHint)
            {
                Close(closeHint.ViewModelToClose);
                return true;
            }

            _presenter.ChangePresentation(hint);
            return true;
        }

        private async Task ShowAsync(IMvxViewModel viewModel)
        {
            await viewModel.Initialize();
            _presenter.Show(viewModel);
        }

        private void CloseView(IMvxViewModel viewModel)
        {
            _presenter.Close(viewModel);
            AfterClose?.Invoke(this, new NavigateEventArgs(viewModel));
        }
    }
}

namespace MvvmCross.Core.Views
{
    public interface IMvxViewPresenter
    {
        /// <summary>
        /// Gets a prepared and initialized view model; the host calls the view lifecycle.
        /// </summary>
        void Show(IMvxViewModel viewModel);

        void Close(IMvxViewModel viewModel);

        void ChangePresentation(MvxPresentationHint hint);
    }
}

namespace MvvmCross.Core.Platform
{
    public static class MvxHostSetup
    {
        /// <summary>
        /// Starts a fresh IoC container holding the presenter, the navigation service and the messenger.
        /// </summary>
        public static void Initialize(IMvxViewPresenter presenter)
        {
            Mvx.Reset();
            Mvx.RegisterSingleton(presenter);
            Mvx.RegisterSingleton<IMvxNavigationService>(new MvxNavigationService(presenter));
            Mvx.RegisterSingleton<IMvxMessenger>(new MvxMessenger());
        }
    }
}
