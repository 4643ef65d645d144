/*
 * Mirrors changes in an outline item collection onto a matching collection of view models,
 * creating, moving, selecting or unsubscribing them to keep both lists in step. A static field
 * remembers the last removed item, so when a removal is followed by re-adding that same item, the
 * new view model is selected rather than put into editing. Added items are placed in editing
 * through the supplied callback.
 */
using PDF.Outline;
using PDFCommon.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace PDFCommon.Utils
{
    public static class OutlineCollectionHelper
    {
        /// <summary>
        /// Shared by every caller; cleared after each added item, so it only matches an add that
        /// directly follows the removal.
        /// </summary>
        private static Item lastRemoved;

        public static void HandleChangeEvent(
            NotifyCollectionChangedEventArgs e,
            OutlineItemViewModel parent,
            ObservableCollection<OutlineItemViewModel> children,
            Action<OutlineItemViewModel> setEditing)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (Item item in e.OldItems)
                        {
                            // If no view model wraps the item, model is null and the unsubscribe
                            // call is skipped.
                            var model = children.FirstOrDefault(x => x.Item == item);
                            lastRemoved = item;
                            children.Remove(model);
                            model?.UnSubscribe();
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Add:
                    {
                        var count = 0;
                        foreach (Item item in e.NewItems)
                        {
                            var model = new OutlineItemViewModel(parent, item, setEditing);
                            // count keeps a batch in order: with NewStartingIndex 2 and three
                            // items, they land at 2, 3 and 4.
                            children.Insert(e.NewStartingIndex + count, model);
                            if (lastRemoved != item)
                            {
                                setEditing(model);
                            }
                            else
                            {
                                model.IsSelected = true;
                            }
                            lastRemoved = null;
                            count++;
                        }
                        // Expands the parent so newly added children are visible; top-level
                        // additions have no parent.
                        if (parent != null)
                            parent.IsExpanded = true;
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    {
                        // Each item moves from where it stands to its place in the new range; a
                        // move forward goes last item first, so no move shifts a later target.
                        var items = e.OldItems.Cast<Item>().ToList();
                        foreach (Item item in e.NewStartingIndex > e.OldStartingIndex ? Enumerable.Reverse(items) : items)
                        {
                            var model = children.FirstOrDefault(x => x.Item == item);
                            children.Move(children.IndexOf(model), e.NewStartingIndex + items.IndexOf(item));
                            model.IsSelected = true;
                        }
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Each view model is unsubscribed before the list is cleared, since Reset
                    // carries no old items to remove one by one.
                    foreach (var model in children)
                        model.UnSubscribe();
                    children.Clear();
                    break;
            }
        }
    }
}
