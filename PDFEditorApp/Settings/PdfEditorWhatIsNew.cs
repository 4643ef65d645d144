/*
 * Supplies the What's New base class with two URL format templates and a module name, all through
 * overrides. Both templates take four positional arguments, {0} to {3}. The second template
 * differs only by the extra haveNewVersion=1 query flag at the end.
 */
using MSAppNS;
using MSAppNS.NewFeatures;
using MSAppNS.TagManager.Providers.AppLinks;
using QuareFen.Wpf.Themes;
using OfficeSuite.Settings;

namespace PDFEditorApp.Settings;

public class PdfEditorWhatIsNew : WhatIsNewFeatures
{
    private const string urlTemplateFormat = "{0}/windows/{1}/whatsnew/?version={2}&lang={3}";

    private const string haveWhatIsNewUrlTemplateFormat = "{0}/windows/{1}/whatsnew/?version={2}&lang={3}&haveNewVersion=1";

    private const string PdfExtra = "pdf-extra";
    
    public PdfEditorWhatIsNew(
        IApplicationSettingsRepository applicationSettingsRepository,
        IApplicationThemesManager themesManager,
       IAppLinksConfigProvider appLinksProvider) : base(applicationSettingsRepository, themesManager, appLinksProvider)
    {
    }

    protected override string UrlTemplateFormat => urlTemplateFormat;
    
    protected override string HaveWhatIsNewUrlTemplateFormat => haveWhatIsNewUrlTemplateFormat;

    /// <summary>
    /// Returns the PdfExtra constant as the module name.
    /// </summary>
    protected override string ModuleName => PdfExtra;
}
