/*
 * A tool of the home screen's list: the action it stands for, the command that runs it, the group
 * it belongs to and whether the user pinned it.
 */
using System.Windows.Input;
using Pdf.Localization.Resources;
using Prism.Mvvm;

namespace PDFEditorApp.ViewModels
{
    public class FeatureItem : BindableBase
    {
        private bool isPinned;

        public FeatureItem(ExtraAction id, ICommand command, string groupKey, string description = null)
        {
            Id = id;
            Command = command;
            GroupKey = groupKey;
            Description = description;
        }

        public ExtraAction Id { get; }

        public ICommand Command { get; }

        /// <summary>
        /// The resource key of the group title.
        /// </summary>
        public string GroupKey { get; }

        public string Description { get; }

        public string Title => PdfStrings.ResourceManager.GetString(Id.ToString()) ?? Id.ToString();

        public bool IsPinned
        {
            get => isPinned;
            set => SetProperty(ref isPinned, value);
        }
    }
}
