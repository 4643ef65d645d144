/*
 * The main window's construction and lifetime: the services its commands use, the view model
 * from the container's factory, the home file menu shown until a document opens and from the file
 * tab, the edit mode and new text's font the user prefers, the document view and side bars placed
 * in the window, and the close time written for the suite's other apps.
 */
using System.ComponentModel;
using System.Windows;
using CommonServiceLocator;
using MSAppNS.Cloud;
using MSAppNS.FileSystemIO;
using MSAppNS.RecentFiles.RecentFileStorages.LocalStorage;
using OfficeSuite.MSConnect.FileTransfer;
using OfficeSuite.Settings;
using PDF.Controls;
using PDFCommon.Settings;
using PDFCommon.Utils;
using PDFEditorApp.Utils;
using PDFEditorApp.ViewModels;
using Prism.Events;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;

namespace PDFEditorApp;

public partial class PDFEditorWindow
{
	private const string HomeFileMenu = "Home";

	private readonly IHttpFileTransfer fileTransfer;
	private readonly IMSConnectService msConnectService;
	private readonly IRecentFoldersStorage recentFoldersStorage;
	private readonly IFileSystem fileSystem;
	private readonly ILogger logger;
	private readonly IEventAggregator messenger;
	private readonly ISharedSettingsRepository sharedSettingsRepository;

	private MSAppNS.SideBarBase SmartRedactSideBar;
	private MSAppNS.SideBarBase SearchRedactSideBar;
	private bool shouldShowRedactTooltip;

	public PDFEditorWindow(PdfExtraWindowViewModel viewModel)
	{
		var locator = ServiceLocator.Current;
		fileTransfer = locator.GetInstance<IHttpFileTransfer>();
		msConnectService = locator.GetInstance<IMSConnectService>();
		recentFoldersStorage = locator.GetInstance<IRecentFoldersStorage>();
		fileSystem = locator.GetInstance<IFileSystem>();
		logger = locator.GetInstance<ILogger>();
		messenger = locator.GetInstance<IEventAggregator>();
		sharedSettingsRepository = locator.GetInstance<ISharedSettingsRepository>();

		DataContext = viewModel;
		InitializeComponent();

		FileMenuView.FileMenuCloseRequested += (_, _) => HideFileMenu();
		viewModel.PropertyChanged += OnViewModelPropertyChanged;
		Loaded += OnLoaded;
		Closed += (_, _) => sharedSettingsRepository.Write((IPdfExtraCommonSettings settings) => settings.LastClosed = DateTime.UtcNow);
	}

	protected override DocumentViewInteractionMode PreferredEditMode => SettingsHelper.PreferredEditMode;

	/// <summary>
	/// New text starts in the font set on the settings page.
	/// </summary>
	protected override PDF.Core.RichTextStyle CreateNewTextBlockStyle()
	{
		var style = base.CreateNewTextBlockStyle();
		style.FontFamily = SettingsHelper.NewTextFontFamily;
		style.FontSize = SettingsHelper.NewTextFontSize;
		return style;
	}

	/// <summary>
	/// Opens the file, then runs the action the user picked it for.
	/// </summary>
	public async Task OpenOrRecoverLocalFile(string fileName, ExtraAction extraAction)
	{
		HideFileMenu();
		await OpenOrRecoverLocalFile(fileName, true);
		new ActionExecutor(messenger).Execute(extraAction);
	}

	/// <summary>
	/// Every open, from the file menu, the tools list or the command line, counts towards the
	/// rate-us prompt.
	/// </summary>
	public override async Task OpenOrRecoverLocalFile(string fileName, bool addToRecentFiles)
	{
		await base.OpenOrRecoverLocalFile(fileName, addToRecentFiles);
		ServiceLocator.Current.GetInstance<RateUsProcessor>().ProcessOpenDocument();
	}

	/// <summary>
	/// Opens the cloud file, then runs the action the user picked it for.
	/// </summary>
	public async Task OpenOrRecoverCloudFile(DriveFile driveFile, ExtraAction extraAction)
	{
		HideFileMenu();
		await OpenOrRecoverCloudFile(driveFile, null);
		new ActionExecutor(messenger).Execute(extraAction);
	}

	/// <summary>
	/// Opens the shared file, then runs the action the user picked it for.
	/// </summary>
	public async Task OpenOrRecoverSharedLink(SharedFile sharedFile, ExtraAction extraAction)
	{
		HideFileMenu();
		await OpenOrRecoverSharedLink(sharedFile);
		new ActionExecutor(messenger).Execute(extraAction);
	}

	private void OnLoaded(object sender, RoutedEventArgs e)
	{
		if (DocumentView != null)
		{
			DocumentArea.Content = DocumentView;
			DocumentView.LinkClick += OnLinkClick;
		}

		SideBarArea.Content = SideBarPanel;

		if (((PdfExtraWindowViewModel)DataContext).Document == null)
		{
			ShowFileMenu();
		}
		else
		{
			HideFileMenu();
		}
	}

	private void OnFileMenuTabClick(object sender, RoutedEventArgs e) => ShowFileMenu();

	private void ShowFileMenu()
	{
		FileMenuView.Visibility = Visibility.Visible;
		FileMenuView.SelectFileMenu(HomeFileMenu);
	}

	private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		if (e.PropertyName == nameof(PdfExtraWindowViewModel.Document) && ((PdfExtraWindowViewModel)sender).Document != null)
			HideFileMenu();
	}

	private void HideFileMenu()
	{
		if (FileMenuView.Visibility != Visibility.Visible)
			return;

		FileMenuView.Visibility = Visibility.Collapsed;
		FileMenuView.FileMenuDeactivated();
	}
}
