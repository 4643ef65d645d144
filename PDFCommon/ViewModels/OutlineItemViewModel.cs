/*
 * One entry of the document outline tree: wraps an outline item, keeps a view model for each of
 * the item's children in step with them, and carries the entry's selection and expansion.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using PDF.Outline;
using PDFCommon.Utils;
using Prism.Mvvm;

namespace PDFCommon.ViewModels
{
    public class OutlineItemViewModel : BindableBase
    {
        private readonly Action<OutlineItemViewModel> setEditing;
        private bool isSelected;
        private bool isExpanded;

        public OutlineItemViewModel(OutlineItemViewModel parent, Item item, Action<OutlineItemViewModel> setEditing)
        {
            Item = item;
            this.setEditing = setEditing;
            Children = new ObservableCollection<OutlineItemViewModel>(item.Children.Select(child => new OutlineItemViewModel(this, child, setEditing)));
            item.Children.CollectionChanged += OnItemChildrenChanged;
        }

        public Item Item { get; }

        public ObservableCollection<OutlineItemViewModel> Children { get; }

        public bool IsSelected
        {
            get => isSelected;
            set => SetProperty(ref isSelected, value);
        }

        public bool IsExpanded
        {
            get => isExpanded;
            set => SetProperty(ref isExpanded, value);
        }

        /// <summary>
        /// Stops following the item's children, here and in every entry below.
        /// </summary>
        public void UnSubscribe()
        {
            Item.Children.CollectionChanged -= OnItemChildrenChanged;
            foreach (var child in Children)
                child.UnSubscribe();
        }

        private void OnItemChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OutlineCollectionHelper.HandleChangeEvent(e, this, Children, setEditing);
        }
    }
}
