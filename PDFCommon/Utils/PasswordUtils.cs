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

        /// <summary>
        /// True when the permissions are granted, or the document's owner password could grant them.
        /// </summary>
        public static bool CanHavePermissions(Permissions permissions)
        {
            var document = PDFApplication.ActivePdfDocumentViewModel?.PdfDocument;
            return HasPermissions(document, permissions) || document.HasOwnerPassword;
        }

        /// <summary>
        /// True when the permissions are granted; unlocking with the owner password is the engine's
        /// and does not happen here.
        /// </summary>
        public static bool EnsurePermissions(Permissions permissions)
        {
            return HasPermissions(permissions);
        }

        internal static bool HasPermissions(PDF.Core.Document document, Permissions permissions)
        {
            return document == null || (document.Permissions & permissions) == permissions;
        }
    }
}
