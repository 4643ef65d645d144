/*
 * The settings extensions write and read back through the shared and the application
 * repositories, and report changes by property name.
 */
using OfficeSuite.Settings;
using PDFCommon.Settings;
using PDFEditor.Apps.Common.Settings;
using Xunit;

namespace PDFCommon.Tests
{
    /// <summary>
    /// Both tests write real JSON files in a temporary folder and read them back through the same
    /// repository objects.
    /// </summary>
    public class SettingsExtensionsTests
    {
        [Fact]
        public void WhatIsWrittenIsReadBackFromItsRepository()
        {
            // Declared with using var, so the folder is disposed when the test method returns.
            using var folder = new TempFolder();
            var shared = new SharedSettingsRepository(folder.File("shared.json"));
            var application = new ApplicationSettingsRepository(folder.File("notifier.json"));
            // A fixed UTC time, so the value read back can be compared exactly.
            var closed = new DateTime(2025, 3, 4, 5, 6, 7, DateTimeKind.Utc);

            // The lambda's parameter type picks the settings interface that is written, so one
            // repository can hold several interfaces.
            shared.Write((IPdfExtraCommonSettings settings) => settings.LastClosed = closed);
            // Goes through ReadWriteAtomic rather than Write; the read-back below shows this path
            // stores its value too.
            shared.ReadWriteAtomic((ILongTermFreeUserPromoSettings settings) => settings.TotalDaysShown = 7);
            application.Write((ILongTermFreeUserPromoNotificationSettings settings) => settings.LastDisplayed = closed.AddDays(1));

            Assert.Equal(closed, shared.Read<IPdfExtraCommonSettings>().LastClosed);
            Assert.Equal(7, shared.Read<ILongTermFreeUserPromoSettings>().TotalDaysShown);
            Assert.Equal(closed.AddDays(1), application.Read<ILongTermFreeUserPromoNotificationSettings>().LastDisplayed);
            // The application repository was never given this interface, so it reads back as
            // default, showing that the two repositories keep separate files.
            Assert.Equal(default, application.Read<IPdfExtraCommonSettings>().LastClosed);
        }

        [Fact]
        public void SubscribersHearWhichPropertyChanged()
        {
            using var folder = new TempFolder();
            var shared = new SharedSettingsRepository(folder.File("shared.json"));
            var changed = new List<string>();

            // The subscription is disposed before the assertion, so only the one write inside the
            // block can reach the callback, which gets the names of the changed properties.
            using (shared.SubscribeForNotifications<IPdfExtraCommonSettings>(names => changed.AddRange(names)))
            {
                shared.Write((IPdfExtraCommonSettings settings) => settings.LastClosed = DateTime.UtcNow);
            }

            // Exactly one name: only the property that was set is reported.
            Assert.Equal(new[] { nameof(IPdfExtraCommonSettings.LastClosed) }, changed);
        }
    }
}
