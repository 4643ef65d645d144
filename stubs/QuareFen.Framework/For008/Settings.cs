/*
 * Stand-in for the maker's local-storage settings (QuareFen.LocalStorage,
 * QuareFen.Configuration.LocalStorageSettings, OfficeSuite.Settings): typed settings objects over
 * a key/value store kept in a JSON file, with change notifications to the subscribers of a
 * category in this process.
 */
using System.Text.Json;
using QuareFen.LocalStorage;

namespace QuareFen.LocalStorage
{
    public sealed record Key(string Name, string Category)
    {
        internal string Path => Category + "/" + Name;
    }
}

namespace QuareFen.Configuration.LocalStorageSettings
{
    /// <summary>
    /// The stand-in reads every value of a settings object when it is loaded.
    /// </summary>
    public enum DataLoadingMode
    {
        Immediately,
    }

    public interface ISettingsFactory<T>
    {
        T CreateSettings();
    }

    /// <summary>
    /// Values are kept as JSON text per key; a property never stored reads as its default.
    /// </summary>
    public abstract class Settings
    {
        internal readonly Dictionary<Key, string> Values = new();
        internal readonly HashSet<Key> Changed = new();

        protected T GetProperty<T>(string propertyName)
        {
            return Values.TryGetValue(GetKey(propertyName), out var json)
                ? JsonSerializer.Deserialize<T>(json)
                : GetDefaultValue<T>(propertyName);
        }

        protected void SetProperty<T>(T value, string propertyName)
        {
            var key = GetKey(propertyName);
            Values[key] = JsonSerializer.Serialize(value);
            Changed.Add(key);
        }

        internal IReadOnlyCollection<Key> Keys => GetKeys();

        protected abstract T GetDefaultValue<T>(string propertyName);

        protected abstract IReadOnlyCollection<Key> GetKeys();

        protected abstract Key GetKey(string propertyName);
    }

    public interface ISettingsRepository
    {
        T Load<T>(ISettingsFactory<T> factory, DataLoadingMode dataLoadingMode = DataLoadingMode.Immediately);

        void Store<T>(T settings, ISettingsFactory<T> factory);

        void LoadAndStore<T>(Action<T> action, ISettingsFactory<T> factory, DataLoadingMode dataLoadingMode = DataLoadingMode.Immediately);

        void LoadAndStoreAtomic<T>(Action<T> action, ISettingsFactory<T> factory);

        IDisposable SubscribeForValueChanges(string category, Action<IEnumerable<string>> action, SynchronizationContext observeOnSynchronizationContext = null);
    }

    /// <summary>
    /// One JSON file of "category/name" entries; Store writes the changed values and tells the
    /// category's subscribers which key names changed.
    /// </summary>
    public class SettingsRepository : ISettingsRepository
    {
        private readonly object sync = new();
        private readonly string filePath;
        private readonly Dictionary<string, string> store;
        private readonly List<(string Category, Action<IEnumerable<string>> Action, SynchronizationContext Context)> subscribers = new();

        public SettingsRepository(string filePath)
        {
            this.filePath = filePath;
            store = File.Exists(filePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(filePath))
                : new Dictionary<string, string>();
        }

        public T Load<T>(ISettingsFactory<T> factory, DataLoadingMode dataLoadingMode = DataLoadingMode.Immediately)
        {
            var settings = factory.CreateSettings();
            var values = (Settings)(object)settings;
            lock (sync)
            {
                foreach (var key in values.Keys)
                {
                    if (store.TryGetValue(key.Path, out var json))
                        values.Values[key] = json;
                }
            }

            return settings;
        }

        public void Store<T>(T settings, ISettingsFactory<T> factory)
        {
            var values = (Settings)(object)settings;
            List<Key> changed;
            List<(string Category, Action<IEnumerable<string>> Action, SynchronizationContext Context)> targets;
            lock (sync)
            {
                changed = values.Changed.ToList();
                foreach (var key in changed)
                    store[key.Path] = values.Values[key];

                values.Changed.Clear();
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath))!);
                File.WriteAllText(filePath, JsonSerializer.Serialize(store));
                targets = subscribers.ToList();
            }

            foreach (var group in changed.GroupBy(key => key.Category))
            {
                var names = group.Select(key => key.Name).ToList();
                foreach (var subscriber in targets.Where(s => s.Category == group.Key))
                {
                    if (subscriber.Context != null)
                        subscriber.Context.Post(_ => subscriber.Action(names), null);
                    else
                        subscriber.Action(names);
                }
            }
        }

        public void LoadAndStore<T>(Action<T> action, ISettingsFactory<T> factory, DataLoadingMode dataLoadingMode = DataLoadingMode.Immediately)
        {
            var settings = Load(factory, dataLoadingMode);
            action(settings);
            Store(settings, factory);
        }

        public void LoadAndStoreAtomic<T>(Action<T> action, ISettingsFactory<T> factory)
        {
            lock (sync)
            {
                LoadAndStore(action, factory);
            }
        }

        public IDisposable SubscribeForValueChanges(string category, Action<IEnumerable<string>> action, SynchronizationContext observeOnSynchronizationContext = null)
        {
            var subscriber = (category, action, observeOnSynchronizationContext);
            lock (sync)
            {
                subscribers.Add(subscriber);
            }

            return new Subscription(() =>
            {
                lock (sync)
                {
                    subscribers.Remove(subscriber);
                }
            });
        }

        private sealed class Subscription(Action dispose) : IDisposable
        {
            public void Dispose() => dispose();
        }
    }
}

namespace OfficeSuite.Settings
{
    using QuareFen.Configuration.LocalStorageSettings;

    /// <summary>
    /// Settings shared by every app of the suite.
    /// </summary>
    public interface ISharedSettingsRepository : ISettingsRepository
    {
    }

    /// <summary>
    /// Settings of one app.
    /// </summary>
    public interface IApplicationSettingsRepository : ISettingsRepository
    {
    }

    public class SharedSettingsRepository(string filePath) : SettingsRepository(filePath), ISharedSettingsRepository
    {
    }

    public class ApplicationSettingsRepository(string filePath) : SettingsRepository(filePath), IApplicationSettingsRepository
    {
    }
}
