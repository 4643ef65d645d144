/*
 * Starts the WPF app on an STA thread: it sets one AppContext switch to true, then hands control
 * to a Bootstrapper. It also defines a themes-support type that reports both multiple-theme
 * options as disabled.
 */
using System;
using System.Windows;
using PDFEditorApp.Configuration;
using QuareFen.Wpf.Controls.Themes;

namespace PDFEditorApp
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            AppContext.SetSwitch("Switch.System.Windows.Controls.ItemsControlDoesNotSupportAutomation", true);

            var bootstrapper = new Bootstrapper();
            bootstrapper.Run();
        }
    }

    public class SingleThemeSupport : IThemesSupport
    {
        public bool MultipleThemesSupportEnabled
        {
            get { return false; }
        }
        public bool MultipleDocumentThemesSupportEnabled
        {
            get { return false; }
        }
    }
}
