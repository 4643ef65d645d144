using MSAppNS;
using MSAppNS.Utils;
using PDFEditorApp.TagManager.Configurations;
using PDFEditorApp.ViewModels;
using System;
using System.Collections.Generic;
using OfficeSuite.Localization;

namespace PDFEditorApp.Utils
{
    public class WebCartManager : IWebCartManager
    {
        /// <summary>
        /// Locales the web cart supports; any other app locale falls back to en-us.
        /// </summary>
        private static readonly List<string> webCodes = new()
        {
            /* English */ "en-us",
            /* Bulgarian */ "bg-bg",
            /* Russian */ "ru-ru",
            /* Spanish */ "es-es",
            /* French */ "fr-fr",
            /* German */ "de-de",
            /* Italian */ "it-it",
            /* Portuguese */ "pt-br",
            /* Japanese */ "ja-jp",
            /* Chinese */ "zh-cn",
            /* Arabic */ "ar-ar",
            /* Hindi */ "hi-in",
            /* Hebrew */ "he-il",
            /* Swedish */ "sv-se",
            /* Thai */ "th-th",
            /* Turkish */ "tr-tr",
        };

        private readonly WebCartMessageExecutor executor;
        private readonly IWebView2CartConfigProvider cartProvider;

        private static bool ShouldShowCart
        {
            get
            {
                return AppConfiguration.AutoDialogsEnabled;
            }
        }

        public event EventHandler CartChanged;

        public WebCartManager(WebCartMessageExecutor executor, IWebView2CartConfigProvider cartProvider)
        {
            this.executor = executor;
            this.cartProvider = cartProvider;

            // Config changes are forwarded so views can rebuild the cart.
            cartProvider.Changed += (_, _) => CartChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns null when auto dialogs are off, no URL template is configured or the location is
        /// not among the configured flags.
        /// </summary>
        public WebCartViewModel GetCard(string background, WebCardLocation location)
        {
            if (ShouldShowCart)
            {
                var localeCode = MapCodes();

                var cfg = cartProvider.GetWebView2RuntimeCartConfiguration();
                if (cfg.CartUrlTemplate != null && cfg.Location.HasFlag(location))
                {
                    return new WebCartViewModel(executor, cfg.CartUrlTemplate, cfg.CartName, cfg.IsRemoveable, localeCode, background);
                }
            }
            return null;
        }

        /** WebCart do not have all the languages that the app have
        * so if we are in for example FR we want to show french cart
        * help us for this mapping*/
        private string MapCodes()
        {
            var localeCode = "en-us";
            // Lower-cased because the list holds lower-case codes and Contains is case-sensitive.
            var appLocaleCode = FourLetterLanguageProvider.Instance.Code.ToLower();
            if (webCodes.Contains(appLocaleCode))
            {
                localeCode = appLocaleCode;
            }
            // ar-eg is not in the list, so without this it would fall back to English.
            if (appLocaleCode.Equals("ar-eg"))
            {
                // cart for Egypt have language set to  ar-ar instead of  ar-EG
                localeCode = "ar-ar";
            }
            return localeCode;
        }
    }
}
