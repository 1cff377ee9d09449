/*
 * Sealed, immutable event data that carries the WPF WindowState (normal, minimized or maximized)
 * given at construction.
 */
using System;
using System.Windows;

namespace Gardenor.WpsPlugin.Common
{
    public sealed class WindowSizeChangedEventArgs : EventArgs
    {
        public WindowState WindowState { get; }

        public WindowSizeChangedEventArgs(WindowState windowState)
        {
            this.WindowState = windowState;
        }
    }
}
