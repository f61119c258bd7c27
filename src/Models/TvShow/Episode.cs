using System;
using SQLite;

namespace TvSeriesBook.Models.TvShow
{
    /// <summary>
    /// An episode as TVmaze sends it; locally it belongs to the show row ShowIdLocal and carries
    /// the seen flag.
    /// </summary>
    public class Episode
    {
        [PrimaryKey, AutoIncrement]
        public int IdLocal { get; set; }

        public int ShowIdLocal { get; set; }

        public bool Visto { get; set; }

        public int id { get; set; }

        public string url { get; set; }

        public string name { get; set; }

        public int season { get; set; }

        public int number { get; set; }

        public DateTime? airdate { get; set; }

        public string airtime { get; set; }

        public DateTime? airstamp { get; set; }

        public int? runtime { get; set; }

        [Ignore]
        public Image image { get; set; }

        public string medium { get; set; }

        public string original { get; set; }

        public string summary { get; set; }

        /// <summary>
        /// True when the remote episode differs in any value the app shows.
        /// </summary>
        public bool NeedUpdate(Episode remote)
        {
            return name != remote.name || season != remote.season || number != remote.number ||
                   airdate != remote.airdate || airtime != remote.airtime || airstamp != remote.airstamp ||
                   runtime != remote.runtime || summary != remote.summary || url != remote.url ||
                   medium != remote.image?.medium || original != remote.image?.original;
        }

        /// <summary>
        /// Takes the remote values; the local key, the show and the seen state stay.
        /// </summary>
        public void Clone(Episode remote)
        {
            id = remote.id;
            url = remote.url;
            name = remote.name;
            season = remote.season;
            number = remote.number;
            airdate = remote.airdate;
            airtime = remote.airtime;
            airstamp = remote.airstamp;
            runtime = remote.runtime;
            summary = remote.summary;
            medium = remote.image?.medium;
            original = remote.image?.original;
        }
    }
}
