/*
 * Holds two shared SQLite connections, one synchronous and one asynchronous, both opened on the
 * same database file, and writes shows, episodes and mini show records through them. InitializeDb
 * must run before any other member, because every other method reads the static connection fields,
 * which stay null until then. Before inserting, the save methods copy nested image and rating
 * values into flat columns. Episode sync compares a remote list with the episodes stored locally
 * (read through LocalData): it inserts unknown episodes and updates changed ones. SyncSerie copies
 * selected remote fields onto an existing local show.
 */
using MarcTron.Plugin;
using System.Collections.Generic;
using System.Linq;
using TvSeriesBook.Models.TvShow;

namespace TvSeriesBook.Helper
{
    public class SqlHelper
    {
        /// <summary>
        /// Both fields are set once by InitializeDb and then used by all other methods; until then
        /// they are null.
        /// </summary>
        public static SQLite.SQLiteConnection Sfdb;      
        public static SQLite.SQLiteAsyncConnection SfdbAsync;

        public static void InitializeDb()
        {
            Sfdb = MtSql.Current.GetConnection("database.db3");
            SfdbAsync = MtSql.Current.GetConnectionAsync("database.db3");          
          
            // sqlite-net CreateTable creates a table only when it is missing, so this is safe to
            // repeat on every start.
            Sfdb.CreateTable<Show>();
            Sfdb.CreateTable<Episode>();
            Sfdb.CreateTable<ShowMini>();
        }

        /// <summary>
        /// Returns idLocal after either an Update or an Insert; a value of 0 is treated as "not yet
        /// stored".
        /// </summary>
        public static int SaveShow(Show show)
        {
            if (show.idLocal != 0 && Sfdb.Table<Show>().Any(x => x.idLocal == show.idLocal))
            {
                // The update path returns early, so image, rating and genre flattening runs only
                // for new rows.
                Sfdb.Update(show);
                return show.idLocal;
            }
            if (show.image != null)
            {
                show.medium = show.image.medium;
                show.original = show.image.original;
            }

            // avgrating is assigned only when the average has a value; otherwise it keeps what the
            // object already held.
            if (show.rating.average.HasValue)
            {
                show.avgrating = show.rating.average.Value;
            }

            // Appends each genre plus a comma to any existing mygenres, e.g. ["Drama","Crime"]
            // gives "Drama,Crime," and then "Drama,Crime" after the trim below.
            if (show.genres.Count > 0)
            {
                bool hasgenres = false;
                foreach (var item in show.genres)
                {
                    show.mygenres = show.mygenres + item + ",";
                    hasgenres = true;
                }
                if (hasgenres)
                {
                    // Drops the single trailing comma added by the last loop pass.
                    show.mygenres = show.mygenres.Substring(0, show.mygenres.Length - 1);
                }
            }
            Sfdb.Insert(show);
            return show.idLocal;
        }

        /// <summary>
        /// A null list means nothing to sync and returns at once. A local match needs both the
        /// episode id and ShowIdLocal to agree.
        /// </summary>
        internal static void SyncEpisodes(int showIdLocal, List<Episode> episodeList)
        {
            if(episodeList == null)
            {
                return;
            }

            // The local list is read once, before the loop; episodes inserted in this call are not
            // added to it.
            var localList = LocalData.GetEpisodes(showIdLocal);
            
            foreach (var remoteEpisode in episodeList)
            {              
                if (!localList.Exists(x =>x.id == remoteEpisode.id && x.ShowIdLocal == showIdLocal))
                {
                    // A new episode is attached to the local show and starts as not watched.
                    remoteEpisode.ShowIdLocal = showIdLocal;
                    remoteEpisode.Visto = false;

                    if (remoteEpisode.image != null)
                    {
                        remoteEpisode.medium = remoteEpisode.image.medium;
                        remoteEpisode.original = remoteEpisode.image.original;
                    }

                    Sfdb.Insert(remoteEpisode);
                }
                else
                {
                    var episode = localList.First(x => x.id == remoteEpisode.id && x.ShowIdLocal == showIdLocal);
                    // An existing episode is written back only when NeedUpdate reports a
                    // difference from the remote copy.
                    if (episode != null && episode.NeedUpdate(remoteEpisode))
                    {
                        UpdateEpisode(episode, remoteEpisode);
                    }
                }
            }
        }

