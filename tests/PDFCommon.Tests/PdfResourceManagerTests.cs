/*
 * Job 4: the PDF resource manager serves the product's strings in the culture it is given.
 */
using System.Globalization;
using Pdf.Localization.Resources;
using PDFEditor.Apps.Common;
using QuareFen.Core;
using Xunit;

namespace PDFCommon.Tests
{
    public class PdfResourceManagerTests
    {
        [Fact]
        public void ServesThePdfStringsInItsCulture()
        {
            IResourceManager manager = new PdfResourceManager();
            var culture = CultureInfo.GetCultureInfo("en-US");

            manager.CultureInfo = culture;

            Assert.Same(culture, PdfStrings.Culture);
            Assert.False(string.IsNullOrEmpty(manager.GetString("LongTermFreeUsersPromoTitle2")));
            Assert.Equal(PdfStrings.LongTermFreeUsersPromoTitle2, manager.GetString("LongTermFreeUsersPromoTitle2"));
        }
    }
}
