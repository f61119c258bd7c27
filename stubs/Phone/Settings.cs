// Stand-in for the Plugin.Settings library (not the real one): the phone's preferences, kept as
// a JSON file in the app data folder. Dates are kept in UTC.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// Only int, bool and DateTime values are covered here, with no fileName argument; the
    /// library's ISettings also handles string, long, double, decimal, float and Guid values, takes
    /// an optional fileName, and has Remove and Clear.
    /// </summary>
    public interface ISettings
    {
        bool Contains(string key);

        int GetValueOrDefault(string key, int defaultValue);

        bool GetValueOrDefault(string key, bool defaultValue);

        DateTime GetValueOrDefault(string key, DateTime defaultValue);

        bool AddOrUpdateValue(string key, int value);

        bool AddOrUpdateValue(string key, bool value);

        bool AddOrUpdateValue(string key, DateTime value);
    }
}

namespace Plugin.Settings
{
    using Plugin.Settings.Abstractions;

    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();
    }

    class FileSettings : ISettings
    {
        readonly object _gate = new object();
        readonly DataContractJsonSerializer _serializer = new DataContractJsonSerializer(typeof(Dictionary<string, string>),
            new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true });

        string FilePath => Path.Combine(Phone.AppData.Folder, "settings.json");

        public bool Contains(string key) => Read().ContainsKey(key);

        public int GetValueOrDefault(string key, int defaultValue) =>
            Read().TryGetValue(key, out var v) ? int.Parse(v) : defaultValue;

        public bool GetValueOrDefault(string key, bool defaultValue) =>
            Read().TryGetValue(key, out var v) ? bool.Parse(v) : defaultValue;

        public DateTime GetValueOrDefault(string key, DateTime defaultValue) =>
            Read().TryGetValue(key, out var v) ? new DateTime(long.Parse(v), DateTimeKind.Utc) : defaultValue;

        public bool AddOrUpdateValue(string key, int value) => Write(key, value.ToString());

        public bool AddOrUpdateValue(string key, bool value) => Write(key, value.ToString());

        public bool AddOrUpdateValue(string key, DateTime value) => Write(key, value.ToUniversalTime().Ticks.ToString());

        Dictionary<string, string> Read()
        {
            lock (_gate)
            {
                if (!File.Exists(FilePath))
                {
                    return new Dictionary<string, string>();
                }
                using (var stream = File.OpenRead(FilePath))
                {
                    return (Dictionary<string, string>)_serializer.ReadObject(stream);
                }
            }
        }

        bool Write(string key, string value)
        {
            lock (_gate)
            {
                var values = Read();
                values[key] = value;
                using (var stream = File.Create(FilePath))
                {
                    _serializer.WriteObject(stream, values);
                }
                return true;
            }
        }
    }
}
