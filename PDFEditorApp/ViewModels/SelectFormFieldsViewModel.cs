/*
 * Backs a dialog that lets the user choose form fields through checkboxes. On opening, one row is
 * built for each available field passed in the parameters, checked when that field is also in the
 * selected set. Select-all and deselect-all set every row's flag. Apply closes the dialog with the
 * names of the checked rows, and cancel closes it with a result built from true.
 */
using MSAppNS.DialogServices;
using PDFEditorApp.Dialogs.Parameters;
using PDFEditorApp.Dialogs.Results;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using MSAppNS;
using Prism.Commands;

namespace PDFEditorApp.ViewModels
{
    public class SelectFormFieldsViewModel : DialogAware
    {
        private readonly ObservableCollection<FormFieldViewModel> availableFormFields;

        public SelectFormFieldsViewModel()
        {
            this.availableFormFields = new ObservableCollection<FormFieldViewModel>();

            this.SelectAllCommand = new DelegateCommand(this.SelectAll);
            this.DeselectAllCommand = new DelegateCommand(this.DeselectAll);
            this.CancelCommand = new DelegateCommand(this.Cancel);
            this.ApplyCommand = new DelegateCommand(this.Apply);
        }

        private void SelectAll()
        {
            foreach (var field in this.AvailableFormFields)
            {
                field.IsChecked = true;
            }
        }

        private void DeselectAll()
        {
            foreach (var field in this.AvailableFormFields)
            {
                field.IsChecked = false;
            }
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            // Parameters of any other type leave the list empty.
            if (parameters is SelectFormFieldsDialogParameters selectParams)
            {
                foreach (var field in selectParams.AvailableFields)
                {
                    // Matching against SelectedFields relies on the field type's equality, so a
                    // field is pre-checked only when an equal entry is present.
                    var formFieldViewModel = new FormFieldViewModel(field, selectParams.SelectedFields.Contains(field));
                    this.AvailableFormFields.Add(formFieldViewModel);
                }
            }
        }

        public ObservableCollection<FormFieldViewModel> AvailableFormFields => this.availableFormFields;

        public ICommand CancelCommand { get; }

        public ICommand ApplyCommand { get; }

        public ICommand SelectAllCommand { get; }

        public ICommand DeselectAllCommand { get; }

        private void Apply()
        {
            // The query is deferred: it reads IsChecked when it is enumerated, not at this line.
            var selectedFields = this.AvailableFormFields.Where(x => x.IsChecked).Select(x => x.Name);
            this.RaiseRequestClose(new SelectFormFieldsResult(selectedFields));
        }

        private void Cancel()
        {
            // The true flag selects the result constructor used for cancelling, as opposed to the
            // one given field names in Apply.
            this.RaiseRequestClose(new SelectFormFieldsResult(true));
        }
    }
}
