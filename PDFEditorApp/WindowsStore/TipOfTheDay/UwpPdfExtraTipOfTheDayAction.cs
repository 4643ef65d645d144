/*
 * A post-load action that may show a tip-of-the-day dialog to users who are not premium. It
 * returns false for premium users. Otherwise it claims the next tip id from the settings, using
 * the current UTC time and the configured delay, and looks the tip up. Then it shows the dialog
 * and returns true. Every path finishes synchronously, through Task.FromResult.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MSAppNS;
using MSAppNS.Controls.Dialogs.TipOfTheDay;
using MSAppNS.PostLoadActions;
using PDFEditorApp.Dialogs;
using PDFEditorApp.Dialogs.Parameters;
using PDFEditorApp.Properties;

namespace PDFEditorApp.WindowsStore.TipOfTheDay;

public class UwpPdfExtraTipOfTheDayAction : IAction
{
	private readonly IPdfEditorDialogService dialogService;
	private readonly bool isPremium;

	public UwpPdfExtraTipOfTheDayAction(IPdfEditorDialogService dialogService, bool isPremium)
	{
		this.dialogService = dialogService;
		this.isPremium = isPremium;
	}

	public Task<bool> ExcecuteAsync(CancellationToken token)
	{
		if (isPremium)
		{
			// False tells the caller that nothing was shown.
			return Task.FromResult(false);
		}

		var dialogSettings = new TipOfTheDayDialogSettings();
		bool success = dialogSettings.TryClaimNextTip(
			DateTime.UtcNow,
			AppConfiguration.TipOfTheDayDialogDelayInMinutes,
			out int tipOfTheDayId);

		// Because of short-circuit evaluation, the tip is looked up only after a claim succeeds;
		// either failure returns false.
		if (!success || !MSApplication.Current.TipsOfTheDay.TryGetTipOfTheDay(tipOfTheDayId, out var tipOfTheDay))
		{
			return Task.FromResult(false);
		}

		var parameters = new UwpTipOfTheDayDialogParameters(tipOfTheDay);

		dialogService.ShowUwpPdfExtraTipOfTheDayDialog(parameters);

		return Task.FromResult(true);
	}
}
