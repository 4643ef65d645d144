/*
 * File-menu drop-down entry for help, built with a fixed ContactSupport identifier, an automation
 * id and a title resource key. Its icon key and drop-down content come from application resources.
 */
using System.Windows;

namespace PDFCommon.FileMenu
{
    public class HelpFileMenuItem : MSAppNS.Controls.FileMenuWindow.ViewModels.DropDownFileMenuItem
    {
        private const string ContactSupportAutomationId = "menuFileContactSupport";
        private const string HelpTitleResourceKey = "miStartFileMenuHelp";
        public HelpFileMenuItem() : this(ContactSupportAutomationId, HelpTitleResourceKey)
        {
        }

        public HelpFileMenuItem(string automationId, string titleResourceKey) 
            : base("ContactSupport", automationId, titleResourceKey)
        {

        }

        public override string ImageResourceKey => "HelpWhite";

        /// <summary>
        /// FindResource throws if the key is absent, and the lookup is repeated on every read of
        /// this property.
        /// </summary>
        public override FrameworkElement DropDownContent => (FrameworkElement)(Application.Current.FindResource("HelpDropDownContent"));
    }
}
