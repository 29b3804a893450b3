// Stands in for MvvmCross 5 (commands), because the package registry here does not serve it.
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace MvvmCross.Core.ViewModels
{
    public interface IMvxCommand : ICommand
    {
        void RaiseCanExecuteChanged();

        void Execute();

        bool CanExecute();
    }

    public interface IMvxCommand<T> : ICommand
    {
        void RaiseCanExecuteChanged();

        void Execute(T parameter);

        bool CanExecute(T parameter);
    }

    public interface IMvxAsyncCommand : IMvxCommand
    {
        Task ExecuteAsync(object parameter = null);
    }

    public interface IMvxAsyncCommand<T> : IMvxCommand<T>
    {
        Task ExecuteAsync(T parameter);
    }

    public abstract class MvxCommandBase
    {
        /// <summary>
        /// Handlers are held strongly and the event is raised at once on the calling thread,
        /// whereas MvvmCross by default holds them through a weak command helper and can raise the
        /// event on the UI thread.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        internal static T Cast<T>(object parameter)
        {
            // A parameter of another type throws InvalidCastException here, whereas MvvmCross
            // first converts the parameter toward T before the command runs.
            return parameter == null ? default(T) : (T)parameter;
        }
    }

    public class MvxCommand : MvxCommandBase, IMvxCommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public MvxCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute()
        {
            return _canExecute == null || _canExecute();
        }

        public void Execute()
        {
            if (CanExecute())
            {
                _execute();
            }
        }

        bool ICommand.CanExecute(object parameter) => CanExecute();

        void ICommand.Execute(object parameter) => Execute();
    }

    public class MvxCommand<T> : MvxCommandBase, IMvxCommand, IMvxCommand<T>
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(T parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(T parameter)
        {
            if (CanExecute(parameter))
            {
                _execute(parameter);
            }
        }

        bool IMvxCommand.CanExecute() => CanExecute(default(T));

        void IMvxCommand.Execute() => Execute(default(T));

        bool ICommand.CanExecute(object parameter) => CanExecute(Cast<T>(parameter));

        void ICommand.Execute(object parameter) => Execute(Cast<T>(parameter));
    }

    /// <summary>
    /// Runs one execution at a time: while one runs, CanExecute is false and a new one is skipped.
    /// </summary>
    public abstract class MvxAsyncCommandBase : MvxCommandBase
    {
        private int _running;

        protected bool IsIdle => Volatile.Read(ref _running) == 0;

        /// <summary>
        /// There is no cancellation here: no Cancel member and no CancellationToken passed to the
        /// execution, unlike MvvmCross's async commands.
        /// </summary>
        protected async Task RunAsync(Func<Task> execution)
        {
            Interlocked.Increment(ref _running);
            RaiseCanExecuteChanged();
            try
            {
                await execution();
            }
            finally
            {
                Interlocked.Decrement(ref _running);
                RaiseCanExecuteChanged();
            }
        }
    }

    public class MvxAsyncCommand : MvxAsyncCommandBase, IMvxAsyncCommand
    {
        private readonly Func<Task> _execute;
        private readonly Func<bool> _canExecute;

        public MvxAsyncCommand(Func<Task> execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute()
        {
            return IsIdle && (_canExecute == null || _canExecute());
        }

        public void Execute()
        {
            ExecuteAsync();
        }

        public Task ExecuteAsync(object parameter = null)
        {
            return CanExecute() ? RunAsync(_execute) : Task.CompletedTask;
        }

        bool ICommand.CanExecute(object parameter) => CanExecute();

        void ICommand.Execute(object parameter) => Execute();
    }

    public class MvxAsyncCommand<T> : MvxAsyncCommandBase, IMvxAsyncCommand<T>
    {
        private readonly Func<T, Task> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxAsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(T parameter)
        {
            return IsIdle && (_canExecute == null || _canExecute(parameter));
        }

        public void Execute(T parameter)
        {
            ExecuteAsync(parameter);
        }

        public Task ExecuteAsync(T parameter)
        {
            return CanExecute(parameter) ? RunAsync(() => _execute(parameter)) : Task.CompletedTask;
        }

        bool ICommand.CanExecute(object parameter) => CanExecute(Cast<T>(parameter));

        void ICommand.Execute(object parameter) => Execute(Cast<T>(parameter));
    }
}
