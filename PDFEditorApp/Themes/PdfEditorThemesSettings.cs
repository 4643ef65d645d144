/*
 * Hands theme storage and support to ThemesSettings unchanged, adding no behavior.
 */
using QuareFen.Wpf.Controls.Themes;

namespace PDFEditorApp.Themes;

internal class PdfEditorThemesSettings : ThemesSettings
{
	public PdfEditorThemesSettings(IApplicationThemeStorage themeStorage, IThemesSupport themesSupport) : base(
		themeStorage, themesSupport)
	{
	}
}
