/*
 * Builds and maintains the bindable list of PDF tools on the home screen. InitFeatures assembles a
 * default order from fixed items plus items enabled by functionality support, OCR, translation and
 * quick-invoice availability. It copies that order into FeaturesList and then moves the features
 * pinned in settings to the front. Provider, cart and application-mode events rebuild the list or
 * the web card, and Dispose detaches those handlers. Most tool commands close the tools dialog,
 * ask for a PDF and open it with the chosen action; pinning and unpinning reorder FeaturesList and
 * save the pinned ids in display order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using CommonServiceLocator;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.MSConnect;
using QuareFen.Windows;
using MSAppNS;
using MSAppNS.AppMode;
using MSAppNS.Cloud;
using MSAppNS.Commands;
using MSAppNS.Controls.Dialogs.GoPremium.FunctionalitySupport;
using MSAppNS.Controls.FileMenuWindow;
using MSAppNS.FileSystemIO;
using MSAppNS.OfficeSuiteUrl;
using MSAppNS.QuickInvoice;
using MSAppNS.RecentFiles.RecentFileStorages.LocalStorage;
using MSAppNS.TagManager.Providers.Translation;
using MSAppNS.Utils;
using OfficeSuite.MSConnect.FileTransfer;
using PDF.Controls;
using PDFCommon.Utils;
using PDFEditorApp.Dialogs;
using PDFEditorApp.Dialogs.Parameters;
using PDFEditorApp.PubSubEvents;
using PDFEditorApp.Utils;
using Pdf.Localization.Resources;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using MSAppNS.Utils.Threading;

namespace PDFEditorApp.ViewModels
{
    public partial class FeaturesListViewModel : BindableBase, IDisposable
    {
        private readonly IFileMenu fileMenu;
        private readonly IOfficeSuiteUrlBuilder urlBuilder;
        private readonly IRecoveryFilesManager recoveryFilesManager;
        private readonly IEventAggregator messenger;
        /// <summary>
        /// Kept as a field so OnClipboardChanged can re-query the same instance that InitFeatures
        /// wraps in a PremiumFeatureCommand on every rebuild.
        /// </summary>
        private readonly DelegateCommand createFromClipboardCommand;
        private readonly IWebCartManager webCartManager;
        private readonly ITranslationConfigProvider translationConfigProvider;
        private readonly IMobiDriveIntegration telreZoIntegration;
        private readonly IRecentFoldersStorage recentFoldersStorage;
        private readonly Func<IDataShareService> dataShareService;
        private readonly IFunctionalitySupport functionalitySupport;
        private readonly IMSConnectService msConnectService;
        private readonly IHttpFileTransfer fileTransfer;
        private readonly IFileSystem fileSystem;
        private readonly IQuickInvoicePromoProvider quickInvoicePromoProvider;
        private readonly ILogger logger;
        private WebCartViewModel webCart;

        /// <summary>
        /// Display order: pinned items first, in their saved order, followed by the remaining items
        /// in default order.
        /// </summary>
        public ObservableCollection<FeatureItem> FeaturesList { get; } = new ObservableCollection<FeatureItem>();
        public IApplicationMode ApplicationMode { get; }

        /// <summary>
        /// Reference order with no pins applied; UnPinFeature uses it to find where an item returns
        /// to, and OpenTools passes it to the tools dialog.
        /// </summary>
        private IList<FeatureItem> defaultOrderFeaturesList;
        /// <summary>
        /// These group keys are passed as the third FeatureItem argument in InitFeatures.
        /// </summary>
        private const string editGroupKey = "btEdit1";
        private const string createGroupKey = "miStartFileMenuCreate";
        private const string convertGroupKey = "ConvertLabel";
        private const string readGroupKey = "ReadAndReViewLabel";
        /// <summary>
        /// Passed to GetCard together with the home-screen location.
        /// </summary>
        private const string webCartBackground = "f8f8f8";
        /// <summary>
        /// Makes Dispose(bool) run the unsubscription only once.
        /// </summary>
        private bool disposed;

        public FeaturesListViewModel(IFileMenu fileMenu, IOfficeSuiteUrlBuilder urlBuilder, IRecoveryFilesManager recoveryFilesManager, IEventAggregator messenger, IWebCartManager webCartManager, ITranslationConfigProvider translationConfigProvider, IHttpFileTransfer fileTransfer, IMobiDriveIntegration telreZoIntegration, IApplicationMode applicationMode, IMSConnectService msConnectService, IRecentFoldersStorage recentFoldersStorage, Func<IDataShareService> dataShareService, IFunctionalitySupport functionalitySupport, IFileSystem fileSystem, IQuickInvoicePromoProvider quickInvoicePromoProvider, ILogger logger)
        {
            this.fileMenu = fileMenu;
            this.fileSystem = fileSystem;
            // Only quickInvoicePromoProvider and logger are checked here and throw
            // ArgumentNullException when null.
            this.quickInvoicePromoProvider = quickInvoicePromoProvider ?? throw new ArgumentNullException(nameof(quickInvoicePromoProvider));
            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
            this.urlBuilder = urlBuilder;
            this.recoveryFilesManager = recoveryFilesManager;
            this.messenger = messenger;
            this.webCartManager = webCartManager;
            this.translationConfigProvider = translationConfigProvider;
            this.translationConfigProvider.Changed += TranslationConfigProvider_Changed;
            this.telreZoIntegration = telreZoIntegration;
            this.recentFoldersStorage = recentFoldersStorage;
            this.dataShareService = dataShareService;
            this.functionalitySupport = functionalitySupport;
            ApplicationMode = applicationMode;
            this.msConnectService = msConnectService;
            this.fileTransfer = fileTransfer;

            // The card is loaded once before the CartChanged subscription, so WebCart is set even
            // if the cart never changes.
            InitWebCard();
            this.webCartManager.CartChanged += WebCartManager_CartChanged;


            messenger.GetEvent<ClipboardContentChangedEvent>().Subscribe(OnClipboardChanged);
            // Must be created before InitFeatures runs, because the CreateFromClipboard item wraps
            // this exact instance rather than a new command.
            createFromClipboardCommand = new DelegateCommand(CreateFromClipboard, CanCreateFromClipboard);
            MoreCommand = new DelegateCommand(OpenTools);
            // The pin commands are shared with the tools dialog through OpenTools, so pinning
            // there reorders this list too.
            PinFeatureCommand = new DelegateCommand<EventToCommandArgs>(PinFeature);
            UnPinFeatureCommand = new DelegateCommand<EventToCommandArgs>(UnPinFeature);

            // Runs after every command above exists, since the built items capture
            // createFromClipboardCommand and OpenTools later uses the pin commands.
            InitFeatures();

            // Subscribed after the first build; each later event rebuilds the whole list.
            this.quickInvoicePromoProvider.Changed += QuickInvoicePromoProvider_Changed;
            ApplicationMode.ModeChanged += OnApplicationModeChanged;
        }

        private void OnApplicationModeChanged(object sender, ApplicationModeChangedEventArgs e)
        {
            // Rebuilds only when one of these four flags differs between the old and new mode,
            // e.g. IsFree going from true to false; other mode changes keep the current list.
            if (e.OldMode.IsFree != e.NewMode.IsFree || e.OldMode.CanUpgradeSubscription != e.NewMode.CanUpgradeSubscription || e.OldMode.IsPdfConvertSupported != e.NewMode.IsPdfConvertSupported || e.OldMode.IsUltimate != e.NewMode.IsUltimate)
            {
                InitFeatures();
            }
        }

        private void QuickInvoicePromoProvider_Changed(object sender, EventArgs e)
        {
            // The QuickInvoice item exists only while IsAvailable is true, so the list is rebuilt.
            InitFeatures();
        }

        private void TranslationConfigProvider_Changed(object sender, EventArgs e)
        {
            // The TranslatePDF item depends on GetIsTranslationEnabled, so the list is rebuilt.
            InitFeatures();
        }

        private void WebCartManager_CartChanged(object sender, EventArgs e)
        {
            // Replaces the whole card object instead of updating it.
            InitWebCard();
        }

        public ICommand MoreCommand { get; }
        public ICommand PinFeatureCommand { get; }
        public ICommand UnPinFeatureCommand { get; }

        public WebCartViewModel WebCart
        {
            get => webCart;
            // SetProperty raises PropertyChanged only when the new card differs from the current
            // one.
            private set => SetProperty(ref webCart, value);
        }

        /// <summary>
        /// Each call creates new FeatureItem and DelegateCommand instances, so IsPinned from the
        /// previous list is discarded and restored from settings at the end.
        /// </summary>
        private void InitFeatures()
        {
            defaultOrderFeaturesList = new List<FeatureItem>
            {
                new FeatureItem(ExtraAction.EditTextAndImages, new DelegateCommand(EditTextAndImages), editGroupKey),
                new FeatureItem(ExtraAction.HeadersAndFooters, new DelegateCommand(HeadersAndFooters), editGroupKey),
                new FeatureItem(ExtraAction.PageNumbers, new DelegateCommand(PageNumbers), editGroupKey),
                new FeatureItem(ExtraAction.Watermark, new DelegateCommand(AddWatermark), editGroupKey),
                new FeatureItem(ExtraAction.Background, new DelegateCommand(AddBackground), editGroupKey),
                new FeatureItem(ExtraAction.CreateBlankDocument, new PremiumFeatureCommand(new DelegateCommand(CreateBlankDocument), "Create Blank Document"), createGroupKey),
                new FeatureItem(ExtraAction.CreateFromScanner, new PremiumFeatureCommand(new DelegateCommand(CreateFromScanner), "Create From Scanner"), createGroupKey),
                new FeatureItem(ExtraAction.CombineFiles, new DelegateCommand(Combine), createGroupKey),
                new FeatureItem(ExtraAction.ShowOrganizePages, new PremiumFeatureCommand(new DelegateCommand(ShowOrganizePages), "Organize Pages"), editGroupKey),
                new FeatureItem(ExtraAction.Compress, new PremiumFeatureCommand(new DelegateCommand(Compress), "Compress"), editGroupKey),
                new FeatureItem(ExtraAction.FillAndSign, new DelegateCommand(FillAndSign), editGroupKey),
                new FeatureItem(ExtraAction.CreateFromImage, new PremiumFeatureCommand(new DelegateCommand(CreateFromImage), "Create From Image"), createGroupKey),
                new FeatureItem(ExtraAction.CreateFromClipboard, new PremiumFeatureCommand(createFromClipboardCommand, "Create From Clipboard"), createGroupKey),
                new FeatureItem(ExtraAction.ReviewAndAnnotate, new DelegateCommand(ReviewAndAnnotate), readGroupKey),
                new FeatureItem(ExtraAction.ReadMode, new DelegateCommand(StartReadMode), readGroupKey),
                new FeatureItem(ExtraAction.GoToPrint, new DelegateCommand(Print), readGroupKey),
                new FeatureItem(ExtraAction.Protect, new DelegateCommand(Protect), readGroupKey),
                new FeatureItem(ExtraAction.Flatten, new PremiumFeatureCommand(new DelegateCommand(Flatten), "Flatten"), editGroupKey),
            };

            if (functionalitySupport.SupportsForms)
            {
                // Index 1 puts EditForms right after EditTextAndImages, because QuickInvoice is
                // inserted at 0 only later.
                defaultOrderFeaturesList.Insert(1, new FeatureItem(ExtraAction.EditForms, new DelegateCommand(EditForms), editGroupKey));
            }

            if (functionalitySupport.SupportsConvert)
            {
                // Index 2 depends on the forms insert: with forms the order starts
                // EditTextAndImages, EditForms, ConvertToWord; without forms it starts
                // EditTextAndImages, HeadersAndFooters, ConvertToWord.
                defaultOrderFeaturesList.Insert(2, new FeatureItem(ExtraAction.ConvertToWord, new DelegateCommand(ConvertToWord), convertGroupKey));
                defaultOrderFeaturesList.Add(new FeatureItem(ExtraAction.ConvertToExcel, new DelegateCommand(ConvertToExcel), convertGroupKey));
                defaultOrderFeaturesList.Add(new FeatureItem(ExtraAction.ConvertToPowerpoint, new DelegateCommand(ConvertToPowerpoint), convertGroupKey));
                defaultOrderFeaturesList.Add(new FeatureItem(ExtraAction.ConvertToEPub, new DelegateCommand(ConvertToEPub), convertGroupKey));
                defaultOrderFeaturesList.Add(new FeatureItem(ExtraAction.ConvertToImage, new DelegateCommand(ConvertToImage), convertGroupKey));
            }

            if (functionalitySupport.SupportsConvertPaidEngines)
            {
                defaultOrderFeaturesList.Add(new FeatureItem(ExtraAction.ConvertToHtml, new DelegateCommand(ConvertToHtml), convertGroupKey));
                defaultOrderFeaturesList.Add(new FeatureItem(ExtraAction.ConvertToRtf, new DelegateCommand(ConvertToRtf), convertGroupKey));
            }

            if (OCRVisibleHelper.OCRAvailable)
            {
                defaultOrderFeaturesList.Add(new FeatureItem(ExtraAction.RecognizeText, new PremiumFeatureCommand(new DelegateCommand(RecognizeText), "Recognize Text"), convertGroupKey));
            }

            if (functionalitySupport.SupportsTranslate && translationConfigProvider.GetIsTranslationEnabled())
            {
                defaultOrderFeaturesList.Add(new FeatureItem(ExtraAction.TranslatePDF, new PremiumFeatureCommand(new DelegateCommand(TranslatePDF), "Translate"), convertGroupKey));
            }

            if (functionalitySupport.SupportsConvertDocumentsToPdf)
            {
                defaultOrderFeaturesList.Add(new FeatureItem(ExtraAction.ConvertFromOfficeDocuments, new PremiumFeatureCommand(new DelegateCommand(ConvertFromOfficeDocuments), "Convert Documents To Pdf"), createGroupKey));
            }
           
            if (quickInvoicePromoProvider.IsAvailable)
            {
                // Inserted last at index 0, so QuickInvoice leads the default order ahead of every
                // earlier insert.
                defaultOrderFeaturesList.Insert(0, new FeatureItem(ExtraAction.QuickInvoice, new DelegateCommand(OpenQuickInvoice), createGroupKey, PdfStrings.QuickInvoiceDescription));
            }

            // Clearing and re-adding refreshes the bound collection in place instead of replacing
            // it, so the view keeps its binding.
            FeaturesList.Clear();
            foreach (var feature in defaultOrderFeaturesList)
                FeaturesList.Add(feature);

            // Saved ids whose feature is not in the current list map to null and are dropped.
            // SingleOrDefault relies on each ExtraAction appearing at most once in the list.
            var pinnedTools = SettingsHelper.PinnedHomeScreenFeatures
                .Select(featureId => FeaturesList.SingleOrDefault(f => f.Id == featureId))
                .Where(f => f != null);

            // Reverse buffers the lazy query before the loop changes FeaturesList. Inserting each
            // item at 0 from last to first keeps the saved order: saved [A, B] inserts B, then A,
            // giving [A, B, ...].
            foreach (var feature in pinnedTools.Reverse())
            {
                FeaturesList.Remove(feature);
                FeaturesList.Insert(0, feature);
                feature.IsPinned = true;
            }
        }

        private void OpenQuickInvoice()
        {
            // Started without awaiting, so the command returns at once; the logger is handed to
            // Forget along with the task.
            quickInvoicePromoProvider.OpenAsync(CancellationToken.None).Forget(logger);
        }

        private void HeadersAndFooters()
        {
            // This and the other one-line handlers only forward their ExtraAction to
            // ExecuteFeature.
            ExecuteFeature(ExtraAction.HeadersAndFooters);
        }

        private void PageNumbers()
        {
            ExecuteFeature(ExtraAction.PageNumbers);
        }

        private void AddWatermark()
        {
            ExecuteFeature(ExtraAction.Watermark);
        }

        private void AddBackground()
        {
            ExecuteFeature(ExtraAction.Background);
        }

        private void StartReadMode()
        {
            ExecuteFeature(ExtraAction.ReadMode);
        }

        private void RecognizeText()
        {
            ExecuteFeature(ExtraAction.RecognizeText);
        }

        private void ShowOrganizePages()
        {
            ExecuteFeature(ExtraAction.ShowOrganizePages);
        }

        private void ConvertToHtml()
        {
            ExecuteFeature(ExtraAction.ConvertToHtml);
        }

        private void ConvertToRtf()
        {
            ExecuteFeature(ExtraAction.ConvertToRtf);
        }

        private void ConvertToPowerpoint()
        {
            ExecuteFeature(ExtraAction.ConvertToPowerpoint);
        }

        private void ConvertToEPub()
        {
            ExecuteFeature(ExtraAction.ConvertToEPub);
        }

        private void ConvertToExcel()
        {
            ExecuteFeature(ExtraAction.ConvertToExcel);
        }

        private void ConvertToWord()
        {
            ExecuteFeature(ExtraAction.ConvertToWord);
        }

        private void ConvertToImage()
        {
            ExecuteFeature(ExtraAction.ConvertToImage);
        }

        private void Print()
        {
            ExecuteFeature(ExtraAction.GoToPrint);
        }

        private void Protect()
        {
            ExecuteFeature(ExtraAction.Protect);
        }

        private void ReviewAndAnnotate()
        {
            ExecuteFeature(ExtraAction.ReviewAndAnnotate);
        }

        private async void Combine()
        {
            // Closes the tools dialog before the combine flow starts, as ExecuteFeature does.
            messenger.GetEvent<ToolsDialogClosedEvent>().Publish();
            var dlg = new CombineFilesProvider();
            await dlg.Provide(true);
        }

        private bool CanCreateFromClipboard()
        {
            // Enables the clipboard command only when the clipboard holds an image;
            // OnClipboardChanged makes the command re-evaluate this.
            return ClipboardUtils.ContainsImage();
        }

        private void CreateFromScanner()
        {
            // Closes the tools dialog first, then starts scanning with the home-page source tag
            // and the file system.
            messenger.GetEvent<ToolsDialogClosedEvent>().Publish();
            WIAScanners.Scan.ScanPages("home_page", fileSystem, false);
        }

        private void Compress()
        {
            ExecuteFeature(ExtraAction.Compress);
        }

        private void FillAndSign()
        {
            ExecuteFeature(ExtraAction.FillAndSign);
        }

        private void EditTextAndImages()
        {
            ExecuteFeature(ExtraAction.EditTextAndImages);
        }

        private void EditForms()
        {
            ExecuteFeature(ExtraAction.EditForms);
        }

        private void TranslatePDF()
        {
            ExecuteFeature(ExtraAction.TranslatePDF);
        }

        /// <summary>
        /// Publishing ToolsDialogClosedEvent first closes the tools dialog before the file picker
        /// appears.
        /// </summary>
        private void ExecuteFeature(ExtraAction feature)
        {
            messenger.GetEvent<ToolsDialogClosedEvent>().Publish();
            OpenFile(feature);
        }

        /// <summary>
        /// Lets the user pick a PDF and opens it in the main editor window with the given action,
        /// so the editor starts in that tool.
        /// </summary>
        private void OpenFile(ExtraAction extraAction)
        {
            var filter = PDFCommon.PDFApplication.WindowViewModel.PdfOnlyFileFilter;
            var fs = new MSAppNS.FileDialogs.OpenFileSelector(null);
            // Nothing further happens when TryGetFileName returns false.
            if (fs.TryGetFileName(filter, out var fileName))
            {
                // The file is checked by its local key against open windows and recovery data; the
                // matching window is not needed here.
                if (!WindowActivator.IsFileAlreadyOpened(new MSAppNS.FileSystemInteractions.XmlSerialization.LocalFileKey(fileName), recoveryFilesManager, out var _))
                {
                    // The file menu is closed before the main window opens or recovers the file.
                    fileMenu.Close();
                    try
                    {
                        ((PDFEditorWindow)PDFCommon.PDFApplication.MainWindow).OpenOrRecoverLocalFile(fileName, extraAction).Forget(ServiceLocator.Current.GetInstance<ILogger>());
                    }
                    catch (Exception ex) { }
                }
                else
                {
                    // The file is not opened a second time; the message names the file instead.
                    MSMessageBox.Show(string.Format(PdfStrings.FileAlredyOpenedSelectAnother, fileName), MSApplication.ApplicationName);
                }
            }
        }

        private void OpenTools()
        {
            var dlg = new PdfEditorDialogService();
            // The dialog gets the default order, not the pinned display order, plus the shared pin
            // commands; its result callback does nothing.
            dlg.ShowToolsDialog(new ToolsDialogParameters(defaultOrderFeaturesList, messenger, PinFeatureCommand, UnPinFeatureCommand),
                result => { });
        }

        private void OnClipboardChanged()
        {
            // Makes bound controls call CanCreateFromClipboard again after clipboard content
            // changes.
            createFromClipboardCommand.RaiseCanExecuteChanged();
        }

        private void PinFeature(EventToCommandArgs args)
        {
            // it prevent open menu "more"
            ((RoutedEventArgs)args.EventArgs).Handled = true;
            // IsPinned is set before the search so FirstOrDefault skips the item itself and finds
            // the first other unpinned item.
            var item = (FeatureItem)args.CommandParameter;
            item.IsPinned = true;
            var firstUnpinnedItem = FeaturesList.FirstOrDefault(f => !f.IsPinned);
            if (firstUnpinnedItem != null)
            {
                FeaturesList.Remove(item);
                // The index is read after Remove, so it reflects the shortened list. Example: [P1,
                // U1, X, U2], pin X; the first unpinned item is U1, removing X gives [P1, U1, U2],
                // and inserting at 1 gives [P1, X, U1, U2]. If every item is pinned, the item
                // keeps its place.
                FeaturesList.Insert(FeaturesList.IndexOf(firstUnpinnedItem), item);
            }

            // Saves the pinned ids in their current display order, which InitFeatures restores.
            SettingsHelper.PinnedHomeScreenFeatures = FeaturesList.Where(f => f.IsPinned).Select(f => f.Id);
        }

        private void UnPinFeature(EventToCommandArgs args)
        {
            // it prevent open menu "more"
            ((RoutedEventArgs)args.EventArgs).Handled = true;
            var item = (FeatureItem)args.CommandParameter;
            // The search runs while the item is still pinned, so it finds the first unpinned item
            // at or after the item's default position. Clearing IsPinned first would return the
            // item itself, and IndexOf after Remove would then give -1.
            var firstUnpinnedItem = defaultOrderFeaturesList.Skip(defaultOrderFeaturesList.IndexOf(item)).FirstOrDefault(f => !f.IsPinned);
            FeaturesList.Remove(item);
            if (firstUnpinnedItem != null)
            {
                // Example: default [A, B, C, D], display [C, A, B, D] with C pinned; unpinning C
                // finds D, removing C gives [A, B, D], and inserting at 2 gives [A, B, C, D].
                FeaturesList.Insert(FeaturesList.IndexOf(firstUnpinnedItem), item);
            }
            else
            {
                // With no unpinned item later in the default order, the item goes to the end.
                FeaturesList.Add(item);
            }

            item.IsPinned = false;
            SettingsHelper.PinnedHomeScreenFeatures = FeaturesList.Where(f => f.IsPinned).Select(f => f.Id);
        }

        private void Flatten()
        {
            ExecuteFeature(ExtraAction.Flatten);
        }

        private void InitWebCard()
        {
            // Fetches the home-screen card on every call, and the WebCart setter notifies
            // bindings.
            WebCart = webCartManager.GetCard(webCartBackground, WebCardLocation.HomeScreen);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Removes each of the five handlers attached in the constructor, so the
                    // providers and event aggregator no longer call into this instance.
                    translationConfigProvider.Changed -= TranslationConfigProvider_Changed;
                    webCartManager.CartChanged -= WebCartManager_CartChanged;
                    messenger.GetEvent<ClipboardContentChangedEvent>().Unsubscribe(OnClipboardChanged);
                    quickInvoicePromoProvider.Changed -= QuickInvoicePromoProvider_Changed;
                    ApplicationMode.ModeChanged -= OnApplicationModeChanged;
                }

                // Set even when disposing is false, so later calls do nothing.
                disposed = true;
            }
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
