namespace QuareFen.Notifications.Serialization
{
    using global::QuareFen.Notifications.Notifications.Status;
    using global::QuareFen.Notifications.TrialExpiredNotification;
    using global::System.Collections.Generic;
    using global::System.Text.Json.Serialization;

    [JsonSerializable(typeof(Dictionary<string, ActionNotificationStatusData>))]
    [JsonSerializable(typeof(Dictionary<string, TrialExpiredNotificationData>))]
    public partial class JsonSourceGenerationContext : JsonSerializerContext
    {
    }
}
