/*
 * Reads and maintains the local SQLite store of shows and their episodes, through the synchronous
 * SqlHelper.Sfdb connection and the asynchronous SqlHelper.SfdbAsync connection. Episodes are tied
 * to a show by ShowIdLocal, which is compared with the show's idLocal. Many synchronous readers
 * run an Any check first and return an empty list, zero or null when nothing matches.
 * UpdateTvShowDataAsync rebuilds each show's cached tmp_total, tmp_seen and tmp_nextairdate from
 * the episode table. GetTvShows then filters on those cached values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TvSeriesBook.Models.TvShow;
using static TvSeriesBook.Pages.Enums;

namespace TvSeriesBook.Helper
{
    static class LocalData
    {
        /// <summary>
        /// Returns every stored show in table order, with no sorting, or a new empty list when the
        /// table is empty.
        /// </summary>
        public static List<Show> GetAllTvShows()
        {
            if (SqlHelper.Sfdb.Table<Show>().Any())
            {
                return SqlHelper.Sfdb.Table<Show>().ToList();
            }
            else
            {
                return new List<Show>();
            }
        }

        /// <summary>
        /// Puts the preferred shows first and the others after them, each group sorted by name. All
        /// keeps every show. NotFinished keeps a show only when its cached tmp_seen is below
        /// tmp_total: 3 seen of 5 is kept, 5 of 5 is dropped, and a show with 0 total is dropped.
        /// Any other FilterOption value matches no show.
        /// </summary>
        public static List<Show> GetTvShows(FilterOption filterOption)
        {
            List<Show> TmpToReturn = new List<Show>();
            if (SqlHelper.Sfdb.Table<Show>().Any(x => x.isPreferred && (filterOption == FilterOption.All || (filterOption == FilterOption.NotFinished && x.tmp_seen < x.tmp_total))))
            {
                TmpToReturn.AddRange(SqlHelper.Sfdb.Table<Show>().Where(x => x.isPreferred && (filterOption == FilterOption.All || (filterOption == FilterOption.NotFinished && x.tmp_seen < x.tmp_total))).OrderBy(x => x.name).ToList());
            }

            // Because this second group is appended after the first, the list as a whole is not
            // sorted by name.
            if (SqlHelper.Sfdb.Table<Show>().Any(x => !x.isPreferred && (filterOption == FilterOption.All || (filterOption == FilterOption.NotFinished && x.tmp_seen < x.tmp_total))))
            {
                TmpToReturn.AddRange(SqlHelper.Sfdb.Table<Show>().Where(x => x.isPreferred == false && (filterOption == FilterOption.All || (filterOption == FilterOption.NotFinished && x.tmp_seen < x.tmp_total))).OrderBy(x => x.name).ToList());
            }
            return TmpToReturn;
        }

        /// <summary>
        /// Runs the synchronous query on a thread-pool task and sorts by name. tmp is captured by
        /// the lambda, so an empty table leaves the initial empty list to be returned.
        /// </summary>
        public async static Task<List<Show>> GetTvShowsAsync()
        {
            List<Show> tmp = new List<Show>();

            await Task.Run(() =>
            {
                if (SqlHelper.Sfdb.Table<Show>().Any())
                {
                    tmp = SqlHelper.Sfdb.Table<Show>().OrderBy(x => x.name).ToList();
                }
            });

            return tmp;
        }

        /// <summary>
        /// Returns every episode whose ShowIdLocal equals the argument, or an empty list when there
        /// are none.
        /// </summary>
        public static List<Episode> GetEpisodes(int showIdLocal)
        {
            if (SqlHelper.Sfdb.Table<Episode>().Any(x => x.ShowIdLocal == showIdLocal))
            {
                return SqlHelper.Sfdb.Table<Episode>().Where(x => x.ShowIdLocal == showIdLocal).ToList();
            }
            else
            {
                return new List<Episode>();
            }
        }

        /// <summary>
        /// Counts the matches first and, when there are any, runs the same filter again to load
        /// them.
        /// </summary>
        public async static Task<List<Episode>> GetEpisodesAsync(int showIdLocal)
        {
            if (await SqlHelper.SfdbAsync.Table<Episode>().Where(x => x.ShowIdLocal == showIdLocal).CountAsync() > 0)
            {
                return await SqlHelper.SfdbAsync.Table<Episode>().Where(x => x.ShowIdLocal == showIdLocal).ToListAsync();
            }

            return new List<Episode>();
        }

        /// <summary>
        /// Counts the episodes of the show that are marked Visto. It returns 0 when none match.
        /// </summary>
        public static int GetSeenEpisodes(int showId)
        {
            if (SqlHelper.Sfdb.Table<Episode>().Any(x => x.ShowIdLocal == showId && x.Visto))
            {
                return SqlHelper.Sfdb.Table<Episode>().Count(x => x.ShowIdLocal == showId && x.Visto);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Matches on the show's id field, not idLocal.
        /// </summary>
        internal async static Task<bool> IsShowAlreadyPresentAsync(int showId)
        {
            return await SqlHelper.SfdbAsync.Table<Show>().Where(x => x.id == showId).CountAsync() > 0;
        }

        public async static Task<int> GetSeenEpisodesAsync(int showId)
        {
            return await SqlHelper.SfdbAsync.Table<Episode>().Where(x => x.ShowIdLocal == showId && x.Visto).CountAsync();
        }

        /// <summary>
        /// Loads the show by local key, then recounts its episodes, its seen episodes and its next
        /// episode. The row is written only when a cached value has changed.
        /// </summary>
        internal async static Task UpdateTvShowDataAsync(int showIdLocal)
        {
            var tvShow = await GetTvShowFromIdAsync(showIdLocal);

            var total = await GetTotalEpisodesAsync(tvShow.idLocal);
            var seen = 0;
            // With no episodes at all, the seen count stays 0 without a second query.
            if (total > 0) seen = await GetSeenEpisodesAsync(tvShow.idLocal);

            var next = await GetNextEpisodeAsync(tvShow.idLocal);

            // When there is no upcoming episode, a stored air date is cleared.
            if (total == tvShow.tmp_total && seen == tvShow.tmp_seen && next?.airdate == tvShow.tmp_nextairdate)
            {

            }
            else
            {
                tvShow.tmp_total = total;
                tvShow.tmp_seen = seen;
                tvShow.tmp_nextairdate = next?.airdate;

                // For example, stored values of 10 total and 3 seen against computed values of 10
                // and 4 trigger this update. Matching totals, counts and air date skip the write.
                await SqlHelper.SfdbAsync.UpdateAsync(tvShow);
            }
        }

        public static int GetTotalEpisodes(int showId)
        {
            if (SqlHelper.Sfdb.Table<Episode>().Any(x => x.ShowIdLocal == showId))
            {
                return SqlHelper.Sfdb.Table<Episode>().Count(x => x.ShowIdLocal == showId);
            }
            else
            {
                return 0;
            }
        }
        public async static Task<int> GetTotalEpisodesAsync(int showId)
        {
            return await SqlHelper.SfdbAsync.Table<Episode>().Where(x => x.ShowIdLocal == showId).CountAsync();
        }

        /// <summary>
        /// Covers every show. Rows with an air date are loaded first, then filtered in memory to
        /// those whose date part is strictly after today's local date, so an episode airing today
        /// is excluded.
        /// </summary>
        public static List<Episode> GetFutureEpisodes()
        {
            if (SqlHelper.Sfdb.Table<Episode>().Any())
            {
                return SqlHelper.Sfdb.Table<Episode>().Where(x => x.airdate != null).ToList().Where(x => x.airdate.Value.Date > DateTime.Now.Date).ToList();
            }
            else
            {
                return new List<Episode>();
            }
        }

        /// <summary>
        /// Returns episodes that are not seen and whose air date is today or earlier, compared by
        /// date only. Episodes without an air date never qualify.
        /// </summary>
        public static List<Episode> GetAiredToSeeEpisodes()
        {
            if (SqlHelper.Sfdb.Table<Episode>().Any(x => !x.Visto && x.airdate != null))
            {
                return SqlHelper.Sfdb.Table<Episode>().Where(x => x.Visto == false && (x.airdate != null)).ToList().Where(x => x.airdate.Value.Date <= DateTime.Now.Date).ToList();
            }
            else
            {
                return new List<Episode>();
            }
        }

        /// <summary>
        /// Deletes the show by key and then each of its episodes one by one. Episodes are looked up
        /// by ShowIdLocal after the show row is gone. If no show has this idLocal, nothing is
        /// deleted, including orphan episodes.
        /// </summary>
        internal static void RemoveSerieAndEpisodes(int showIdLocal)
        {
            if (SqlHelper.Sfdb.Table<Show>().Any(x => x.idLocal == showIdLocal))
            {
                SqlHelper.Sfdb.Delete<Show>(showIdLocal);
                var episodesToRemove = GetEpisodes(showIdLocal);
                foreach (var episode in episodesToRemove)
                {
                    SqlHelper.Sfdb.Delete<Episode>(episode.IdLocal);
                }
            }
        }

        /// <summary>
        /// Works like the synchronous version, but fetches the show entity and deletes entities
        /// instead of keys.
        /// </summary>
        internal async static Task RemoveSerieAndEpisodesAsync(int showIdLocal)
        {
            var showToRemove = await SqlHelper.SfdbAsync.Table<Show>().Where(x => x.idLocal == showIdLocal).FirstOrDefaultAsync();
            if (showToRemove != null)
            {
                await SqlHelper.SfdbAsync.DeleteAsync(showToRemove);
                var episodesToRemove = await GetEpisodesAsync(showIdLocal);

                foreach (var episode in episodesToRemove)
                {
                    await SqlHelper.SfdbAsync.DeleteAsync(episode);
                }
            }
        }

        /// <summary>
        /// Looks up by the show's id field and returns the first match, or null.
        /// </summary>
        internal static Show GetTvShowFromId(int showId)
        {
            if (SqlHelper.Sfdb.Table<Show>().Any(x => x.id == showId))
            {
                return SqlHelper.Sfdb.Table<Show>().First(x => x.id == showId);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Checks idLocal with Any and then fetches through Get with the same value. It returns
        /// null when the check finds nothing.
        /// </summary>
        internal static Show GetTvShowFromLocalId(int showIdLocal)
        {
            if (SqlHelper.Sfdb.Table<Show>().Any(x => x.idLocal == showIdLocal))
            {
                return SqlHelper.Sfdb.Get<Show>(showIdLocal);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike the synchronous lookups, this runs no existence check before GetAsync.
        /// UpdateTvShowDataAsync relies on it.
        /// </summary>
        internal async static Task<Show> GetTvShowFromIdAsync(int showIdLocal)
        {
            return await SqlHelper.SfdbAsync.GetAsync<Show>(showIdLocal);
        }

        /// <summary>
        /// Finds the earliest episode whose air date falls after today. Given episodes airing
        /// today, tomorrow and next week, it returns tomorrow's. It returns null when the show has
        /// no episodes or none is upcoming.
        /// </summary>
        internal async static Task<Episode> GetNextEpisodeAsync(int showIdLocal)
        {
            if (await SqlHelper.SfdbAsync.Table<Episode>().Where(x => x.ShowIdLocal == showIdLocal).CountAsync() > 0)
            {
                // The date comparison runs in memory on the loaded list, and the ordering uses the
                // date part only.
                var tmp = (await SqlHelper.SfdbAsync.Table<Episode>().Where(x => x.ShowIdLocal == showIdLocal && x.airdate != null).ToListAsync()).Where(x => x.airdate.Value.Date > DateTime.Now.Date).ToList().OrderBy(episode => episode.airdate.Value.Date);

                return tmp.Any() ? tmp.ElementAt(0) : null;
            }

            return null;
        }
    }
}
