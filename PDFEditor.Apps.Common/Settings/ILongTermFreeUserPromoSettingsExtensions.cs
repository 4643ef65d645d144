/*
 * Keeps the long-term-free-user promo's display counters in local storage. The factory builds a
 * fresh implementation object, whose four properties read and write values through keys made from
 * the property name and the category. Key objects are created once, in a static table, and looked
 * up by the same string each property passes. Callers are offered only a read and an atomic load,
 * change and store.
 */
#pragma warning disable

using QuareFen.Configuration.LocalStorageSettings;
using System;
using System.Collections.Generic;

namespace PDFEditor.Apps.Common.Settings
{
    /// <summary>
    /// Maps ILongTermFreeUserPromoSettings onto the local storage category
    /// "ILongTermFreeUserPromoSettings".
    /// </summary>
    public static class ILongTermFreeUserPromoSettingsExtensions
    {
        private static ISettingsFactory<ILongTermFreeUserPromoSettings> settingsFactory = new ILongTermFreeUserPromoSettingsFactoryImpl();

        private class ILongTermFreeUserPromoSettingsFactoryImpl : ISettingsFactory<ILongTermFreeUserPromoSettings>
        {
            public ILongTermFreeUserPromoSettings CreateSettings()
            {
                return new ILongTermFreeUserPromoSettingsImpl();
            }
        }

        /// <summary>
        /// With no defaults, a property never written reads as DateTime.MinValue or 0.
        /// </summary>
        private class ILongTermFreeUserPromoSettingsImpl : QuareFen.Configuration.LocalStorageSettings.Settings, ILongTermFreeUserPromoSettings
        {
            /// <summary>
            /// This field must stay above propertyNameToKey: static initializers run in textual
            /// order, and CreateNewKey reads CategoryName while that table is built, so moving it
            /// below would create keys with a null category.
            /// </summary>
            public static string CategoryName = "ILongTermFreeUserPromoSettings";
            /// <summary>
            /// Keys are made once here; each property's string must equal one of these names, or
            /// GetKey throws KeyNotFoundException on first access.
            /// </summary>
            private static Dictionary<string, QuareFen.LocalStorage.Key> propertyNameToKey = new Dictionary<string, QuareFen.LocalStorage.Key>()
      {
      {"LastDisplayed", CreateNewKey("LastDisplayed")},
      {"ViewsToday", CreateNewKey("ViewsToday")},
      {"DaysShownCurrentMonth", CreateNewKey("DaysShownCurrentMonth")},
      {"TotalDaysShown", CreateNewKey("TotalDaysShown")}
      };

            private static QuareFen.LocalStorage.Key CreateNewKey(string name)
            {
                return new QuareFen.LocalStorage.Key(name, CategoryName);
            }

            public System.DateTime LastDisplayed
            {
                get => this.GetProperty<System.DateTime>("LastDisplayed");
                set => this.SetProperty<System.DateTime>(value, "LastDisplayed");
            }

            public int ViewsToday
            {
                get => this.GetProperty<int>("ViewsToday");
                set => this.SetProperty<int>(value, "ViewsToday");
            }

            public int DaysShownCurrentMonth
            {
                get => this.GetProperty<int>("DaysShownCurrentMonth");
                set => this.SetProperty<int>(value, "DaysShownCurrentMonth");
            }

            public int TotalDaysShown
            {
                get => this.GetProperty<int>("TotalDaysShown");
                set => this.SetProperty<int>(value, "TotalDaysShown");
            }

            /// <summary>
            /// The property name is ignored; there are no per-property defaults.
            /// </summary>
            protected override T GetDefaultValue<T>(string propertyName)
            {
                return default(T);
            }

            /// <summary>
            /// Hands out the dictionary's own value collection, which holds four keys.
            /// </summary>
            protected override IReadOnlyCollection<QuareFen.LocalStorage.Key> GetKeys()
            {
                return propertyNameToKey.Values;
            }

            protected override QuareFen.LocalStorage.Key GetKey(string propertyName)
            {
                return propertyNameToKey[propertyName];
            }
        }

        /// <summary>
        /// Returns null unless the loaded object is a T; ILongTermFreeUserPromoSettings itself
        /// passes the cast.
        /// </summary>
        public static T Read<T>(this ISettingsRepository repository)
            where T : class, ILongTermFreeUserPromoSettings
        {
            return repository.Load<ILongTermFreeUserPromoSettings>(settingsFactory) as T;
        }

        /// <summary>
        /// Load, change and store as one step, as the display counters need.
        /// </summary>
        public static void ReadWriteAtomic(this ISettingsRepository repository, Action<ILongTermFreeUserPromoSettings> action)
        {
            repository.LoadAndStoreAtomic(action, settingsFactory);
        }
    }

}

#pragma warning restore
