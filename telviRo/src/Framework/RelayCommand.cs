using System;
using System.Windows.Input;

namespace telviRo.Framework
{
    /// <summary>
    /// Command that runs a delegate. The parameter reaches the delegates cast to T (null stays
    /// null). CanExecuteChanged follows the WPF command manager, so the view asks again whenever
    /// input may have changed the answer.
    /// </summary>
    /// <typeparam name="T">Type of the command parameter.</typeparam>
    public class RelayCommand<T> : ICommand
    {
        #region Data members
        private readonly Action<T> execute;
        private readonly Predicate<T> canExecute;
        #endregion

        #region Constructors
        /// <summary>
        /// A command that can always execute.
        /// </summary>
        public RelayCommand(Action<T> execute)
            : this(execute, null)
        {
        }

        /// <summary>
        /// A command that can execute when canExecute returns true.
        /// </summary>
        public RelayCommand(Action<T> execute, Predicate<T> canExecute)
        {
            if (execute == null) throw new ArgumentNullException("execute");
            this.execute = execute;
            this.canExecute = canExecute;
        }
        #endregion

        #region ICommand Members
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return this.canExecute == null || this.canExecute(Cast(parameter));
        }

        public void Execute(object parameter)
        {
            this.execute(Cast(parameter));
        }
        #endregion

        #region Methods
        /// <summary>
        /// A parameter of another type (e.g. a string passed to a RelayCommand of a view model)
        /// reaches the delegates as default(T).
        /// </summary>
        private static T Cast(object parameter)
        {
            return parameter is T ? (T)parameter : default(T);
        }
        #endregion
    }
}
