/*
 * A received promotion becomes a Windows toast (title, body, image, action, "ToastArgs:"
 * arguments, localized dismiss button) handed to the toast manager, once per promotion.
 */
using System.Text.Json;
using System.Xml.Linq;
using MSAppNS;
using MSAppNS.Promotions;
using OfficeSuite.Localization;
using Quarefen.Notifications.Promotions;
using Xunit;

namespace Notifications.Tests
{
    /// <summary>
    /// Writes promotions to the connection's cache file as the received set, starts a promotions
    /// manager, and parses the toast XML that StandIn logs after a "Toast shown " marker. The
    /// constructor installs a localizer that answers only the dismiss button's id, so the German
    /// label proves the button text comes through localization. One test checks a full promotion
    /// and that a second Start adds no toast. The other checks a promotion without action text.
    /// </summary>
    public class PromotionToastTests
    {
        public PromotionToastTests()
        {
            LocalizersRegistry.ActiveLocalizer = new Localizer(id => id == "DismissToastButton" ? new LString { Value = "Verwerfen" } : null);
        }

        /// <summary>
        /// Overwrites promotions.json with all the given promotions as one JSON array; creating the
        /// directory first lets this run on a fresh data folder.
        /// </summary>
        internal static void Receive(params Promotion[] promotions)
        {
            Directory.CreateDirectory(MSAppNS.MSConnect.MSConnect.CacheDirectory);
            File.WriteAllText(Path.Combine(MSAppNS.MSConnect.MSConnect.CacheDirectory, "promotions.json"), JsonSerializer.Serialize(promotions));
        }

        /// <summary>
        /// Takes every log line after the given length that holds the marker and parses the rest of
        /// the line as XML; a malformed remainder makes Parse throw.
        /// </summary>
        private static XElement[] ToastsSince(int logLength) => TestEnvironment.LogSince(logLength)
            .Where(line => line.Contains("Toast shown "))
            .Select(line => XElement.Parse(line.Substring(line.IndexOf("Toast shown ") + "Toast shown ".Length)))
            .ToArray();

        [Fact]
        public void PromotionIsShownOnceAsToastWithItsContentAndPrefixedArguments()
        {
            Receive(new Promotion
            {
                Id = "spring-sale",
                Payload = new PromotionPayload { NotificationTitle = "Spring sale", NotificationContent = "Half price today", ActionText = "Buy now", ActionUrl = "https://shop.example/spring" },
            });
            var manager = new PromotionsManager("/PDFExtra.ico", ["GalleTra"], TestEnvironment.NewSettings(), null);
            int logLength = TestEnvironment.LogLength;

            manager.Start();
            // Start is called a second time on the same manager, and Assert.Single below requires
            // that no second toast appears.
            manager.Start();

            var toast = Assert.Single(ToastsSince(logLength));
            Assert.Equal("ToastArgs:https://shop.example/spring", (string)toast.Attribute("launch"));
            var binding = toast.Element("visual").Element("binding");
            Assert.Equal(["Spring sale", "Half price today"], binding.Elements("text").Select(t => t.Value));
            Assert.Equal(Path.Combine(PathConstants.ToastImageLocalDirectory, "spring-sale"), (string)binding.Element("image").Attribute("src"));
            var buttons = toast.Element("actions").Elements("action").Select(a => ((string)a.Attribute("content"), (string)a.Attribute("arguments"))).ToArray();
            Assert.Equal([("Verwerfen", "ToastArgs:Dismiss"), ("Buy now", "ToastArgs:https://shop.example/spring")], buttons);
        }

        [Fact]
        public void PromotionWithoutActionTextGetsOnlyTheDismissButtonAndNoTapArguments()
        {
            Receive(new Promotion
            {
                Id = "news",
                Payload = new PromotionPayload { NotificationTitle = "News", NotificationContent = "Something new", ActionUrl = "https://shop.example/news" },
            });
            int logLength = TestEnvironment.LogLength;

            new PromotionsManager("/PDFExtra.ico", ["GalleTra"], TestEnvironment.NewSettings(), null).Start();

            var toast = Assert.Single(ToastsSince(logLength));
            // Without action text the toast has no launch attribute, so a tap on its body carries
            // no arguments even though ActionUrl is set.
            Assert.Null(toast.Attribute("launch"));
            var button = Assert.Single(toast.Element("actions").Elements("action"));
            Assert.Equal("ToastArgs:Dismiss", (string)button.Attribute("arguments"));
        }
    }
}
