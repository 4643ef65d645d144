/*
 * Stand-in for the maker's window management (MSAppNS.Windows): the app's windows announce when
 * they are shown, under a key (the main window's is MainWindow).
 */
using System.Windows;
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
    }

    public interface IWindowFlashingService
    {
    }

    public class WindowActivatingService : IWindowActivatingService, IWindowFlashingService
    {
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
