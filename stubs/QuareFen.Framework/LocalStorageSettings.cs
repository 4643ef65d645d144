/*
 * Stand-in for the maker's local-storage settings (QuareFen.LocalStorage,
 * QuareFen.Configuration.LocalStorageSettings, OfficeSuite.Settings): typed settings objects over
 * a key/value store kept in a JSON file that the suite's processes share, with change
 * notifications to the subscribers of a category, for changes made here or by another process.
 */
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using QuareFen.Core;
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
    /// One JSON file of "category/name" entries, shared by every process that opens it: a load
    /// reads the file as it is now, a store writes only the keys it changed, each under a
    /// cross-process lock, and the category's subscribers are told which key names changed, by
    /// this process's store at once and by another's when the file changes.
    /// </summary>
    public class SettingsRepository : ISettingsRepository, IDisposable
    {
        private readonly object sync = new();
        private readonly string filePath;
        private readonly CrossProcessSynchronizationMutex fileLock;
        private Dictionary<string, string> store;
        private FileSystemWatcher watcher;
        private readonly List<(string Category, Action<IEnumerable<string>> Action, SynchronizationContext Context)> subscribers = new();

        public SettingsRepository(string filePath)
        {
            this.filePath = Path.GetFullPath(filePath);
            fileLock = new CrossProcessSynchronizationMutex("QuareFenSettings-" + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(this.filePath))));
            store = Locked(ReadFile);
        }

        public T Load<T>(ISettingsFactory<T> factory, DataLoadingMode dataLoadingMode = DataLoadingMode.Immediately)
        {
            var settings = factory.CreateSettings();
            var values = (Settings)(object)settings;
            var current = Locked(ReadFile);
            foreach (var key in values.Keys)
            {
                if (current.TryGetValue(key.Path, out var json))
                    values.Values[key] = json;
            }

            return settings;
        }

        public void Store<T>(T settings, ISettingsFactory<T> factory)
        {
            var values = (Settings)(object)settings;
            Refresh(current =>
            {
                foreach (var key in values.Changed)
                    current[key.Path] = values.Values[key];
            });
            values.Changed.Clear();
        }

        public void LoadAndStore<T>(Action<T> action, ISettingsFactory<T> factory, DataLoadingMode dataLoadingMode = DataLoadingMode.Immediately)
        {
            var settings = Load(factory, dataLoadingMode);
            action(settings);
            Store(settings, factory);
        }

        public void LoadAndStoreAtomic<T>(Action<T> action, ISettingsFactory<T> factory)
        {
            Locked(() =>
            {
                LoadAndStore(action, factory);
                return true;
            });
        }

        public IDisposable SubscribeForValueChanges(string category, Action<IEnumerable<string>> action, SynchronizationContext observeOnSynchronizationContext = null)
        {
            var subscriber = (category, action, observeOnSynchronizationContext);
            lock (sync)
            {
                subscribers.Add(subscriber);
                if (watcher == null)
                {
                    // Another process's store changes the file; what changed is worked out from it.
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath)!);
                    watcher = new FileSystemWatcher(Path.GetDirectoryName(filePath)!, Path.GetFileName(filePath));
                    watcher.Changed += (_, _) => Refresh();
                    watcher.Created += (_, _) => Refresh();
                    watcher.EnableRaisingEvents = true;
                }
            }

            return new Subscription(() =>
            {
                lock (sync)
                {
                    subscribers.Remove(subscriber);
                }
            });
        }

        public void Dispose()
        {
            watcher?.Dispose();
            fileLock.Dispose();
        }

        private T Locked<T>(Func<T> read)
        {
            fileLock.WaitOne(Timeout.Infinite);
            try
            {
                return read();
            }
            finally
            {
                fileLock.ReleaseMutex();
            }
        }

        private Dictionary<string, string> ReadFile() => File.Exists(filePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(filePath))
            : new Dictionary<string, string>();

        /// <summary>
        /// Reads the file, writes this process's change into it if there is one, and tells the
        /// subscribers of each category the names whose values differ from those last seen here.
        /// </summary>
        private void Refresh(Action<Dictionary<string, string>> change = null)
        {
            Dictionary<string, string> seen = null;
            var current = Locked(() =>
            {
                var values = ReadFile();
                if (change != null)
                {
                    change(values);
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath)!);
                    File.WriteAllText(filePath, JsonSerializer.Serialize(values));
                }

                (seen, store) = (store, values);
                return values;
            });
            var changed = current.Keys.Union(seen.Keys)
                .Where(path => !current.TryGetValue(path, out var value) || !seen.TryGetValue(path, out var before) || value != before)
                .Select(path => path.Split('/', 2));
            List<(string Category, Action<IEnumerable<string>> Action, SynchronizationContext Context)> targets;
            lock (sync)
            {
                targets = subscribers.ToList();
            }

            foreach (var group in changed.GroupBy(key => key[0], key => key[1]))
            {
                var names = group.ToList();
                foreach (var subscriber in targets.Where(s => s.Category == group.Key))
                {
                    if (subscriber.Context != null)
                        subscriber.Context.Post(_ => subscriber.Action(names), null);
                    else
                        subscriber.Action(names);
                }
            }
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
