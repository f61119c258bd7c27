/*
 * Plain classes that mirror nested parts of the web service's JSON replies, with lower-case
 * property names matching the JSON keys. They nest by reference: Links groups Href entries,
 * Embedded holds a Show and a Character, and the root types pair a Person or credit with them.
 * None carries logic.
 */
namespace TvSeriesBook.Models.TvShow
{
    public class Image
    {
        /// <summary>
        /// Episode.Clone copies these values into its own medium and original columns, since Image
        /// is not stored as a column.
        /// </summary>
        public string medium { get; set; }

        public string original { get; set; }
    }

    public class Rating
    {
        /// <summary>
        /// Nullable, so a JSON null average stays null instead of becoming zero.
        /// </summary>
        public double? average { get; set; }
    }

    public class Href
    {
        public string href { get; set; }
    }

    public class Links
    {
        public Href self { get; set; }

        /// <summary>
        /// Either link stays null when the reply has no such key.
        /// </summary>
        public Href previousepisode { get; set; }

        public Href nextepisode { get; set; }

        public Href show { get; set; }

        public Href character { get; set; }
    }

    public class Character
    {
        public int id { get; set; }

        public string url { get; set; }

        public string name { get; set; }

        public Image image { get; set; }
    }

    public class Person
    {
        public int id { get; set; }

        public string url { get; set; }

        public string name { get; set; }

        public Image image { get; set; }
    }

    /// <summary>
    /// One result of the show search.
    /// </summary>
    public class TvShowRoot
    {
        public double score { get; set; }

        public Show show { get; set; }
    }

    /// <summary>
    /// One role of a show's cast.
    /// </summary>
    public class CastRoot
    {
        public Person person { get; set; }

        public Character character { get; set; }

        public bool self { get; set; }

        public bool voice { get; set; }
    }

    public class Embedded
    {
        public Show show { get; set; }

        public Character character { get; set; }
    }

    /// <summary>
    /// One cast credit of an actor, with the show and the character embedded.
    /// </summary>
    public class SeriePerActor
    {
        public bool self { get; set; }

        public bool voice { get; set; }

        /// <summary>
        /// The leading underscore of _links and _embedded matches the JSON key names.
        /// </summary>
        public Links _links { get; set; }

        public Embedded _embedded { get; set; }
    }
}
