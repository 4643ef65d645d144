/*
 * Checks pages for existing header or footer content, using the TextOperation base with the page
 * range, progress reporter and cancellation token passed to the constructor. For each page given
 * to ProcessText, it first searches the page text for Header and then Footer pagination artifacts,
 * unless editing mode is on. After that it checks for a non-empty piece-info dictionary stored
 * under the HFData key. A match records the page number and completes the shared
 * TaskCompletionSource with SuccessTermination; otherwise the result is NotFound.
 */
using PDF.Core;
using PDF.Controls;
using PDF.Controls.Collections;
using PDFEditorApp.ViewModels.HFData;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PDFEditorApp.MultiPageOperations
{
    /// <summary>
    /// Represents a text operation that checks for the presence of pagination artifacts (headers and footers)
    /// or specific piece information data in the pages of a document.
    /// </summary>
    public class CheckForHeadersAndFootersOperation : TextOperation
    {
        /// <summary>
        /// When true, the text search for pagination artifacts is skipped, so only the piece-info
        /// dictionary decides the result.
        /// </summary>
        private readonly bool isEditing;
        public CheckForHeadersAndFootersOperation(PagesCollection pages,
            int startPage, int endPage,
            IProgress<float> progress,
            CancellationToken cancellationToken,
            bool isEditing = false)
            : base(pages, startPage, endPage, progress, cancellationToken)
        {
            this.isEditing = isEditing;
        }
        /// <summary>
        /// Page number from Pages.GetPageNumber for the page where artifacts were found; stays null
        /// until a match occurs.
        /// </summary>
        public int? PageWithArtifacts { get; private set; }

        protected override void ProcessText(Page page)
        {
            PageRichText pageRichText = page.GetText();

            try
            {
                bool containsArtifacts = false;
                if (isEditing is false)
                {
                    containsArtifacts = pageRichText.ContainsPaginationArtifacts("Header");
                    if (containsArtifacts is false)
                        containsArtifacts = pageRichText.ContainsPaginationArtifacts("Footer");
                }

                if (containsArtifacts is false)
                {
                    // Only a Dictionary with at least one entry counts; a missing entry or a value
                    // of another type leaves the result false.
                    containsArtifacts = (page.GetPieceInfoData(HFData.ToString()) is Dictionary piecesDic && piecesDic.Size > 0);
                }

                if(containsArtifacts)
                {
                    PageWithArtifacts = base.Pages.GetPageNumber(page.Id);
                }

                var result = containsArtifacts ? ProcessPageResult.SuccessTermination : ProcessPageResult.NotFound;
                TaskCompletionSource.SetResult(result);
            }
            catch (Exception ex)
            {
                TaskCompletionSource.SetException(ex);
            }

            // Runs after both the success path and the caught exception, so the page layout is
            // released either way.
            page.ReleaseLayout();
        }
    }
}
