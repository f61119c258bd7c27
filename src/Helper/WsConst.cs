using System;

namespace TvSeriesBook.Helper
{
    class WsConst
    {
        public WsConst()
        {
        }

        /// <summary>
        /// Every relative path below is resolved against this address; TVMAZE_BASE_ADDRESS points
        /// it elsewhere.
        /// </summary>
        public static readonly Uri BaseAddress = new Uri(Environment.GetEnvironmentVariable("TVMAZE_BASE_ADDRESS") ?? "https://api.tvmaze.com/");
        // Login and Register
        public static string Login = "Logon";

        internal static string GetTvSeriesList = "search/shows?q=";
        internal static string GetShow = "shows/"; //shows/{showId}
        internal static string GetEpisode = ""; //href
        /// <summary>
        /// The {aid} placeholder is replaced with the id string passed to the request helper.
        /// </summary>
        internal static string GetEpisodesList = "shows/{aid}/episodes"; //shows/{showId}/episodes
        internal static string GetCast = "shows/{aid}/cast";//shows/{showId}/cast
        /// <summary>
        /// The embed parameters ask for the show and character to be returned inside each cast
        /// credit.
        /// </summary>
        internal static string GetSeriePerActor = "people/{aid}/castcredits?embed[]=show&embed[]=character";// /people/{actorId}/castcredits?embed[]=show&embed[]=character

        internal static string GetUpdatedShows = "updates/shows";
        /// <summary>
        /// Pages are numbered by the pageNum value passed by the caller.
        /// </summary>
        internal static string GetAllShows = "shows?page={aid}";
    }
}