        /// <summary>
        /// Async twin of SyncEpisodes that uses SfdbAsync, awaiting each insert or update in turn.
        /// </summary>
        internal static async System.Threading.Tasks.Task SyncEpisodesAsync(int showIdLocal, List<Episode> episodeList)
        {
            if (episodeList == null)
            {
                return;
            }

            var localList = await LocalData.GetEpisodesAsync(showIdLocal);

            foreach (var remoteEpisode in episodeList)
            {
                if (!localList.Exists(x => x.id == remoteEpisode.id && x.ShowIdLocal == showIdLocal))
                {
                    remoteEpisode.ShowIdLocal = showIdLocal;
                    remoteEpisode.Visto = false;

                    if (remoteEpisode.image != null)
                    {
                        remoteEpisode.medium = remoteEpisode.image.medium;
                        remoteEpisode.original = remoteEpisode.image.original;
                    }

                    await SfdbAsync.InsertAsync(remoteEpisode);
                }
                else
                {
                    var episode = localList.First(x => x.id == remoteEpisode.id && x.ShowIdLocal == showIdLocal);
                    if (episode != null && episode.NeedUpdate(remoteEpisode))
                    {
                        await UpdateEpisodeAsync(episode, remoteEpisode);
                    }
                }
            }
        }

        private static void UpdateEpisode(Episode episode, Episode remoteEpisode)
        {
            // Clone is called on the local instance with the remote as argument, so Update writes
            // the row keyed by the local object.
            episode.Clone(remoteEpisode);
            Sfdb.Update(episode);
        }

        private static async System.Threading.Tasks.Task UpdateEpisodeAsync(Episode episode, Episode remoteEpisode)
        {
            episode.Clone(remoteEpisode);
            await SfdbAsync.UpdateAsync(episode);
        }

        internal static void SyncSerie(int idLocal, Show serie)
        {
            // Does nothing when no local show has this idLocal; otherwise it loads the row and
            // passes it to the overload below.
            if (Sfdb.Table<Show>().Any(x => x.idLocal == idLocal))
                SyncSerie(Sfdb.Table<Show>().First(x => x.idLocal == idLocal), serie);
        }

        /// <summary>
        /// Overwrites image, rating, genres, language, runtime, status, summary and updated on the
        /// local show; other fields keep their stored values.
        /// </summary>
        internal static void SyncSerie(Show localserie, Show remoteserie)
        {
            if (remoteserie.image != null)
            {
                localserie.medium = remoteserie.image.medium;
                localserie.original = remoteserie.image.original;
            }
            if (remoteserie.rating.average.HasValue)
            {
                localserie.avgrating = remoteserie.rating.average.Value;
            }

            // Joins with ", " by building the string on remoteserie.mygenres, so the remote object
            // is changed too. ["Drama","Crime"] gives "Drama, Crime, ", and trimming two
            // characters leaves "Drama, Crime". Empty genres leave local mygenres as it was.
            if (remoteserie.genres.Count > 0)
            {
                bool hasgenres = false;
                foreach (var item in remoteserie.genres)
                {
                    remoteserie.mygenres = remoteserie.mygenres + item + ", ";
                    hasgenres = true;
                }
                if (hasgenres)
                {
                    localserie.mygenres = remoteserie.mygenres.Substring(0, remoteserie.mygenres.Length - 2);
                }
            }
            localserie.language = remoteserie.language;
            localserie.runtime = remoteserie.runtime;
            localserie.status = remoteserie.status;
            localserie.summary = remoteserie.summary;
            localserie.updated = remoteserie.updated;

            Sfdb.Update(localserie);
        }

        /// <summary>
        /// Existence is checked against the list passed in by the caller, not against the table; no
        /// genre string is built for mini shows.
        /// </summary>
        public static int SaveShowMini(ShowMini show, List<ShowMini> list)
        {
            if (show.idLocal != 0 && list.Any(x => x.idLocal == show.idLocal))
            {
                Sfdb.Update(show);
                return show.idLocal;
            }
            if (show.image != null)
            {
                show.medium = show.image.medium;
                show.original = show.image.original;
            }

            if (show.rating.average.HasValue)
            {
                show.avgrating = show.rating.average.Value;
            }
            Sfdb.Insert(show);
            return show.idLocal;
        }
    }
}
