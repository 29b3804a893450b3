// Stands in for MvvmCross 5 (view models, application and presentation hints), because the package registry here does not serve it.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MvvmCross.Core.Navigation;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;

namespace MvvmCross.Core.ViewModels
{
    public abstract class MvxNotifyPropertyChanged : MvxMainThreadDispatchingObject, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            RaisePropertyChanged(((MemberExpression)body).Member.Name);
        }

        public void RaisePropertyChanged([CallerMemberName] string whichProperty = "")
        {
            // Raises the event at once on the calling thread, whereas MvvmCross by default
            // marshals property change notifications to the main thread.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(whichProperty));
        }

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }

            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }
    }

    /// <summary>
    /// The 5.x navigation helpers; they go through the registered IMvxNavigationService.
    /// </summary>
    public abstract class MvxNavigatingObject : MvxNotifyPropertyChanged
    {
        protected bool ShowViewModel<TViewModel>() where TViewModel : IMvxViewModel
        {
            // The task from Navigate is not awaited and true is always returned, whereas MvvmCross
            // 5 returns whether the view dispatcher took the request.
            Mvx.Resolve<IMvxNavigationService>().Navigate<TViewModel>();
            return true;
        }

        protected bool Close(IMvxViewModel viewModel)
        {
            // Always returns true, whereas MvvmCross returns the result of changing the
            // presentation with a close hint.
            Mvx.Resolve<IMvxNavigationService>().Close(viewModel);
            return true;
        }

        protected bool ChangePresentation(MvxPresentationHint hint)
        {
            return Mvx.Resolve<IMvxNavigationService>().ChangePresentation(hint);
        }
    }

    public interface IMvxViewModel
    {
        void ViewCreated();

        void ViewAppearing();

        void ViewAppeared();

        void ViewDisappearing();

        void ViewDisappeared();

        void ViewDestroy(bool viewFinishing = true);

        void Prepare();

        Task Initialize();
    }

    public interface IMvxViewModel<TParameter> : IMvxViewModel
    {
        void Prepare(TParameter parameter);
    }

    public interface IMvxViewModelResult<TResult> : IMvxViewModel
    {
        TaskCompletionSource<object> CloseCompletionSource { get; set; }
    }

    public interface IMvxViewModel<TParameter, TResult> : IMvxViewModel<TParameter>, IMvxViewModelResult<TResult>
    {
    }

    /// <summary>
    /// Lets the navigation service complete a pending result without knowing TResult.
    /// </summary>
    internal interface IMvxCloseCompletion
    {
        TaskCompletionSource<object> CloseCompletionSource { get; }
    }

    public abstract class MvxViewModel : MvxNavigatingObject, IMvxViewModel
    {
        public virtual void ViewCreated()
        {
        }

        public virtual void ViewAppearing()
        {
        }

        public virtual void ViewAppeared()
        {
        }

        public virtual void ViewDisappearing()
        {
        }

        public virtual void ViewDisappeared()
        {
        }

        public virtual void ViewDestroy(bool viewFinishing = true)
        {
        }

        public virtual void Prepare()
        {
        }

        public virtual Task Initialize()
        {
            return Task.CompletedTask;
        }
    }

    public abstract class MvxViewModel<TParameter, TResult> : MvxViewModel, IMvxViewModel<TParameter, TResult>, IMvxCloseCompletion
    {
        /// <summary>
        /// Set by the navigation service when the caller awaits a result; completed on close.
        /// </summary>
        public TaskCompletionSource<object> CloseCompletionSource { get; set; }

        public abstract void Prepare(TParameter parameter);
    }

    public abstract class MvxPresentationHint
    {
        protected MvxPresentationHint()
        {
        }
    }

    public class MvxClosePresentationHint : MvxPresentationHint
    {
        public MvxClosePresentationHint(IMvxViewModel viewModelToClose)
        {
            ViewModelToClose = viewModelToClose;
        }

        public IMvxViewModel ViewModelToClose { get; }
    }

    public interface IMvxApplication
    {
    }

    /// <summary>
    /// Empty here, while MvvmCross's MvxApplication provides Initialize and app-start registration.
    /// </summary>
    public abstract class MvxApplication : IMvxApplication
    {
    }

    public interface IMvxAppStart
    {
        void Start(object hint = null);
    }

    public class MvxObservableCollection<T> : ObservableCollection<T>
    {
        public MvxObservableCollection()
        {
        }

        public MvxObservableCollection(IEnumerable<T> items)
            : base(items)
        {
        }

        /// <summary>
        /// Adds the items with a single collection change.
        /// </summary>
        public virtual void AddRange(IEnumerable<T> items)
        {
            CheckReentrancy();
            var added = items.ToList();
            if (added.Count == 0)
            {
                return;
            }

            var startIndex = Count;
            foreach (var item in added)
            {
                Items.Add(item);
            }

            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, added, startIndex));
        }
    }
}
