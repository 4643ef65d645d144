/*
 * Filters the features reported by the feature scanner against a search term and offers a command
 * to search the open document instead. The term is trimmed and matched case-insensitively as a
 * substring of each feature's name or path. The filtered list is recomputed when the term changes
 * or the scanner reports new features. Closing the search, or running the document search, clears
 * the term, which also empties the list.
 */
using System;
using System.Windows.Input;
using QuareFen.Core.Contracts.Interfaces;
using PDFCommon;
using PDFEditorApp.Utils;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using PDFEditorApp.PubSubEvents;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MSAppNS.Utils.Threading;

namespace PDFEditorApp.ViewModels
{
    class SearchForToolsViewModel : BindableBase
    {
        private readonly IFeatureScanner featureScanner;
        private readonly ILogger logger;

        private string searchTerm;

#pragma warning disable CS8618 
        public SearchForToolsViewModel(
            IFeatureScanner featureScanner,
            IEventAggregator messenger,
            ILogger logger)
#pragma warning restore CS8618
        {
            this.featureScanner = featureScanner;
            this.logger = logger;

            messenger.GetEvent<SearchForToolsClosedEvent>().Subscribe(() => SearchTerm = string.Empty);

            findInDocumentCommand = new DelegateCommand(() =>
            {
                PDFCommands.Find.Execute(SearchTerm, null);
                SearchTerm = string.Empty;
            }, () => PDFCommands.Find.CanExecute(SearchTerm, null));

            // Forwards Find's CanExecuteChanged so the bound button's enabled state follows the
            // global command.
            PDFCommands.Find.CanExecuteChanged += (s, e) => findInDocumentCommand?.RaiseCanExecuteChanged();

            featureScanner.FeaturesChanged += (s, e) => Features = FilterFeatures(SearchTerm);
        }

        public string SearchTerm
        {
            get => searchTerm;
            set
            {
                if (SetProperty(ref searchTerm, value))
                    Features = FilterFeatures(value);
            }
        }

        List<Feature> features = new List<Feature>();
        public List<Feature> Features
        {
            get => features;
            private set => SetProperty(ref features, value);
        }

        /// <summary>
        /// A new command is created on every read; it starts a collection that is not awaited, with
        /// errors logged.
        /// </summary>
        public ICommand CollectFeaturesCommand => new DelegateCommand(() => CollectFeatures().Forget(logger));

        DelegateCommand? findInDocumentCommand;
        public ICommand FindInDocumentCommand => findInDocumentCommand!;

        List<Feature> FilterFeatures(string? searchTerm)
        {
            // For example "  sign " becomes "sign" and matches any feature whose Name or Path
            // contains "Sign". A blank or null term yields an empty list rather than every
            // feature.
            searchTerm = searchTerm?.Trim();
            if (string.IsNullOrWhiteSpace(searchTerm))
                return new List<Feature>();

            // A null Name or Path counts as no match instead of throwing.
            return featureScanner.Features.Where(t =>
                    (t.Name?.Contains(searchTerm, StringComparison.OrdinalIgnoreCase) ?? false)
                    || (t.Path?.Contains(searchTerm, StringComparison.OrdinalIgnoreCase) ?? false))
                .ToList();
        }

        async Task CollectFeatures()
        {
            // Scans only while the list is empty, so later calls reuse the features already
            // collected.
            if (featureScanner.Features.Count == 0)
                await featureScanner.CollectFeaturesAsync();
        }
    }
}
