/*
 * Tests of the plain rules behind the editor's views: the theme colour tables and the banner order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MSAppNS.Banderols.UI;
using PDFEditorApp.Banderols;
using PDFEditorApp.Banderols.ExtendLicenseBanderol;
using PDFEditorApp.Banderols.RedactBanderol;
using PDFEditorApp.InApps;
using PDFEditorApp.Themes;
using QuareFen.Wpf.Themes;
using Xunit;

namespace PDFEditorApp.Tests
{
    public class ViewsRulesTests
    {
        [Fact]
        public void ThemeColors_EveryThemeGivesTheSameDistinctKeysAsTheLightTable()
        {
            // The Light table's keys, in their order, are the reference that every theme is
            // measured against.
            var lightKeys = PdfEditorThemeColors.GetThemeColors(ApplicationTheme.Light).Select(pair => pair.Key).ToList();

            Assert.Contains("MainWindowBackground", lightKeys);
            // Comparing the count with the distinct count fails on any repeated key; for example,
            // 10 keys with one duplicate give 10 against 9.
            Assert.Equal(lightKeys.Count, lightKeys.Distinct().Count());
            // Assert.Equal on sequences also compares order, so each theme, Light included, must
            // list the same keys in the same order.
            foreach (ApplicationTheme theme in Enum.GetValues<ApplicationTheme>())
                Assert.Equal(lightKeys, PdfEditorThemeColors.GetThemeColors(theme).Select(pair => pair.Key));
        }

        [Fact]
        public void BanderolComparer_PutsUpgradeFirst_ThenExtendLicence_ThenRedact_ThenUnknownBanners()
        {
            var upgrade = new UpgradeBanderolViewModel(null);
            var extend = new PdfExtraExtendLicenseBanderolViewModel(WinbackState.before, DateTime.Today, null);
            var redact = new RedactBanderolViewModel();
            var unknown = new UnknownBanderol();
            // The list starts in the reverse of the expected order, so a sort that left it
            // unchanged would fail.
            var banderols = new List<BanderolViewModel> { unknown, redact, extend, upgrade };

            banderols.Sort(new PdfExtraBanderolNameComparer());

            Assert.Equal(new BanderolViewModel[] { upgrade, extend, redact, unknown }, banderols);
        }

        /// <summary>
        /// It adds nothing to BanderolViewModel, so the comparer gets a banner type that it has no
        /// named rank for, and the test expects it to sort last.
        /// </summary>
        private sealed class UnknownBanderol : BanderolViewModel
        {
        }
    }
}
