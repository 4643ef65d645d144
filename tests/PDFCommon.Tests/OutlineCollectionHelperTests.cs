/*
 * Outline entries kept in step with the outline items as they are added, moved and removed.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using PDF.Outline;
using PDFCommon.Utils;
using PDFCommon.ViewModels;
using Xunit;

namespace PDFCommon.Tests
{
    public class OutlineCollectionHelperTests
    {
        /// <summary>
        /// Joins the titles of the entries in order, so one-letter titles read as a string such as
        /// "acb" and any order mismatch shows in a single comparison.
        /// </summary>
        private static string Titles(IEnumerable<OutlineItemViewModel> models) => string.Concat(models.Select(model => model.Item.Title));

        [Fact]
        public void EntriesFollowTheItemsChildren()
        {
            var root = new Item();
            root.Children.Add(new Item { Title = "a" });
            root.Children.Add(new Item { Title = "b" });
            var editing = new List<OutlineItemViewModel>();
            // The third argument is called with an entry to open it for editing; collecting those
            // calls into a list lets the test count them.
            var rootModel = new OutlineItemViewModel(null, root, editing.Add);
            var added = new Item { Title = "c" };

            // Inserting at index 1 puts "c" between "a" and "b", so the entries read a, c, b; the
            // new entry is passed once to editing, and the root expands so that entry can show.
            root.Children.Insert(1, added);
            Assert.Equal("acb", Titles(rootModel.Children));
            Assert.Same(added, Assert.Single(editing).Item);
            Assert.True(rootModel.IsExpanded);

            // Move(0, 2) takes "a" from the front to the end, so a, c, b becomes c, b, a, and the
            // entry that ended at index 2 is the one selected.
            root.Children.Move(0, 2);
            Assert.Equal("cba", Titles(rootModel.Children));
            Assert.True(rootModel.Children[2].IsSelected);

            // An item put back right after its removal is selected, not opened for editing.
            root.Children.Remove(added);
            // After the removal the entries read b, a, and inserting at 0 brings back c, b, a.
            root.Children.Insert(0, added);
            Assert.Equal("cba", Titles(rootModel.Children));
            // Still the single editing call from the first insert, so reinsertion never reaches
            // the editing callback.
            Assert.Single(editing);
            Assert.True(rootModel.Children[0].IsSelected);
        }

        [Theory]
        [InlineData(0, 2, "cdabe")]
        [InlineData(3, 1, "adebc")]
        public void SeveralItemsMoveTogether(int from, int to, string expected)
        {
            var items = "abcde".Select(title => new Item { Title = title.ToString() }).ToList();
            // The entries are built directly with no parent, so the helper gets the event by hand
            // rather than from a live collection.
            var children = new ObservableCollection<OutlineItemViewModel>(items.Select(item => new OutlineItemViewModel(null, item, _ => { })));
            // The event carries the outline items themselves, not their entries, so the helper
            // must find the entries that wrap them.
            var moved = items.Skip(from).Take(2).ToList();

            // In this constructor the first index is the new position and the second the old one,
            // so to and from go in that order; the parent is null and the editing callback ignores
            // its argument.
            OutlineCollectionHelper.HandleChangeEvent(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, moved, to, from), null, children, _ => { });

            Assert.Equal(expected, Titles(children));
            // Each moved entry ends up selected, not just the first one.
            Assert.All(children.Where(model => moved.Contains(model.Item)), model => Assert.True(model.IsSelected));
        }

        [Fact]
        public void RemovingAnItemWithNoEntryLeavesTheEntries()
        {
            var children = new ObservableCollection<OutlineItemViewModel> { new OutlineItemViewModel(null, new Item { Title = "a" }, _ => { }) };

            // The removed item is a new one with no entry, yet entry "a" sits at the event's index
            // 0; it staying put shows that removal matches entries by item rather than by index
            // alone.
            OutlineCollectionHelper.HandleChangeEvent(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new Item(), 0), null, children, _ => { });

            Assert.Equal("a", Titles(children));
        }
    }
}
