/*
 * The configurations the shared tag-manager provider serves, from tag values and from its
 * defaults when a tag is missing.
 */
using OfficeSuite.Localization;
using OfficeSuite.TagManager.PurchaseNotification;
using OfficeSuite.TagManager.RateUs;
using PDFEditor.Apps.Common.TagManager;
using PDFEditor.Apps.Common.TagManager.Configurations;
using Xunit;

namespace PDFCommon.Tests
{
    /// <summary>
    /// Each test gives the provider a fake tag manager through its Factory, plus a fake dispatcher.
    /// </summary>
    public class TagManagerConfigProviderTests
    {
        [Fact]
        public void ConfigurationsComeFromTheTagValues()
        {
            // Values maps tag names to what the provider reads; a name that is absent counts as a
            // missing tag.
            var tags = new FakeTagManager();
            tags.Values["LongTermFreeUserPromoIsEnabled"] = true;
            tags.Values["LongTermFreeUserPromoDaysSinceInstallThresholdOld"] = 10;
            tags.Values["LongTermFreeUserPromoDaysSinceInstallThresholdOlder"] = 20;
            tags.Values["LongTermFreeUserPromoDaysSinceInstallThresholdOldest"] = 30;
            // Zero is set on purpose: it comes back as 0 rather than the default of 2 checked in
            // the next test, so a zero tag is not treated as missing.
            tags.Values["LongTermFreeUserPromoMaxViewsPerDay"] = 0;
            tags.Values["LongTermFreeUserPromoMaxDaysShownPerMonth"] = 4;
            tags.Values["LongTermFreeUserPromoMaxDaysShown"] = 50;
            tags.Values["LongTermFreeUserPromoNotificationIsEnabled"] = true;
            tags.Values["LongTermFreeUserPromoNotificationDelayDays"] = 3;
            tags.Values["LongTermFreeUserPromoNotificationFrequencyDays"] = 9;
            tags.Values["purchaseNotificationEnabled"] = false;
            tags.Values["contactSupportUrl"] = "https://support.example/new";
            // The {0} slot is filled with the lower-cased four-letter language code, as the last
            // assertion of this test expects.
            tags.Values["pdfExtraPlansWhenDownloadOneOffUrl"] = "https://plans.example/{0}/buy";
            var provider = new PdfExtraTagManagerConfigProviderCommon(tags.Factory, new FakeDispatcher());

            var promo = provider.GetLongTermFreeUserPromoConfig();
            var notification = provider.GetLongTermFreeUserPromoNotificationConfig();

            Assert.True(promo.IsEnabled);
            // Tuples let one assertion compare all three thresholds and name every field on
            // failure.
            Assert.Equal((10, 20, 30), (promo.DaysSinceInstallThresholdOld, promo.DaysSinceInstallThresholdOlder, promo.DaysSinceInstallThresholdOldest));
            Assert.Equal((0, 4, 50), (promo.MaxViewsPerDay, promo.MaxDaysShownPerMonth, promo.MaxDaysShown));
            Assert.True(notification.IsEnabled);
            Assert.Equal((3, 9), (notification.NotificationDelayDays, notification.NotificationFrequencyDays));
            Assert.False(provider.GetAbandonedPurchaseConfig().PurchaseNotificationEnabled);
            Assert.Equal("https://support.example/new", provider.GetContactSupportUrl());
            Assert.Equal($"https://plans.example/{FourLetterLanguageProvider.Instance.Code.ToLower()}/buy", provider.GetPdfExtraPlansWhenDownloadOneOffUrl());
        }

        [Fact]
        public void MissingTagsGiveTheDefaults()
        {
            // A fake with no values, so every lookup is missing and each getter falls back to its
            // default.
            var provider = new PdfExtraTagManagerConfigProviderCommon(new FakeTagManager().Factory, new FakeDispatcher());

            var promo = provider.GetLongTermFreeUserPromoConfig();
            var notification = provider.GetLongTermFreeUserPromoNotificationConfig();

            Assert.False(promo.IsEnabled);
            Assert.Equal((180, 280, 365), (promo.DaysSinceInstallThresholdOld, promo.DaysSinceInstallThresholdOlder, promo.DaysSinceInstallThresholdOldest));
            Assert.Equal((2, 3, 200), (promo.MaxViewsPerDay, promo.MaxDaysShownPerMonth, promo.MaxDaysShown));
            Assert.False(notification.IsEnabled);
            Assert.Equal((7, 5), (notification.NotificationDelayDays, notification.NotificationFrequencyDays));
            // Assert.Same checks that the shared default instance itself is returned, not just an
            // object with equal values.
            Assert.Same(AbandonedPurchaseConfiguration.Default, provider.GetAbandonedPurchaseConfig());
            Assert.Same(RateUsConfiguration.Default, provider.GetRateUsConfig());
            Assert.False(provider.HasPersonalPromo);
            // Only the start and end of the addresses are fixed by these assertions; the part in
            // between is not checked.
            Assert.StartsWith("https://accounts.vendor.example?redirect=", provider.GetContactSupportUrl());
            Assert.EndsWith($"/{FourLetterLanguageProvider.Instance.Code.ToLower()}/pricing?referrer=downloadoneoff", provider.GetPdfExtraPlansWhenDownloadOneOffUrl());
        }

        [Fact]
        public void TheNotificationConfigProviderReportsTagUpdates()
        {
            var tags = new FakeTagManager();
            // Typed as the notification provider interface, so the Changed event subscribed here
            // is the one that interface declares.
            ILongTermFreeUserPromoNotificationConfigProvider provider = new PdfExtraTagManagerConfigProviderCommon(tags.Factory, new FakeDispatcher());
            var changes = 0;
            provider.Changed += (_, _) => changes++;

            // Changing one tag after construction raises Changed exactly once, and the next read
            // already returns the new value.
            tags.Update("LongTermFreeUserPromoNotificationIsEnabled", true);

            Assert.Equal(1, changes);
            Assert.True(provider.GetLongTermFreeUserPromoNotificationConfig().IsEnabled);
        }
    }
}
