/*
 * Connects IPdfExtraCommonSettings to the settings repository. A private factory creates a private
 * Settings subclass that keeps LastClosed under a key in the "IPdfExtraCommonSettings" category.
 * The extension methods hand that factory to each repository load and store, and change
 * subscriptions filter by the same category name. Property names map to storage keys for reads and
 * writes, and key names map back to property names for notifications, so a new property needs an
 * entry in both tables.
 */
#pragma warning disable

using QuareFen.Configuration.LocalStorageSettings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace PDFCommon.Settings
{
    public static class IPdfExtraCommonSettingsExtensions
    {
        private static ISettingsFactory<IPdfExtraCommonSettings> settingsFactory = new IPdfExtraCommonSettingsFactoryImpl();

        private class IPdfExtraCommonSettingsFactoryImpl : ISettingsFactory<IPdfExtraCommonSettings>
        {
            public IPdfExtraCommonSettings CreateSettings()
            {
                return new IPdfExtraCommonSettingsImpl();
            }
        }

        private class IPdfExtraCommonSettingsImpl : QuareFen.Configuration.LocalStorageSettings.Settings, IPdfExtraCommonSettings
        {
            /// <summary>
            /// Static initializers run in text order, so this field must stay above
            /// propertyNameToKey, whose CreateNewKey call reads it; if it were moved below, the key
            /// would be built with a null category.
            /// </summary>
            public static string CategoryName = "IPdfExtraCommonSettings";
            private static Dictionary<string, object> defaultValues = new Dictionary<string, object>()
      {
      };
            private static Dictionary<string, QuareFen.LocalStorage.Key> propertyNameToKey = new Dictionary<string, QuareFen.LocalStorage.Key>()
      {
      {"LastClosed", CreateNewKey("LastClosed")}
      };
            private static Dictionary<string, string> keyNameToPropertyName = new Dictionary<string, string>()
      {
      {"LastClosed", "LastClosed"}
      };

            private static QuareFen.LocalStorage.Key CreateNewKey(string name)
            {
                return new QuareFen.LocalStorage.Key(name, CategoryName);
            }

            public System.DateTime LastClosed
            {
                get
                {
                  return this.GetProperty<System.DateTime>("LastClosed");
                }
                set
                {
                  this.SetProperty<System.DateTime>(value, "LastClosed");
                }
            }

            /// <summary>
            /// defaultValues is empty, so each property falls back to default(T), which for
            /// LastClosed is DateTime.MinValue; any default added later must box exactly as T, or
            /// the unboxing cast throws InvalidCastException.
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
            /// The dictionary indexer throws KeyNotFoundException for a key name missing from the
            /// table.
            /// </summary>
            public static string GetPropertyName(string keyName)
            {
                return keyNameToPropertyName[keyName];
            }

            protected override QuareFen.LocalStorage.Key GetKey(string propertyName)
            {
                return propertyNameToKey[propertyName];
            }
        }
        /// <summary>
        /// The `as T` cast yields null instead of throwing when the loaded object is not a T.
        /// </summary>
        public static T Read<T>(this ISettingsRepository repository)
            where T : class, IPdfExtraCommonSettings
        {
            return repository.Load<IPdfExtraCommonSettings>(settingsFactory) as T;
        }

        public static T Read<T>(this ISettingsRepository repository, DataLoadingMode dataLoadingMode)
            where T : class, IPdfExtraCommonSettings
        {
            return repository.Load<IPdfExtraCommonSettings>(settingsFactory, dataLoadingMode) as T;
        }

        /// <summary>
        /// T only constrains the call. Select is lazy, so key names are translated while action
        /// enumerates them, and an unmapped key throws there, inside action.
        /// </summary>
        public static IDisposable SubscribeForNotifications<T>(this ISettingsRepository repository, Action<IEnumerable<string>> action, SynchronizationContext observeOnSynchronizationContext = null)
            where T : class, IPdfExtraCommonSettings
        {
            return repository.SubscribeForValueChanges(IPdfExtraCommonSettingsImpl.CategoryName,
                                                       (changedKeyNames) =>
                                                       {
                                                           action(changedKeyNames.Select(keyName => IPdfExtraCommonSettingsImpl.GetPropertyName(keyName)));
                                                       },
                                                       observeOnSynchronizationContext);
        }

        public static void Write(this ISettingsRepository repository, IPdfExtraCommonSettings settings)
        {
            repository.Store(settings, settingsFactory);
        }

        /// <summary>
        /// action gets the settings object the repository provides for the shared factory;
        /// dataLoadingMode is passed through unchanged.
        /// </summary>
        public static void Write(this ISettingsRepository repository, Action<IPdfExtraCommonSettings> action, DataLoadingMode dataLoadingMode)
        {
            repository.LoadAndStore(action, settingsFactory, dataLoadingMode);
        }

        public static void Write(this ISettingsRepository repository, Action<IPdfExtraCommonSettings> action)
        {
            repository.LoadAndStore(action, settingsFactory);
        }

        public static void ReadWriteAtomic(this ISettingsRepository repository, Action<IPdfExtraCommonSettings> action)
        {
            repository.LoadAndStoreAtomic(action, settingsFactory);
        }
    }

}

#pragma warning restore
