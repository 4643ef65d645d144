/*
 * Supplies the named color values the editor applies for a theme, as arrays of name and number
 * pairs. Each array is built once, on the first request for its theme, through a Lazy, and every
 * later call returns that same array instance. GetThemeColors is the only way in: Light selects
 * one table, and any other theme value selects the other. As written, the two tables list the same
 * names with the same numbers in the same order.
 */
using System;
using System.Collections.Generic;
using QuareFen.Wpf.Themes;

namespace PDFEditorApp.Themes;

public static class PdfEditorThemeColors
{
	/// <summary>
	/// Creating the Lazy with isThreadSafe false selects LazyThreadSafetyMode.None, so the factory
	/// is not synchronized. A first read of Value from two threads at once is outside what Lazy
	/// guarantees, while reads after the array exists simply return it.
	/// </summary>
	private static readonly Lazy<KeyValuePair<string, uint>[]> lightThemeColors = new(
		() =>
		{
			// Several names share a number, so changing one entry leaves the others as they are.
			// For example, MainHover, HoverBackground, CheckedBackground, FocusBackground,
			// ButtonHoverBackground, ButtonCheckedBackground, ItemHoverBackground and
			// ItemHoverBorder all carry 4293845986u. Each name appears once in the table.
			return new[]
			{
				new KeyValuePair<string, uint>("MainApp",                           4290123281u),
				new KeyValuePair<string, uint>("MainDialogs",                       4290123281u),
				new KeyValuePair<string, uint>("MenuBarScrollViewerButton",         4289809214u),
				new KeyValuePair<string, uint>("MenuBarScrollViewerButtonHover",    4291859853u),
				new KeyValuePair<string, uint>("SidebarLCCHover",                   4285205505u),
				new KeyValuePair<string, uint>("RibbonTabDropDownPressed",          4287243810u),
				new KeyValuePair<string, uint>("MainHover",                         4293845986u),
				new KeyValuePair<string, uint>("MainPressed",                       4293251792u),
				new KeyValuePair<string, uint>("MainBorderHover",                   4292655543u),
				new KeyValuePair<string, uint>("MainBorderPressed",                 4292128170u),
				new KeyValuePair<string, uint>("MainContainerBackground",           4293848814u),

				new KeyValuePair<string, uint>("HoverBackground",                   4293845986u),
				new KeyValuePair<string, uint>("HoverBorder",                       4292655543u),

				new KeyValuePair<string, uint>("CheckedBackground",                 4293845986u),
				new KeyValuePair<string, uint>("CheckedBorder",                     4292655543u),

				new KeyValuePair<string, uint>("PressedBackground",                 4293251792u),
				new KeyValuePair<string, uint>("PressedBorder",                     4292128170u),

				new KeyValuePair<string, uint>("FocusBorder",                       4292128170u),
				new KeyValuePair<string, uint>("FocusBackground",                   4293845986u),

				new KeyValuePair<string, uint>("ButtonHoverBackground",             4293845986u),
				new KeyValuePair<string, uint>("ButtonHoverBorder",                 4292655543u),

				new KeyValuePair<string, uint>("ButtonCheckedBackground",           4293845986u),
				new KeyValuePair<string, uint>("ButtonCheckedBorder",               4292655543u),

				new KeyValuePair<string, uint>("ButtonPressedBackground",           4293251792u),
				new KeyValuePair<string, uint>("ButtonPressedBorder",               4292128170u),

				new KeyValuePair<string, uint>("ButtonFocusBorder",                 4292128170u),

				new KeyValuePair<string, uint>("ItemHoverBackground",               4293845986u),
				new KeyValuePair<string, uint>("ItemHoverBorder",                   4293845986u),
				new KeyValuePair<string, uint>("ItemAltHoverBorder",                4292655543u),

				new KeyValuePair<string, uint>("ItemSelectedBackground",            4293251792u),
				new KeyValuePair<string, uint>("ItemSelectedBorder",                4292128170u),

				new KeyValuePair<string, uint>("MainBlue",                          4278218165u),

				new KeyValuePair<string, uint>("Gray1",                             4285953654u),

				new KeyValuePair<string, uint>("FileMenuNavigationBackground",      4280624421u),
				new KeyValuePair<string, uint>("MainWindowBackground",              4280624421u),
				new KeyValuePair<string, uint>("SideBarSelectedBorder",             4280624421u),

				new KeyValuePair<string, uint>("AccentMain",                        4281571839u),
				new KeyValuePair<string, uint>("CommonMouseOver",                   4291151301u),
				new KeyValuePair<string, uint>("Marker",                            4280163870u),

				new KeyValuePair<string, uint>("SaveMoreLabelBackground",           4290123281u),
				new KeyValuePair<string, uint>("SaveMoreLabelForeground",           4294967295u),
				new KeyValuePair<string, uint>("InfoPopupBackground",               4290123281u)
			};
		},
		false);

