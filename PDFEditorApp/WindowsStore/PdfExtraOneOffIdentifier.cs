/*
 * Detects whether the running app is the one-off package. It gives UwpPackageIdentifier a set of
 * two package family names, a release one and a test one, and forwards Detect to it.
 */
using System.Collections.Generic;
using MSAppNS.WindowsStore;

namespace PDFEditorApp.WindowsStore
{
	public class PdfExtraOneOffIdentifier
	{
		private readonly UwpPackageIdentifier pdfExtraOneOffPackageIdentifier;
		private readonly HashSet<string> oneOffPackageFamilyNames =
			new HashSet<string>
			{
				Secrets.PdfExtraOneOffPackageFamilyName,
				Secrets.PdfExtraOneOffTestPackageFamilyName
			};

		public PdfExtraOneOffIdentifier()
		{
			// Field initializers run before the constructor body, so the set is already filled
			// when it is passed here.
			pdfExtraOneOffPackageIdentifier = new UwpPackageIdentifier(oneOffPackageFamilyNames);
		}

		public bool Detect()
		{
			return pdfExtraOneOffPackageIdentifier.Detect();
		}
	}
}
