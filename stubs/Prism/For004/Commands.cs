/*
 * Stand-in for Prism.Commands: a command that runs the given action and can always execute.
 */
using System.Windows.Input;

namespace Prism.Commands
{
    public class DelegateCommand(Action executeMethod) : ICommand
    {
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => executeMethod();
    }
}
