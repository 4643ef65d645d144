/*
 * Handles the editor window's commands and view events: entering the preferred edit mode, aligning
 * text, pasting in edit mode, signing with Evrotrust, redaction, opening links, dropping image
 * files and compressing on save-as. Redaction is driven by Model.IsRedactModeActivated.
 * OnMarkForRedaction flips the flag, and Model_PropertyChanged responds by calling StartRedaction
 * or StopRedaction. While redaction is on, Redaction_MouseMove swaps touch handlers and tooltips
 * on every mouse move, and selection events turn selected text into redact annotations.
 * ConfigureRedact is the one callback that styles every redact annotation, whether it comes from a
 * selection, a drawn area or the smart and search side bars. The shouldShowRedactTooltip flag is
 * set on start and cleared after the first redaction.
 */
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using MSAppNS.FileSystemIO;
using MSAppNS.Utils;
using PDF.Controls;
using PDF.Controls.Annotations;
using PDF.Core;
using PDFCommon;
using PDFCommon.Dialogs.Evrotrust;
using PDFCommon.Resources.Annotations;
using PDFCommon.Utils;
using PDFCommon.ViewModels;

namespace PDFEditorApp;

using MSApp = MSAppNS.MSApplication;
using TextAlignment = System.Windows.TextAlignment;

/// <summary>
/// Interaction logic for PDFEditorWindow.xaml
/// </summary>
public partial class PDFEditorWindow : PDFMainWindow
{
	#region Command Handlers

	/// <summary>
	/// The command stays enabled while the view is already in the preferred mode. Otherwise Forms
	/// is checked with CanFormEdit and any other mode with CanEnterEditMode. A null model or
	/// document disables it.
	/// </summary>
	private void CanEnterPreferredEditMode(object sender, CanExecuteRoutedEventArgs e)
	{
		if (Model == null || this.PdfDocument == null)
		{
			e.CanExecute = false;
		}
		else
		{
			DocumentViewInteractionMode mode = SettingsHelper.PreferredEditMode;

			if (Model.InteractionMode == mode)
			{
				e.CanExecute = true;
			}
			else if (mode == DocumentViewInteractionMode.Forms)
			{
				e.CanExecute = this.CanFormEdit();
			}
			else
			{
				e.CanExecute = this.CanEnterEditMode();
			}
		}

		e.Handled = true;
	}

	private void OnAlignLeft(object sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = true;

		Align(PDF.Core.TextAlign.Left);
	}

	private void OnAlignRight(object sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = true;

		Align(PDF.Core.TextAlign.Right);
	}

	private void OnAlignCenter(object sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = true;

		Align(PDF.Core.TextAlign.Center);
	}

	/// <summary>
	/// Only a TextBlockEditor selection is aligned, and any other editor is ignored. Errors from
	/// setting TextAlign go to HandleError instead of leaving the command handler.
	/// </summary>
	private void Align(PDF.Core.TextAlign alignment)
	{
		if (this.selectedPageElementEditor is TextBlockEditor editor)
		{
			try
			{
				editor.TextAlign = alignment;
			}
			catch (Exception ex)
			{
				PDFApplication.HandleError(ex, true);
			}
		}
	}

	/// <summary>
	/// Uses the same type check as Align, so the alignment commands are disabled whenever Align
	/// would do nothing.
	/// </summary>
	private void CanExecuteTextPropertiesCommand(object sender, CanExecuteRoutedEventArgs e)
	{
		e.CanExecute = this.selectedPageElementEditor is TextBlockEditor;
		e.Handled = true;
	}

	/// <summary>
	/// In edit mode, pasted text becomes a new text block at the paste point, styled by
	/// CreateNewTextBlockStyle, and the block takes focus so typing can continue.
	/// </summary>
	protected override void OnDocumentViewPasteText(Point pt)
	{
		if (DocumentView.InteractionMode.IsEdit())
		{
			// Start a new TextBlock
			RichTextStyle style = this.CreateNewTextBlockStyle();
			var textBlockEditor = (TextBlockEditor)this.DocumentView.InsertTextBlock(pt, style);
			textBlockEditor.Paste();
			textBlockEditor.Focus();
		}
		else
		{
			base.OnDocumentViewPasteText(pt);
		}
	}

