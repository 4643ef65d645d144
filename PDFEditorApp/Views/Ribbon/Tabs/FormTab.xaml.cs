/*
 * Form ribbon tab. It shows only when an upgrade is possible or editing forms is supported, and it
 * refreshes when those mode flags change. When picked, it starts form editing if the FormEdit
 * command can run.
 */
using PDFCommon;
using PDFCommon.Utils;
using PDFEditorApp.Controls;
using System.Windows;

namespace PDFEditorApp.Views.Ribbon.Tabs
{
    public partial class FormTab : PDFEditorApp.Controls.PDFExtraFluentRibbonTabItem
    {
        public FormTab() : base()
        {
            this.InitializeComponent();
            MSAppNS.MSConnect.MSConnect.Instance.ApplicationMode.ModeChanged += OnApplicationModeChanged;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.UpdateVisibility();
        }

        void OnApplicationModeChanged(object sender, MSAppNS.AppMode.ApplicationModeChangedEventArgs e)
        {
            // Only the flags that feed visibility trigger a refresh. InvokeAsync runs
            // UpdateVisibility on the tab's dispatcher, whichever thread raised the event.
            if (e.OldMode.IsFree != e.NewMode.IsFree || e.OldMode.CanUpgradeSubscription != e.NewMode.CanUpgradeSubscription || e.OldMode.IsEditFormsPdfSupported != e.NewMode.IsEditFormsPdfSupported)
                base.Dispatcher.InvokeAsync(this.UpdateVisibility);
        }

        private void UpdateVisibility()
        {
            // Only both flags false collapses the tab.
            this.Visibility = (MSAppNS.MSConnect.MSConnect.Instance.ApplicationMode.CanUpgrade || MSAppNS.MSConnect.MSConnect.Instance.ApplicationMode.IsEditFormsPdfSupported) ? Visibility.Visible : Visibility.Collapsed;
        }

        public override void OnSelected()
        {
            base.OnSelected();

            // CanExecute is checked first, so FormEdit runs only when its binding on the main
            // window reports that it can. Otherwise picking the tab only changes the ribbon.
            if(PDFCommands.FormEdit.CanExecute(null, PDFApplication.MainWindow))
                PDFCommands.FormEdit.Execute(null, PDFApplication.MainWindow);
        }
    }
}
