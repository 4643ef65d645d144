/*
 * Stand-in for the maker's window management (MSAppNS.Windows): the app's windows announce when
 * they are shown, under a key (the main window's is MainWindow), and a window can be brought to
 * the front or flashed in the task bar.
 */
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Microsoft.Extensions.DependencyInjection;

namespace MSAppNS.Windows
{
    public static class WindowKeys
    {
        public const string MainWindow = nameof(MainWindow);

        public static string For(Window window) => window == Application.Current?.MainWindow ? MainWindow : window.GetType().Name;
    }

    public class ShownWindowEventsArgs(string key, Window window) : EventArgs
    {
        public string Key { get; } = key;

        public Window Window { get; } = window;
    }

    public interface IWindowEvents
    {
        event EventHandler<ShownWindowEventsArgs> Shown;
    }

    /// <summary>
    /// Reports every window of the app once it is loaded.
    /// </summary>
    public class WindowEvents : IWindowEvents
    {
        public WindowEvents()
        {
            EventManager.RegisterClassHandler(typeof(Window), FrameworkElement.LoadedEvent, new RoutedEventHandler((sender, _) =>
            {
                var window = (Window)sender;
                Shown?.Invoke(this, new ShownWindowEventsArgs(WindowKeys.For(window), window));
            }));
        }

        public event EventHandler<ShownWindowEventsArgs> Shown;
    }

    public interface IWindowActivatingService
    {
        void Activate(Window window);
    }

    public interface IWindowFlashingService
    {
        void Flash(Window window);
    }

    public class WindowActivatingService : IWindowActivatingService, IWindowFlashingService
    {
        public void Activate(Window window)
        {
            if (window.WindowState == WindowState.Minimized)
                window.WindowState = WindowState.Normal;

            window.Activate();
        }

        public void Flash(Window window) => FlashWindow(new WindowInteropHelper(window).Handle, true);

        [DllImport("user32.dll")]
        private static extern bool FlashWindow(IntPtr hwnd, bool invert);
    }
}

namespace OfficeSuite.DependencyInjection
{
    using MSAppNS.Windows;

    public static class WindowsManagementRegistrations
    {
        public static IServiceCollection RegisterWindowsManagement(this IServiceCollection services)
        {
            return services.AddSingleton<IWindowEvents, WindowEvents>()
                .AddSingleton<WindowActivatingService>()
                .AddSingleton<IWindowActivatingService, WindowActivatingService>()
                .AddSingleton<IWindowFlashingService, WindowActivatingService>();
        }
    }
}