	protected override void OnDocumentViewPasteImage(Point pt, Rect rect)
	{
		if (DocumentView.InteractionMode.IsEdit())
		{
			this.Focus();

			// GetImageAndScale may return no image, and then nothing is inserted. The insert runs
			// as a named running task.
			var (image, scale) = this.GetImageAndScale(rect);

			if (image != null)
				this.SetPdfRunningTask(this.DocumentView.InsertImageAsync(pt, image, scale), "PDF.InsertImage");
		}
		else
		{
			base.OnDocumentViewPasteImage(pt, rect);
		}
	}

	protected override void OnDocumentViewPasteAnnotation(Point pt)
	{
		if (DocumentView.InteractionMode.IsEdit())
		{
			// In edit mode, a pasted annotation is placed as a layout block at the point instead
			// of going through the base handler.
			this.DocumentView.PasteLayoutBlock(pt);
			this.Focus();
		}
		else
		{
			base.OnDocumentViewPasteAnnotation(pt);
		}
	}

	#endregion

	/// <summary>
	/// If the remote store already holds any identity, signing starts at once. Otherwise the setup
	/// dialog is shown, and signing follows only when its result is a RemoteIdentityResult with a
	/// non-null RemoteIdentity. Any other result ends the command with no signing.
	/// </summary>
	private void OnSignWithEvrotrust(object sender, ExecutedRoutedEventArgs e)
	{
		var store = RemoteIdentityStore.Create(PDFApplication.Environment);
		var identities = store.GetIdentities();

		if (identities.Any())
		{
			this.SignDocument(true);
		}
		else
		{
			new PdfDialogService().ShowEvrotrustSetupDialog(result =>
			{
				if (result is RemoteIdentityResult
					{
						RemoteIdentity: not null
					})
				{
					this.SignDocument(true);
				}
			});
		}
	}

	/// <summary>
	/// With redaction on, a new highlight selection becomes a redact annotation before the base
	/// handler runs.
	/// </summary>
	protected override void DocumentView_HighlightSelectionChanged(object sender, EventArgs e)
	{
		if (DocumentView.HasSelection && Model.IsRedactModeActivated)
			Redact();

		base.DocumentView_HighlightSelectionChanged(sender, e);
	}

	protected override void PDFDocumentView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
	{
		// The base handler runs first so that any selection it makes on double-click can be
		// redacted right after.
		base.PDFDocumentView_MouseDoubleClick(sender, e);

		if (DocumentView.HasSelection && Model.IsRedactModeActivated)
			Redact();
	}

	protected override void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		base.Model_PropertyChanged(sender, e);

