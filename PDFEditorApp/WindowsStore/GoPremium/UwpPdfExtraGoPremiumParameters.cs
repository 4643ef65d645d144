/*
 * What the Store go-premium wizard is opened for: the locked feature or tip that led to it, the
 * analytics flow, and an optional discount code.
 */
using MSAppNS.Utils.Analytics;
using MSAppNS.DialogServices;

namespace PDFEditorApp.WindowsStore.GoPremium
{
	public class UwpPdfExtraGoPremiumParameters : IDialogParameters
	{
		public UwpPdfExtraGoPremiumParameters(string featureId, GA4UserFlowData userFlowData, string discountCode)
		{
			FeatureId = featureId;
			UserFlowData = userFlowData;
			DiscountCode = discountCode;
		}

		public string FeatureId { get; }
		public GA4UserFlowData UserFlowData { get; }
		public string DiscountCode { get; }
	}
}
