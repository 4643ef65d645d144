/*
 * A placeholder view model for the new-file page of the file menu home screen. It reports no
 * template languages and no selected language, says templates are already loaded, and its template
 * initialization finishes at once.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using QuareFen.Wpf;

namespace PDFCommon.ViewModels.FileMenu
{
    public class PdfFileMenuNewFileViewModel: MSAppNS.IFileMenuHomeScreenNew, INotifyPropertyChanged
    {
        public PdfFileMenuNewFileViewModel()
        {
        }
        public bool IsHomeScreen { get; set; }

        public bool HasTemplateLanguagesInstalled => false;

        /// <summary>
        /// Each read builds a new empty collection, so items added to a returned instance are not
        /// kept.
        /// </summary>
        public ObservableCollection<DisplayLanguageDetails> TemplatesLanguages => new ObservableCollection<DisplayLanguageDetails>();

        public DisplayLanguageDetails SelectedTemplateLanguage { get; } = null;
        
        public bool TemplatesLoaded { get; } = true;


        /// <summary>
        /// Nothing in this class raises this event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;


        public Task InitializeTemplatesAsync()
        {
            return Task.CompletedTask;
        }
    }
}