		if (Model != null && e.PropertyName == nameof(Model.IsRedactModeActivated))
		{
			if (Model.IsRedactModeActivated)
				StartRedaction();
			else
				StopRedaction();
		}
	}

	#region Redact

	/// <summary>
	/// The selection operation turns the current selection into a RedactAnnotation styled by
	/// ConfigureRedact. The ContinueWith runs whether the task succeeds or fails, so the hint
	/// tooltip stops showing after the first attempt.
	/// </summary>
	private void Redact()
	{
		SetPdfRunningTask(DocumentView
							.StartSelectionOperation<RedactAnnotation>(Colors.Red, Model.CurrentAuthor, ConfigureRedact)
							.ContinueWith(t => { shouldShowRedactTooltip = false; }), "PDFEditorWindow.RedactAnnotation");
	}

	/// <summary>
	/// Clears any old selection and turns off URI detection and highlight mode, so that selecting
	/// text in Selection mode only feeds redaction.
	/// </summary>
	private void StartRedaction()
	{
		DocumentView.ClearSelection();
		DocumentView.IdentifyURIs = false;
		shouldShowRedactTooltip = true;
		DocumentView.MouseMove += this.Redaction_MouseMove;
		Model.IsHighlightModeActivated = false;
		Model.InteractionMode = DocumentViewInteractionMode.Selection;
	}

	/// <summary>
	/// Undoes StartRedaction: removes the mouse handler, clears the tooltip, closes the active
	/// editor, restores URI detection and returns to mPreferredViewMode.
	/// </summary>
	private void StopRedaction()
	{
		if (Model != null)
		{
			DocumentView.MouseMove -= this.Redaction_MouseMove;

			TooltipInfo.TooltipText = null;
			DocumentView.CloseActiveEditor();
			DocumentView.IdentifyURIs = true;
			SetInteractionMode(this.mPreferredViewMode, true);
		}
	}

	private void OnMarkForRedaction(object sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = true;
		Model.IsRedactModeActivated = !Model.IsRedactModeActivated;
	}

	/// <summary>
	/// Finds the page under the mouse and checks each redact markup view on it in that view's own
	/// coordinates. Edges do not count: for a 100x20 view, (50,10) is a hit and (0,5) is not. Any
	/// exception during the lookup gives false.
	/// </summary>
	private bool IsRedactAnnotationHit()
	{
		var isHit = false;

		try
		{
			var pos = Mouse.GetPosition(DocumentView);
			DocumentView.GetPageByPoint(pos, out var pageIndex);
			var pageEditorView = DocumentView.GetPageEditorView(pageIndex);
			var markupViews = pageEditorView.ChildrenOfType<MarkupAnnotationView>();
			foreach (var markupView in markupViews)
			{
				if (markupView.AnnotationType == typeof(RedactAnnotation))
				{
					var mousePos = Mouse.GetPosition(markupView);
					if (mousePos.X > 0 && mousePos.X < markupView.ActualWidth && mousePos.Y > 0 &&
						mousePos.Y < markupView.ActualHeight)
					{
						isHit = true;
						break;
					}
				}
			}
		}
		catch
		{
		}

		return isHit;
	}

	/// <summary>
	/// Picks one of three states on each move. Over an existing redact annotation with the button
	/// up, no handler and no tooltip. Over text with the button up, no handler, so a normal text
	/// selection can be made. Anywhere else, an area-drawing InsertRedactAnnotationHandler.
	/// </summary>
	private void Redaction_MouseMove(object sender, MouseEventArgs e)
	{
		if (IsRedactAnnotationHit() && Mouse.LeftButton != MouseButtonState.Pressed)
		{
			SetTouchHandler(null);
			TooltipInfo.TooltipText = null;
		}
		else if ((DocumentView.TextHitTest(e) != TextHitTestResult.None) && Mouse.LeftButton != MouseButtonState.Pressed)
		{
			// The tooltip text is set only when moving from area mode into text mode, while its
			// position follows the mouse on every move.
			if (TouchHandler != null)
			{
				SetTouchHandler(null);
				TooltipInfo.TooltipText = shouldShowRedactTooltip
					? Pdf.Localization.Resources.PdfStrings.SelectAreaForRedactionTooltip
					: null;
			}

			TooltipInfo.UpdatePosition(e);
		}
		else 
			if (TouchHandler == null ||
			   (!shouldShowRedactTooltip && !string.IsNullOrWhiteSpace(((InsertRedactAnnotationHandler)TouchHandler).TooltipText)))
		{
			// A handler is created when none exists. It is also recreated when the current one
			// still carries tooltip text after the flag was cleared, which drops the stale hint.
			// The cast assumes any handler present here is an InsertRedactAnnotationHandler.
			var handler = new InsertRedactAnnotationHandler(DocumentView, ConfigureRedact, shouldShowRedactTooltip);
			SetTouchHandler(handler);

			TooltipInfo.TooltipText = null;
		}
	}

	/// <summary>
	/// Applies the stored redaction defaults. Outline color (default red) and highlight fill are
	/// set only when not transparent. Opacity defaults to 255 and the applied fill to black. The
	/// border is 1 and repeat is off. The font defaults to size 0, yellow and Arial.
	/// </summary>
	private void ConfigureRedact(Document document, RedactAnnotation annotation)
	{
		var color = AnnotationEditorViewModel.GetDefaultProperty<Color>(AnnotationEditorType.RedactAnnotation, "Color", Colors.Red);
		if (color != Colors.Transparent)
		{
			annotation.SetColor(color.R, color.G, color.B);
		}

		annotation.StrokeOpacity = AnnotationEditorViewModel.GetDefaultProperty<byte>(AnnotationEditorType.RedactAnnotation, "Opacity", 255);

		var interiorColor = AnnotationEditorViewModel.GetDefaultProperty<Color>(AnnotationEditorType.RedactAnnotation, "AppliedFillColor", Colors.Black);
		annotation.InteriorColor = new Rgb(interiorColor.R, interiorColor.G, interiorColor.B);

		var fillColor = AnnotationEditorViewModel.GetDefaultProperty<Color>(AnnotationEditorType.RedactAnnotation, "FillColor", Colors.Transparent);
		if (fillColor != Colors.Transparent)
		{
			annotation.HighlightColor = new Rgb(fillColor.R, fillColor.G, fillColor.B);
		}

		annotation.BorderWidth = 1;
		annotation.OverlayText = AnnotationEditorViewModel.GetDefaultProperty<string>(AnnotationEditorType.RedactAnnotation, "OverlayText", string.Empty);
		annotation.Repeat = false;
		// With no stored alignment, a right-to-left window gets Right and a left-to-right window
		// gets Left.
		var textAlign = AnnotationEditorViewModel.GetDefaultProperty<TextAlignment>(AnnotationEditorType.RedactAnnotation, "TextAlignment", FlowDirection == FlowDirection.LeftToRight ? TextAlignment.Left : TextAlignment.Right);
		annotation.Justification = RedactAnnotationEditorViewModel.GetJustification(textAlign);
		var style = new RichTextStyle();
		style.FontSize = AnnotationEditorViewModel.GetDefaultProperty<double>(AnnotationEditorType.RedactAnnotation, nameof(style.FontSize), 0);
		var fontColor = AnnotationEditorViewModel.GetDefaultProperty<Color>(AnnotationEditorType.RedactAnnotation, "FontColor", Colors.Yellow);
		style.Color = new Rgb(fontColor.R, fontColor.G, fontColor.B);
		style.FontFamily = AnnotationEditorViewModel.GetDefaultProperty<string>(AnnotationEditorType.RedactAnnotation, nameof(style.FontFamily), "Arial");
		annotation.SetDefaultStyle(style);
	}

	private void CanMarkForRedaction(object sender, CanExecuteRoutedEventArgs e)
	{
		e.CanExecute = Model.PdfDocument != null && this.CanInsertAnnotation(PDFCommon.InsertAnnotationMode.Normal);
	}

	/// <summary>
	/// Sets ShouldApplyRedact and then runs a local save. If the document has redact annotations,
	/// "report.pdf" is offered as "report_redacted". Otherwise no name is passed. Failures are only
	/// logged.
	/// </summary>
	private async void OnApplyRedaction(object sender, ExecutedRoutedEventArgs e)
	{
		Model.ShouldApplyRedact = true;

		var fileSaver = new MSAppNS.Utils.FileSaver(
			PDFApplication.MainWindow,
			this.fileTransfer,
			this.msConnectService,
			this.recentFoldersStorage,
			this.fileSystem);

		try
		{
			var saveAsFilename = Model.HasRedactAnnotations
				? Path.GetFileNameWithoutExtension(Model.CurrentFile.FileName) + "_redacted"
				: null;

			await fileSaver.GetLocalSaveTask(saveAsFilename);
		}
		catch (Exception ex)
		{
			this.logger.LogError("Failed to apply redaction: ", ex);
		}
	}

	private void CanApplyRedaction(object sender, CanExecuteRoutedEventArgs e)
	{
		// Applying needs at least one redact annotation and no running view operation.
		e.CanExecute = Model.PdfDocument != null && !DocumentView.HasOperationInProgress
										   && Model.HasRedactAnnotations;
	}

	private void OnSmartRedact(object sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = true;

		// The side bar is loaded from application resources and given its view model only once.
		// Later calls just show it again. The null-forgiving operator assumes the resource exists
		// and is a SideBarBase.
		if (this.SmartRedactSideBar is null)
		{
			this.SmartRedactSideBar = MSApp.Current.Resources["SmartRedactSideBar"] as MSAppNS.SideBarBase;
			this.ShowSideBar(this.SmartRedactSideBar);
			this.SmartRedactSideBar!.DataContext = this.CreateSmartRedactViewModel();
		}

		this.ShowSideBarInCorrespondingPanel(this.SmartRedactSideBar);
	}

	private void CanSmartRedact(object sender, CanExecuteRoutedEventArgs e)
	{
		e.CanExecute = Model.PdfDocument != null && !DocumentView.HasOperationInProgress;
	}

	private void OnSearchRedact(object sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = true;

		if (this.SearchRedactSideBar is null)
		{
			this.SearchRedactSideBar = MSApp.Current.Resources["SearchRedactSideBar"] as MSAppNS.SideBarBase;
			this.ShowSideBar(this.SearchRedactSideBar);
			this.SearchRedactSideBar!.DataContext = this.CreateSearchRedactViewModel();
		}

		this.ShowSideBarInCorrespondingPanel(this.SearchRedactSideBar);
	}

	/// <summary>
	/// The document getter is read at the time of each call, so the side bar works on whichever
	/// document is active. ConfigureRedact makes its annotations look like manual ones.
	/// </summary>
	private SmartRedactViewModel CreateSmartRedactViewModel()
	{
		return new (() => PDFApplication.ActivePdfDocumentViewModel, SelectDocumentText, ConfigureRedact);
	}

	private SearchRedactViewModel CreateSearchRedactViewModel()
	{
		return new (() => PDFApplication.ActivePdfDocumentViewModel, SelectDocumentText, ConfigureRedact);
	}

	private void SelectDocumentText(int pageIndex, int offset, int length)
	{
		this.DocumentView?.SelectText(pageIndex, offset, length);
	}

	private void CanSearchRedact(object sender, CanExecuteRoutedEventArgs e)
	{
		e.CanExecute = Model.PdfDocument != null && !DocumentView.HasOperationInProgress;
	}
    #endregion

    #region Link click
	private string CreateAbsoluteUri(string uri)
	{
		if (Uri.TryCreate(uri, UriKind.Absolute, out var result) && !String.IsNullOrEmpty(result.Scheme))
		{
			return uri;
		}
		else if (uri.Contains('@') && Uri.TryCreate("mailto:" + uri, UriKind.Absolute, out var _))
		{
			return "mailto:" + uri;
		}
		else
		{
			return "http://" + uri;
		}
	}

	private void OnLinkClick(object sender, LinkClickEventArgs e) 
		=> MSAppNS.Utils.UriUtils.OpenSafe(CreateAbsoluteUri(e.Uri));

    #endregion
	
	#region DragDrop for images
	/// <summary>
	/// Outside Edit and Forms modes the drop is left unhandled for other handlers. A drop is
	/// accepted only over a page and with exactly one supported image file.
	/// </summary>
	private void OnDocumentViewDrop(object sender, DragEventArgs e)
	{
		if (DocumentView.InteractionMode != DocumentViewInteractionMode.Edit
		    && DocumentView.InteractionMode != DocumentViewInteractionMode.Forms)
			return;

		e.Handled = true;

		if (e.Data is not DataObject data)
			return;

		if (!DocumentView.GetPageByPoint(e.GetPosition(DocumentView), out int pageIndex))
			return;

		var filePath = GetDropFilePath(data, PDFApplication.SupportedImageFormats);

		if (filePath != null)
		{
			DocumentView.Focus();

			SetPdfRunningTask(InsertImageAsync(e.GetPosition(DocumentView), filePath), "PDFEditorWindow.InsertImageFromFile");
		}
	}

	/// <summary>
	/// Saves the document state id before inserting. On failure it rolls back to that state and
	/// rethrows, so the running-task wrapper still sees the error.
	/// </summary>
	private async Task InsertImageAsync(Point pt, string filePath)
	{
		int id = Model.PdfDocument.CurrentStateId;
		try
		{
			await DocumentView.InsertImageAsync(pt, filePath);
		}
		catch
		{
			Model.PdfDocument.RollBackState(id);
			throw;
		}
	}

	/// <summary>
	/// Repeats the checks from the drop handler so the cursor shows Copy only when a drop would
	/// insert. It also refuses while a view operation is running.
	/// </summary>
	private void OnDocumentViewDragOver(object sender, DragEventArgs e)
	{
		if (DocumentView.InteractionMode != DocumentViewInteractionMode.Edit
		    && DocumentView.InteractionMode != DocumentViewInteractionMode.Forms) 
			return;

		e.Handled = true;

		if (DocumentView.HasOperationInProgress) 
		{
			e.Effects = DragDropEffects.None;
			return;
		}

		if (!DocumentView.GetPageByPoint(e.GetPosition(DocumentView), out int _))
		{
			e.Effects = DragDropEffects.None;
			return;
		}

		if (e.Data is not DataObject data)
		{
			e.Effects = DragDropEffects.None;
			return;
		}

		if (GetDropFilePath(data, PDFApplication.SupportedImageFormats) != null)
		{
			e.Effects = DragDropEffects.Copy;
		}
		else
		{
			e.Effects = DragDropEffects.None;
		}
	}

	/// <summary>
	/// Returns a path only for exactly one dropped file. Its extension, as given by
	/// Path.GetExtension with the leading dot (for example ".png"), must be in the set. Two files,
	/// or one unsupported file, give null.
	/// </summary>
	private static string GetDropFilePath(DataObject data, HashSet<string> extensions)
	{
		if(data.GetFileDropList() is { } files
			&& files.Count == 1
			&& extensions.Contains(Path.GetExtension(files[0])))
		{
			return files[0];
		}
		
		return null;
	}
	#endregion

	/// <summary>
	/// Offers the current name plus a localized suffix and the default extension, in the same
	/// folder. The compressed copy is written from a temporary document. That document's cleanup
	/// runs only on failure, and the file dialog is disposed in either case because the error is
	/// caught.
	/// </summary>
	private async void CompressAndSaveAsExecuted(object sender, ExecutedRoutedEventArgs e)
	{
		var filenameSuffix = MSApp.GetString("SaveStrings_AS_CompressedPdfFilenameSuffix");

		var saveAsViewModel = new PDFEnginesFileManagerViewModel(
			new List<IDocument>(),
			Path.GetFileNameWithoutExtension(Model.CurrentFile.FileName) + filenameSuffix + Model.CurrentFile.FileSystem.DefaultExtension,
			Model.CurrentFile.FileName.GetDirectory(),
			Model.CurrentFile.FileSystem,
			StringConstants.FileFilters)
		{
			SaveMode = MSAppNS.SaveMode.LocalSaveAsNewFilename,
			FileTransfer = this.fileTransfer,
			RecentFoldersStorage = this.recentFoldersStorage,
			TransferTaskUpdate = this.msConnectService,
			GenericFileDialog = new QuareFen.Windows.GenericFileDialog()
		};

		var uploadMgr = new CompressPdfUploadManger(
			PDFApplication.MainWindow,
			this.fileTransfer,
			this.recentFoldersStorage,
			this.fileSystem);

		var (tempDocument, documentCleanup) = CreateTemporaryDocument();

		try
		{
			var pdfSaveTask = uploadMgr.GetSaveToLocalTask(
				saveAsViewModel, 
				tempDocument, 
				Model.CurrentFile);

			await SaveAndReloadIfNeededAsync(pdfSaveTask);
		}
		catch (Exception ex)
		{
			documentCleanup.Invoke();

			PDFApplication.HandleError(ex);
		}

		saveAsViewModel.GenericFileDialog?.Dispose();
	}

	private void CompressAndSaveAsCanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		e.CanExecute = this.CanSaveAsExecute();
	}

	private void CopyAnnotationContentsExecuted(object sender, ExecutedRoutedEventArgs e)
	{
		// CanCopyAnnotationContents lets this run only while an annotation view is active.
		ClipboardSafe.SetText(this.CommentsView.ActiveAnnotationView.AnnotationContents);
	}

	private void CanCopyAnnotationContents(object sender, CanExecuteRoutedEventArgs e)
	{
		e.CanExecute = this.CommentsView.ActiveAnnotationView != null;
	}
}
