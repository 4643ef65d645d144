/*
 * Tells whether a feature is locked for the user: conversion and form editing follow what the
 * user's mode supports; every other premium feature is locked unless the user is premium.
 */
using MSAppNS.AppLocking.Interfaces;
using MSAppNS.AppMode;
using PDFEditor.Apps.Common.AppMode;

namespace PDFEditorApp.LockedFeatures
{
    public class PdfExtraFeatureLocker : IFeatureLocker
    {
        private readonly IApplicationMode applicationMode;

        public PdfExtraFeatureLocker(IApplicationMode applicationMode)
        {
            this.applicationMode = applicationMode;
        }

        public bool IsLocked(string featureId) => featureId switch
        {
            "OSP-W-PDF-EXTRA-CONVERT" => !applicationMode.IsPdfConvertSupported,
            PdfExtraPremiumFeatureConstants.PdfExtraEditForms => !applicationMode.IsEditFormsPdfSupported,
            _ => !applicationMode.IsPremium,
        };
    }
}
