/*
 * Checks what the security of the open PDF document lets the user do.
 */
using PDF.Controls;

namespace PDFCommon.Utils
{
    public static class PasswordUtils
    {
        /// <summary>
        /// True when the active document grants every permission asked for, or none is open.
        /// </summary>
        public static bool HasPermissions(Permissions permissions)
        {
            return HasPermissions(PDFApplication.ActivePdfDocumentViewModel?.PdfDocument, permissions);
        }

        internal static bool HasPermissions(PDF.Core.Document document, Permissions permissions)
        {
            return document == null || (document.Permissions & permissions) == permissions;
        }
    }
}
