/*
 * Wraps TVmaze REST calls made through WsHelper and turns the JSON responses into model objects
 * with Newtonsoft.Json. Each fetch method first checks connectivity and returns null when offline.
 * It then calls the service, deserializes the response and returns null if the call or the parse
 * throws. Callers therefore get null both when offline and on any failure, and must check for it.
 * Most methods run the deserialization inside Task.Run, so the calling thread does not do the
 * parsing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using TvSeriesBook.Models.TvShow;
using Newtonsoft.Json;

namespace TvSeriesBook.Helper
{
    class WsData
    {
        /// <summary>
        /// Shows the message as a toast through DialogHelper with a duration argument of 1000.
        /// </summary>
        static void PrintError(string error)
        {
            DialogHelper.ShowToast(error, 1000);
        }

        internal static async Task<List<Show>> GetAllShows()
        {
            if (!Logic.IsConnected())
            {
                return null;
            }
            try
            {
                // Uses the "shows/" path with -1 as the id argument; the trailing comment gives
                // the resulting address as /shows.
                var resp = await WsHelper.CallRestWs(WsConst.GetShow, WsHelper.TypeGet, "", -1);//api.tvmaze.com/shows

                var myObj = new List<Show>();
                // The lambda assigns to the captured myObj, and the await makes sure that
                // assignment finishes before the value is returned.
                await Task.Run(() =>
                {
                    myObj = JsonConvert.DeserializeObject<List<Show>>(resp);
                });
                return myObj;
            }
            catch (Exception error)
            {
                // The exception is swallowed and the error variable is unused, so the caller sees
                // only null.
                return null;
            }
        }

        internal static async Task<Show> GetShow(int showId)
        {
            if (!Logic.IsConnected())
            {
                return null;
            }
            try
            {
                var resp = await WsHelper.CallRestWs(WsConst.GetShow, WsHelper.TypeGet, "", showId); //api.tvmaze.com/shows/{showId}

                var myObj = new Show();
                await Task.Run(() =>
                {
                    myObj = JsonConvert.DeserializeObject<Show>(resp);
                });
                return myObj;
            }
            catch (Exception error)
            {
                return null;
            }
        }

        internal static async Task<Episode> GetEpisode(string href)
        {
            if (!Logic.IsConnected())
            {
                return null;
            }
            try
            {
                // Calls a full href through CallHref instead of combining a relative path with the
                // base address.
                var resp = await WsHelper.CallHref(href); 

                var myObj = new Episode();
                await Task.Run(() =>
                {
                    myObj = JsonConvert.DeserializeObject<Episode>(resp);
                });
                return myObj;
            }
            catch (Exception error)
            {
                return null;
            }
        }

        internal static async Task<List<TvShowRoot>> GetTvSeriesList(string textSearch)
        {

            if (!Logic.IsConnected())
            {
                return null;
            }
            try
            {
                // EscapeDataString keeps spaces and '&' from breaking the query, e.g. "a b&c"
                // becomes "a%20b%26c".
                var resp = await WsHelper.CallRestWs(WsConst.GetTvSeriesList, WsHelper.TypeGet, Uri.EscapeDataString(textSearch));//api.tvmaze.com/search/shows?q={textSearch}

                var myObj = new List<TvShowRoot>();
                await Task.Run(() =>
                {
                    myObj = JsonConvert.DeserializeObject<List<TvShowRoot>>(resp);
                });
                return myObj;
            }
            catch (Exception error)
            {
                return null;
            }
        }

        internal static async Task<List<Episode>> GetEpisodes(int seriesId)
        {
            if (!Logic.IsConnected())
            {
                return null;
            }
            try
            {
                // The series id goes in as a string in the fifth argument, next to the
                // "shows/{aid}/episodes" template.
                var resp = await WsHelper.CallRestWs(WsConst.GetEpisodesList, WsHelper.TypeGet, "", -1, seriesId.ToString());//http://api.tvmaze.com/shows/{seriesId}/episodes

                var myObj = new List<Episode>();
                await Task.Run(() =>
                {
                    myObj = JsonConvert.DeserializeObject<List<Episode>>(resp);
                });
                return myObj;
            }
            catch (Exception error)
            {
                return null;
            }
        }

        internal static async Task<List<CastRoot>> GetCast(int seriesId)
        {
            if (!Logic.IsConnected())
            {
                return null;
            }
            try
            {              
                // Same pattern as GetEpisodes, with the "shows/{aid}/cast" template.
                var resp = await WsHelper.CallRestWs(WsConst.GetCast, WsHelper.TypeGet, "", -1, seriesId.ToString());//http://api.tvmaze.com/shows/{seriesId}/cast

                var myObj = new List<CastRoot>();
                await Task.Run(() =>
                {
                    myObj = JsonConvert.DeserializeObject<List<CastRoot>>(resp);
                });
                return myObj;
            }
            catch (Exception error)
            {
                return null;
            }
        }

        internal static async Task<List<SeriePerActor>> GetSeriePerActor(int actorId)
        {
            if (!Logic.IsConnected())
            {
                return null;
            }
            try
            {
                // The actor id fills {aid} in a path whose query embeds the show and character of
                // each credit.
                var resp = await WsHelper.CallRestWs(WsConst.GetSeriePerActor, WsHelper.TypeGet, "", -1,actorId.ToString());//http://api.tvmaze.com/people/{actorId}/castcredits

                var myObj = new List<SeriePerActor>();
                await Task.Run(() =>
                {
                    myObj = JsonConvert.DeserializeObject<List<SeriePerActor>>(resp);
                });
                return myObj;
            }
            catch (Exception error)
            {
                return null;
            }
        }

        /// <summary>
        /// Parses the response as a map with int keys and int values; the JSON object keys are read
        /// as int.
        /// </summary>
        internal static async Task<Dictionary<int,int>> GetUpdatedShows()
        {
            if (!Logic.IsConnected())
            {
                return null;
            }
            try
            {  
                var resp = await WsHelper.CallRestWs(WsConst.GetUpdatedShows, WsHelper.TypeGet);//http://api.tvmaze.com/updates/shows
                // A null response returns null before any parse is attempted.
                if(resp == null)
                {
                    return null;
                }

                var myObj = new Dictionary<int, int>();
                await Task.Run(() =>
                {
                    myObj = JsonConvert.DeserializeObject<Dictionary<int, int>>(resp);
                });
                return myObj;
            }
            catch (Exception error)
            {
                return null;
            }
        }
        /// <summary>
        /// Streams the same response through a JsonTextReader on the calling thread instead of
        /// Task.Run. ASCII encoding turns any non-ASCII character into '?'. A null response makes
        /// GetBytes throw, and the catch then returns null.
        /// </summary>
        internal static async Task<Dictionary<int,int>> GetUpdatedShows2()
        {
            if (!Logic.IsConnected())
            {
                return null;
            }
            try
            {
                var resp = await WsHelper.CallRestWs(WsConst.GetUpdatedShows, WsHelper.TypeGet);//http://api.tvmaze.com/updates/shows
                
                var serializer = new JsonSerializer();
                using (var sr = new StreamReader(new MemoryStream(Encoding.ASCII.GetBytes(resp))))
                {
                    using (var jsonTextReader = new JsonTextReader(sr))
                    {
                        var json = serializer.Deserialize<Dictionary<int, int>>(jsonTextReader);
                        return json;
                    }
                }
            }
            catch (Exception error)
            {
                return null;
            }
        }
        internal static async Task<List<ShowMini>> GetAllTvSeriesList(int pageNum)
        {
            if (!Logic.IsConnected())
            {
                return null;
            }
            try
            {
                // Passes null as the third argument and the page number as the fourth, for the
                // "shows?page={aid}" template.
                var resp = await WsHelper.CallRestWs(WsConst.GetAllShows, WsHelper.TypeGet, null, pageNum);//api.tvmaze.com/shows?page={n}

                var myObj = new List<ShowMini>();
                await Task.Run(() =>
                {
                    myObj = JsonConvert.DeserializeObject<List<ShowMini>>(resp);
                });
                return myObj;
            }
            catch (Exception error)
            {
                return null;
            }
        }
    }
}
