/*
 * Stand-in for the maker's theme support (QuareFen.Wpf.Themes, QuareFen.Wpf.Controls.Themes): which
 * theme the app shows, chosen by the user where the app supports several and kept in a storage.
 */
using QuareFen.Wpf.Themes;

namespace QuareFen.Wpf.Themes
{
    public enum ApplicationTheme
    {
        Light,
    }

    public interface IApplicationThemesManager
    {
        ApplicationTheme CurrentTheme { get; set; }
    }
}

namespace QuareFen.Wpf.Controls.Themes
{
    public interface IThemesSupport
    {
        bool MultipleThemesSupportEnabled { get; }

        bool MultipleDocumentThemesSupportEnabled { get; }
    }

    public interface IApplicationThemeStorage
    {
        ApplicationTheme? Theme { get; set; }
    }

    /// <summary>
    /// The theme kept for this run of the app.
    /// </summary>
    public class ApplicationThemeStorage : IApplicationThemeStorage
    {
        public ApplicationTheme? Theme { get; set; }
    }

    /// <summary>
    /// The chosen theme where the app supports several; the light one otherwise.
    /// </summary>
    public class ThemesSettings(IApplicationThemeStorage themeStorage, IThemesSupport themesSupport) : IApplicationThemesManager
    {
        public ApplicationTheme CurrentTheme
        {
            get => themesSupport.MultipleThemesSupportEnabled ? themeStorage.Theme ?? ApplicationTheme.Light : ApplicationTheme.Light;
            set => themeStorage.Theme = value;
        }
    }
}