	/// <summary>
	/// Built the same way as the light table, and currently holding the same entries. A change
	/// meant for both themes must be made in both arrays, and a change made only here affects only
	/// non-Light themes.
	/// </summary>
	private static readonly Lazy<KeyValuePair<string, uint>[]> darkThemeColors = new(
		() =>
		{
			// Entry order mirrors the light table line for line, which keeps a side-by-side
			// comparison of the two direct.
			return new[]
			{
				new KeyValuePair<string, uint>("MainApp",                           4290123281u),
				new KeyValuePair<string, uint>("MainDialogs",                       4290123281u),
				new KeyValuePair<string, uint>("MenuBarScrollViewerButton",         4289809214u),
				new KeyValuePair<string, uint>("MenuBarScrollViewerButtonHover",    4291859853u),
				new KeyValuePair<string, uint>("SidebarLCCHover",                   4285205505u),
				new KeyValuePair<string, uint>("RibbonTabDropDownPressed",          4287243810u),
				new KeyValuePair<string, uint>("MainHover",                         4293845986u),
				new KeyValuePair<string, uint>("MainPressed",                       4293251792u),
				new KeyValuePair<string, uint>("MainBorderHover",                   4292655543u),
				new KeyValuePair<string, uint>("MainBorderPressed",                 4292128170u),
				new KeyValuePair<string, uint>("MainContainerBackground",           4293848814u),

				new KeyValuePair<string, uint>("HoverBackground",                   4293845986u),
				new KeyValuePair<string, uint>("HoverBorder",                       4292655543u),

				new KeyValuePair<string, uint>("CheckedBackground",                 4293845986u),
				new KeyValuePair<string, uint>("CheckedBorder",                     4292655543u),

				new KeyValuePair<string, uint>("PressedBackground",                 4293251792u),
				new KeyValuePair<string, uint>("PressedBorder",                     4292128170u),

				new KeyValuePair<string, uint>("FocusBorder",                       4292128170u),
				new KeyValuePair<string, uint>("FocusBackground",                   4293845986u),

				new KeyValuePair<string, uint>("ButtonHoverBackground",             4293845986u),
				new KeyValuePair<string, uint>("ButtonHoverBorder",                 4292655543u),

				new KeyValuePair<string, uint>("ButtonCheckedBackground",           4293845986u),
				new KeyValuePair<string, uint>("ButtonCheckedBorder",               4292655543u),

				new KeyValuePair<string, uint>("ButtonPressedBackground",           4293251792u),
				new KeyValuePair<string, uint>("ButtonPressedBorder",               4292128170u),

				new KeyValuePair<string, uint>("ButtonFocusBorder",                 4292128170u),

				new KeyValuePair<string, uint>("ItemHoverBackground",               4293845986u),
				new KeyValuePair<string, uint>("ItemHoverBorder",                   4293845986u),
				new KeyValuePair<string, uint>("ItemAltHoverBorder",                4292655543u),

				new KeyValuePair<string, uint>("ItemSelectedBackground",            4293251792u),
				new KeyValuePair<string, uint>("ItemSelectedBorder",                4292128170u),

				new KeyValuePair<string, uint>("MainBlue",                          4278218165u),

				new KeyValuePair<string, uint>("Gray1",                             4285953654u),

				new KeyValuePair<string, uint>("FileMenuNavigationBackground",      4280624421u),
				new KeyValuePair<string, uint>("MainWindowBackground",              4280624421u),
				new KeyValuePair<string, uint>("SideBarSelectedBorder",             4280624421u),

				new KeyValuePair<string, uint>("AccentMain",                        4281571839u),
				new KeyValuePair<string, uint>("CommonMouseOver",                   4291151301u),
				new KeyValuePair<string, uint>("Marker",                            4280163870u),

				new KeyValuePair<string, uint>("SaveMoreLabelBackground",           4290123281u),
				new KeyValuePair<string, uint>("SaveMoreLabelForeground",           4294967295u),
				new KeyValuePair<string, uint>("InfoPopupBackground",               4290123281u)
			};
		},
		false);

	/// <summary>
	/// Returns the cached array itself, not a copy, so a caller that overwrites an element changes
	/// what every later call sees for that theme.
	/// </summary>
	public static KeyValuePair<string, uint>[] GetThemeColors(ApplicationTheme theme)
	{
		// Only Light is tested, so Dark or any other enum value, including one with no named
		// member, gets the dark table.
		return theme == ApplicationTheme.Light ? lightThemeColors.Value : darkThemeColors.Value;
	}
}
