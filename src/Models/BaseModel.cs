/*
 * Defines SQLite row types. BaseModel gives each table an auto-incremented local key plus creation
 * and update timestamps, and MyShow, nested in DbModel, inherits these and adds the show's own
 * fields.
 */
using System;
using SQLite;

namespace TvSeriesBook.Models
{
    public class BaseModel
    {
        /// <summary>
        /// SQLite assigns LocalId on insert, and it is separate from MyShow's own id property.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int LocalId { get; set; }

        public DateTime CreatedAt { get; set; }

        public DateTime UpdatedAt { get; set; }
    }
    class DbModel
    {
        public class MyShow : BaseModel
        {
            public int id { get; set; }

            public string url { get; set; }

            public string name { get; set; }

            public string type { get; set; }

            public string language { get; set; }

            public string status { get; set; }

            /// <summary>
            /// Nullable, so a show without a runtime is stored as null rather than 0.
            /// </summary>
            public int? runtime { get; set; }

            public string premiered { get; set; }

            public int weight { get; set; }

            public string summary { get; set; }
        }
    }
}
