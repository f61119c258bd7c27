using System;
using System.Collections.Generic;
using SQLite;

namespace TvSeriesBook.Models.TvShow
{
    /// <summary>
    /// A show as TVmaze sends it and as the followed list stores it; the nested JSON parts are not
    /// stored, their values are copied into the flat columns.
    /// </summary>
    public class Show
    {
        [PrimaryKey, AutoIncrement]
        public int idLocal { get; set; }

        public int id { get; set; }

        public string url { get; set; }

        public string name { get; set; }

        public string type { get; set; }

        public string language { get; set; }

        [Ignore]
        public List<string> genres { get; set; } = new List<string>();

        public string status { get; set; }

        public int? runtime { get; set; }

        public DateTime? premiered { get; set; }

        [Ignore]
        public Rating rating { get; set; } = new Rating();

        [Ignore]
        public Image image { get; set; }

        public string summary { get; set; }

        public int? updated { get; set; }

        [Ignore]
        public Links _links { get; set; }

        public string medium { get; set; }

        public string original { get; set; }

        public double avgrating { get; set; }

        public string mygenres { get; set; }

        public bool isPreferred { get; set; }

        public bool IsCollapsed { get; set; }

        public int tmp_seen { get; set; }

        public int tmp_total { get; set; }

        public DateTime? tmp_nextairdate { get; set; }
    }
}
