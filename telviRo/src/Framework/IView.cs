/*
 * Abstracts a window for view models: data context, window state, modal and modeless showing,
 * hiding, closing, dialog result and two flags.
 */
using System;
using System.Windows;
using System.ComponentModel;

namespace telviRo.Framework
{
    public interface IView
    {
        object DataContext { get; set; }

        WindowState WindowState { get; set; }

        void Show();

        bool? ShowDialog();

        void Close();

        void Hide();

        /// <summary>
        /// A CancelEventHandler lets a handler cancel the close.
        /// </summary>
        event CancelEventHandler Closing;

        event EventHandler Closed;

        bool? DialogResult { get; set; }

        void UpdateLayout();

        bool IsWithinSameProcess { get; set; }

        bool IsWindowSizeChanged { get; set; }
    }
}
