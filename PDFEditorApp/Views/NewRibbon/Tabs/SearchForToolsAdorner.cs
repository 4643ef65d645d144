/*
 * Lays the search-for-tools box over its ribbon tab. The box works on a search view model from the
 * container; it collects the ribbon's tools when it gets the focus, and tells the app the search
 * closed when the focus leaves it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using CommonServiceLocator;
using PDFEditorApp.PubSubEvents;
using PDFEditorApp.ViewModels;
using Prism.Events;

namespace PDFEditorApp.Views.NewRibbon.Tabs
{
    public class SearchForToolsAdorner : Adorner
    {
        private readonly ContentControl child;

        public SearchForToolsAdorner(UIElement adornedElement, ContentControl child) : base(adornedElement)
        {
            this.child = child;
            var viewModel = ServiceLocator.Current.GetInstance<SearchForToolsViewModel>();
            child.Content = viewModel;
            child.IsKeyboardFocusWithinChanged += (_, e) =>
            {
                if ((bool)e.NewValue)
                    viewModel.CollectFeaturesCommand.Execute(null);
                else
                    ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<SearchForToolsClosedEvent>().Publish();
            };
            AddVisualChild(child);
        }

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => child;

        protected override Size MeasureOverride(Size constraint)
        {
            child.Measure(constraint);
            return child.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            child.Arrange(new Rect(finalSize));
            return finalSize;
        }
    }
}
