/*
 * Holds the win-back settings with a few defaults. The threshold days fall back only on exactly
 * zero, so negative values are kept.
 */
namespace PDFEditorApp.TagManager.Configurations;

public class WinBackConfiguration
{
    public WinBackConfiguration(
        bool isEnabled,
        int freeTrialThresholdDays,
        int daysBeforeExpirationThreshold,
        int daysBetweenViews,
        int? maxViews,
        int? maxViewsPerDay)
    {
        IsEnabled = isEnabled;
        
        // For example, 0 becomes 15 days, while -3 is kept as -3. DaysBeforeExpirationThreshold
        // works the same way, with 0 becoming 14.
        FreeTrialThresholdDays = freeTrialThresholdDays != 0
            ? freeTrialThresholdDays
            : 15;
        
        DaysBeforeExpirationThreshold = daysBeforeExpirationThreshold != 0
            ? daysBeforeExpirationThreshold
            : 14;
        
        // Stored as given, so 0 and negative values are kept.
        DaysBetweenViews = daysBetweenViews;
        
        // Null becomes 50 and 1 respectively. An explicit 0 is kept for both.
        MaxViews = maxViews ?? 50;
        
        MaxViewsPerDay = maxViewsPerDay ?? 1;
    }
    
    public bool IsEnabled { get; }
    public int FreeTrialThresholdDays { get; }
    public int DaysBeforeExpirationThreshold { get; }
    public int DaysBetweenViews { get; }
    public int MaxViews { get; }
    public int MaxViewsPerDay { get; }
}
