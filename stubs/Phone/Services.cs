// Stand-ins for small outside libraries (not the real ones): Plugin.Multilingual (the phone's
// language), Syncfusion.Licensing (records the key; it never reports a licence),
// Microsoft.AppCenter (prints which services were started) and Plugin.MtSql (sqlite-net
// connections on a file in the app data folder).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using SQLite;

namespace Plugin.Multilingual
{
    public interface IMultilingual
    {
        CultureInfo CurrentCultureInfo { get; }
    }

    public static class CrossMultilingual
    {
        public static IMultilingual Current { get; } = new DeviceLanguage();

        class DeviceLanguage : IMultilingual
        {
            public CultureInfo CurrentCultureInfo => CultureInfo.CurrentUICulture;
        }
    }
}

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        static string _key;

        public static void RegisterLicense(string licenseKey)
        {
            _key = licenseKey;
        }
    }
}

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
            Console.WriteLine($"[appcenter] started: {string.Join(", ", services.Select(s => s.Name))}");
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
    }
}

namespace MarcTron.Plugin
{
    public interface IMtSql
    {
        SQLiteConnection GetConnection(string dbName);

        SQLiteAsyncConnection GetConnectionAsync(string dbName);
    }

    public static class MtSql
    {
        public static IMtSql Current { get; } = new FileSql();

        class FileSql : IMtSql
        {
            public SQLiteConnection GetConnection(string dbName) => new SQLiteConnection(Path.Combine(Phone.AppData.Folder, dbName));

            public SQLiteAsyncConnection GetConnectionAsync(string dbName) => new SQLiteAsyncConnection(Path.Combine(Phone.AppData.Folder, dbName));
        }
    }
}
