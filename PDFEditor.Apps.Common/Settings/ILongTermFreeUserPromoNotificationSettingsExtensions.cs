/*
 * Connects ILongTermFreeUserPromoNotificationSettings to the settings repository for a single
 * value, LastDisplayed. The private factory yields a private Settings subclass whose key sits in
 * the "ILongTermFreeUserPromoNotificationSettings" category. The Read, Write and ReadWriteAtomic
 * extensions give that factory to the repository, while SubscribeForNotifications listens on the
 * category name and reports property names. The two name tables are each other's inverse and must
 * stay in step.
 */
#pragma warning disable

using QuareFen.Configuration.LocalStorageSettings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace PDFEditor.Apps.Common.Settings
{
    public static class ILongTermFreeUserPromoNotificationSettingsExtensions
    {
        private static ISettingsFactory<ILongTermFreeUserPromoNotificationSettings> settingsFactory = new ILongTermFreeUserPromoNotificationSettingsFactoryImpl();

        private class ILongTermFreeUserPromoNotificationSettingsFactoryImpl : ISettingsFactory<ILongTermFreeUserPromoNotificationSettings>
        {
            public ILongTermFreeUserPromoNotificationSettings CreateSettings()
            {
                return new ILongTermFreeUserPromoNotificationSettingsImpl();
            }
        }

        private class ILongTermFreeUserPromoNotificationSettingsImpl : QuareFen.Configuration.LocalStorageSettings.Settings, ILongTermFreeUserPromoNotificationSettings
        {
            /// <summary>
            /// Must be declared before propertyNameToKey, because static initializers run top to
            /// bottom and CreateNewKey reads this field while that table is built.
            /// </summary>
            public static string CategoryName = "ILongTermFreeUserPromoNotificationSettings";
            private static Dictionary<string, object> defaultValues = new Dictionary<string, object>()
      {
      };
            private static Dictionary<string, QuareFen.LocalStorage.Key> propertyNameToKey = new Dictionary<string, QuareFen.LocalStorage.Key>()
      {
      {"LastDisplayed", CreateNewKey("LastDisplayed")}
      };
            private static Dictionary<string, string> keyNameToPropertyName = new Dictionary<string, string>()
      {
      {"LastDisplayed", "LastDisplayed"}
      };

            private static QuareFen.LocalStorage.Key CreateNewKey(string name)
            {
                return new QuareFen.LocalStorage.Key(name, CategoryName);
            }

            public System.DateTime LastDisplayed
            {
                get
                {
                  return this.GetProperty<System.DateTime>("LastDisplayed");
                }
                set
                {
                  this.SetProperty<System.DateTime>(value, "LastDisplayed");
                }
            }

            /// <summary>
            /// Nothing is registered in defaultValues, so a lookup here returns default(T); for
            /// LastDisplayed that is DateTime.MinValue, a date that never matches today.
            /// </summary>
            protected override T GetDefaultValue<T>(string propertyName)
            {
                object defaultValue;

                if (defaultValues.TryGetValue(propertyName, out defaultValue))
                {
                    return (T)defaultValue;
                }

                return default(T);
            }

            protected override IReadOnlyCollection<QuareFen.LocalStorage.Key> GetKeys()
            {
                return propertyNameToKey.Values;
            }

            /// <summary>
            /// Called from the notification lambda below; an unknown key name makes the dictionary
            /// indexer throw KeyNotFoundException.
            /// </summary>
            public static string GetPropertyName(string keyName)
            {
                return keyNameToPropertyName[keyName];
            }

            /// <summary>
            /// Same lookup in the other direction; a property name not in propertyNameToKey throws
            /// KeyNotFoundException.
            /// </summary>
            protected override QuareFen.LocalStorage.Key GetKey(string propertyName)
            {
                return propertyNameToKey[propertyName];
            }
        }
        public static T Read<T>(this ISettingsRepository repository)
            where T : class, ILongTermFreeUserPromoNotificationSettings
        {
            // When the loaded object is not a T, `as` returns null rather than throwing.
            return repository.Load<ILongTermFreeUserPromoNotificationSettings>(settingsFactory) as T;
        }

        public static T Read<T>(this ISettingsRepository repository, DataLoadingMode dataLoadingMode)
            where T : class, ILongTermFreeUserPromoNotificationSettings
        {
            return repository.Load<ILongTermFreeUserPromoNotificationSettings>(settingsFactory, dataLoadingMode) as T;
        }

        public static IDisposable SubscribeForNotifications<T>(this ISettingsRepository repository, Action<IEnumerable<string>> action, SynchronizationContext observeOnSynchronizationContext = null)
            where T : class, ILongTermFreeUserPromoNotificationSettings
        {
            // The generic T is not used beyond its constraint; changes are matched by CategoryName
            // alone.
            return repository.SubscribeForValueChanges(ILongTermFreeUserPromoNotificationSettingsImpl.CategoryName,
                                                       (changedKeyNames) =>
                                                       {
                                                           // Select defers the lookup until action enumerates
                                                           // the names, so a key missing from
                                                           // keyNameToPropertyName throws during that
                                                           // enumeration, and each enumeration repeats the
                                                           // lookups.
                                                           action(changedKeyNames.Select(keyName => ILongTermFreeUserPromoNotificationSettingsImpl.GetPropertyName(keyName)));
                                                       },
                                                       observeOnSynchronizationContext);
        }

        public static void Write(this ISettingsRepository repository, ILongTermFreeUserPromoNotificationSettings settings)
        {
            // Hands the caller's instance and the shared factory to the repository.
            repository.Store(settings, settingsFactory);
        }

        public static void Write(this ISettingsRepository repository, Action<ILongTermFreeUserPromoNotificationSettings> action, DataLoadingMode dataLoadingMode)
        {
            // action works on the settings object the repository supplies for settingsFactory;
            // dataLoadingMode goes to the repository unchanged.
            repository.LoadAndStore(action, settingsFactory, dataLoadingMode);
        }

        public static void Write(this ISettingsRepository repository, Action<ILongTermFreeUserPromoNotificationSettings> action)
        {
            repository.LoadAndStore(action, settingsFactory);
        }

        public static void ReadWriteAtomic(this ISettingsRepository repository, Action<ILongTermFreeUserPromoNotificationSettings> action)
        {
            repository.LoadAndStoreAtomic(action, settingsFactory);
        }
    }

}

#pragma warning restore
