/*
 * Adapts a delegate pair to ICommand, so views can bind buttons to view-model actions.
 */
using System;
using System.Windows.Input;

namespace resourcesGui
{
    /// <summary>
    /// Command bound by the views: runs an action, optionally guarded by a can-execute test.
    /// </summary>
    public class MVVMCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Func<object, bool> canExecute;

        public event EventHandler CanExecuteChanged;

        public MVVMCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            // Without a test, the command is always enabled.
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }

        /// <summary>
        /// Views only re-query CanExecute when the owner calls this after its state changes.
        /// </summary>
        public void OnCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
