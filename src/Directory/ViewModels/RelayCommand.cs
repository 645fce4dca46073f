/*
 * Wraps a parameterless Action as an ICommand whose CanExecute always answers true, so a bound
 * control stays enabled.
 */
using System;
using System.Windows.Input;

namespace NorreVik.Directory.ViewModels
{
    /// <summary>
    /// A command that runs the action it is given.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action action;

        public event EventHandler CanExecuteChanged = (sender, e) => { };

        public RelayCommand(Action action)
        {
            this.action = action;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // The parameter is ignored, and a null action fails only here, when the command runs.
            this.action();
        }
    }
}
