/*
 * Immutable bundle passed through the dialog service to the header and footer dialog. It carries
 * the paged document, its view model, the dialog title, a replace flag and the existing
 * header/footer data. The constructor stores each argument exactly as given, with no null checks,
 * so any property can be null when read.
 */
using MSAppNS.DialogServices;

using PDF.Core;
using PDFCommon;
using PDF.Controls;
using System.Collections.Generic;

namespace PDFEditorApp.Dialogs.Parameters
{
    public class HeaderAndFooterDialogParameters : IDialogParameters
    {
        /// <summary>
        /// Initializes a new instance of the HeaderAndFooterDialogParameters class.
        /// </summary>
        /// <param name="pagedDocument">The PagedDocument object.</param>
        /// <param name="isReplacing">True if Replacing, otherwise false.</param>
        /// <param name="documentViewModel">The PdfDocumentViewModel object.</param>
        /// <param name="title">The dialog title.</param>
        /// <param name="headerFooterData">The header and footer data dictionary.</param>
        public HeaderAndFooterDialogParameters(PagedDocument pagedDocument,
            bool isReplacing, PdfDocumentViewModel documentViewModel, string title, Dictionary headerFooterData)
        {
            PagedDocument = pagedDocument;
            IsReplacing = isReplacing;
            DocumentViewModel = documentViewModel;
            Title = title;
            HeaderFooterData = headerFooterData;
        }

        /// <summary>
        /// Gets the PagedDocument object.
        /// </summary>
        /// <value>The PagedDocument object.</value>
        public PagedDocument PagedDocument { get; }

        /// <summary>
        /// Gets true if Replacing, otherwise false.
        /// </summary>
        /// <value>True if Replacing, otherwise false.</value>
        public bool IsReplacing { get; }

        /// <summary>
        /// Gets the PdfDocumentViewModel object.
        /// </summary>
        /// <value>The PdfDocumentViewModel object.</value>
        public PdfDocumentViewModel DocumentViewModel { get; }

        /// <summary>
        /// Gets the dialog title.
        /// </summary>
        /// <value>The dialog title.</value>
        public string Title { get; }

        /// <summary>
        /// Dictionary here is the non-generic type from the imported PDF namespaces, not
        /// System.Collections.Generic; it holds the existing header and footer data passed in by
        /// the caller.
        /// </summary>
        public Dictionary HeaderFooterData { get; }
    }
}
