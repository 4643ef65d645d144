/*
 * A click on a promotion toast reaches the notifier; its action opens the promotion's
 * address through the launcher, and Dismiss opens nothing.
 */
using MSAppNS.Promotions;
using Quarefen.Notifications.Promotions;
using Windows.UI.Notifications;
using Xunit;

namespace Notifications.Tests
{
    /// <summary>
    /// Writes one received promotion, starts a manager so its toast exists, then clicks the toast
    /// twice, first with the dismiss arguments and then with the action arguments. It checks that
    /// the log gained exactly one launch, for the promotion's address. The log length is taken
    /// before the clicks, so earlier tests' lines are not counted.
    /// </summary>
    public class PromotionToastActivationTests
    {
        [Fact]
        public void ActionOpensThePromotionsAddressAndDismissOpensNothing()
        {
            PromotionToastTests.Receive(new Promotion
            {
                Id = "autumn-sale",
                Payload = new PromotionPayload { NotificationTitle = "Autumn sale", ActionText = "Buy now", ActionUrl = "https://shop.example/autumn" },
            });
            new PromotionsManager("/PDFExtra.ico", ["GalleTra"], TestEnvironment.NewSettings(), null).Start();
            int logLength = TestEnvironment.LogLength;

            // Dismiss is clicked first, so any launch it caused would add a second "Launched" line
            // and fail the Single check.
            ToastNotifier.Click("ToastArgs:Dismiss");
            ToastNotifier.Click("ToastArgs:https://shop.example/autumn");

            Assert.Single(TestEnvironment.LogSince(logLength), line => line.Contains("Launched "));
            Assert.EndsWith("Launched https://shop.example/autumn", TestEnvironment.LogSince(logLength).Last());
        }
    }
}
