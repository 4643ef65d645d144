/*
 * Stand-in for Prism's commands (Prism.Commands): DelegateCommand runs its delegate when the
 * optional can-execute delegate allows, and raises CanExecuteChanged on request.
 */
using System.Windows.Input;

namespace Prism.Commands
{
    public abstract class DelegateCommandBase : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        public abstract bool CanExecute(object parameter);

        public abstract void Execute(object parameter);
    }

    /// <summary>
    /// A null can-execute delegate here means always allowed; Prism's constructor throws
    /// ArgumentNullException for it.
    /// </summary>
    public class DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod = null) : DelegateCommandBase
    {
        public override bool CanExecute(object parameter) => canExecuteMethod?.Invoke() ?? true;

        public override void Execute(object parameter) => executeMethod();
    }

    public class DelegateCommand<T>(Action<T> executeMethod, Func<T, bool> canExecuteMethod = null) : DelegateCommandBase
    {
        public override bool CanExecute(object parameter) => canExecuteMethod?.Invoke((T)parameter) ?? true;

        public override void Execute(object parameter) => executeMethod((T)parameter);
    }
}
