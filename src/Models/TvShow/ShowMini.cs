using SQLite;

namespace TvSeriesBook.Models.TvShow
{
    /// <summary>
    /// A row of the offline catalogue of all shows, used for the search suggestions.
    /// </summary>
    public class ShowMini
    {
        [PrimaryKey, AutoIncrement]
        public int idLocal { get; set; }

        public int id { get; set; }

        public string name { get; set; }

        [Ignore]
        public Rating rating { get; set; } = new Rating();

        [Ignore]
        public Image image { get; set; }

        public double avgrating { get; set; }

        public string medium { get; set; }

        public string original { get; set; }
    }
}
