// Stand-in of the phone's app data folder: where the settings and database stand-ins keep their
// files. TVSERIESBOOK_DATA points it elsewhere (tests use a temporary folder).
using System;
using System.IO;

namespace Phone
{
    public static class AppData
    {
        public static string Folder
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("TVSERIESBOOK_DATA");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TvSeriesBook");
                }
                Directory.CreateDirectory(folder);
                return folder;
            }
        }
    }
}
