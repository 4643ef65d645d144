/*
 * Holds a form field's name and checked state for binding. The setters use SetProperty, so they
 * notify only when a value changes. The constructor sets the fields directly and raises no
 * notification.
 */
using Prism.Mvvm;

namespace PDFEditorApp.ViewModels
{
    public class FormFieldViewModel : BindableBase
    {
        private string name;
        private bool isChecked;

        public FormFieldViewModel(string name, bool isChecked = false)
        {
            this.name = name;
            this.isChecked = isChecked;
        }

        public string Name
        {
            get => name;
            set => SetProperty(ref name, value);
        }

        public bool IsChecked
        {
            get => isChecked;
            set => SetProperty(ref isChecked, value);
        }
    }
}
