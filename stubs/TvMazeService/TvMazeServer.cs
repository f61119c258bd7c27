// This is a stand-in of the TVmaze web API for running the app on this machine without the network.
// Every reply is computed from tvmaze.json, read from AppContext.BaseDirectory.

using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace TvMazeService
{
    public static class TvMazeServer
    {
        // Keeps HTML summaries readable ("<p>" rather than "\u003Cp\u003E"); both are valid JSON.
        static readonly JsonSerializerOptions Output = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static WebApplication Build(string url)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls(url);
            var app = builder.Build();

            var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "tvmaze.json")))!;
            var shows = data["shows"]!.AsArray().Select(s => s!).OrderBy(s => Id(s)).ToList();
            var people = data["people"]!.AsArray().Select(p => p!).ToList();
            var cast = data["cast"]!.AsArray().Select(c => c!).ToList();
            var episodes = shows.SelectMany(s => s["episodes"]!.AsArray().Select(e => e!)).ToList();

            // Ranks matches by the substring score below rather than by TVmaze's fuzzy search, so
            // a misspelled query finds nothing here.
            app.MapGet("/search/shows", (HttpRequest req, string? q) =>
            {
                q = q?.Trim() ?? "";
                var hits = new JsonArray();
                if (q.Length == 0)
                {
                    return Json(hits);
                }
                var found = shows
                    .Select(s => (show: s, score: Score(Str(s, "name"), q)))
                    .Where(h => h.score > 0)
                    .OrderByDescending(h => h.score)
                    .ThenBy(h => Id(h.show));
                foreach (var (show, score) in found)
                {
                    hits.Add(new JsonObject { ["score"] = score, ["show"] = ShowJson(show, Base(req)) });
                }
                return Json(hits);
            });

            // A page past the last show gives an empty array here, where TVmaze answers 404. Page
            // n covers ids 250n to 250n+249, so page 1 holds ids 250 to 499.
            app.MapGet("/shows", (HttpRequest req, string? page) =>
            {
                var n = 0;
                if (!string.IsNullOrEmpty(page) && !int.TryParse(page, out n))
                {
                    return Results.BadRequest();
                }
                var list = shows.Where(s => Id(s) >= n * 250L && Id(s) <= n * 250L + 249).Select(s => ShowJson(s, Base(req)));
                return Json(new JsonArray(list.ToArray<JsonNode?>()));
            });

            app.MapGet("/shows/{id:int}", (HttpRequest req, int id) =>
            {
                var show = shows.FirstOrDefault(s => Id(s) == id);
                return show == null ? Results.NotFound() : Json(ShowJson(show, Base(req)));
            });

            // Specials are listed with the other episodes, whereas TVmaze leaves them out unless
            // specials=1 is asked for.
            app.MapGet("/shows/{id:int}/episodes", (HttpRequest req, int id) =>
            {
                var show = shows.FirstOrDefault(s => Id(s) == id);
                if (show == null)
                {
                    return Results.NotFound();
                }
                var list = show["episodes"]!.AsArray()
                    .OrderBy(e => (int)e!["season"]!)
                    .ThenBy(e => (int)e!["number"]!)
                    .Select(e => EpisodeJson(e!, Base(req)));
                return Json(new JsonArray(list.ToArray<JsonNode?>()));
            });

            app.MapGet("/shows/{id:int}/cast", (HttpRequest req, int id) =>
            {
                if (!shows.Any(s => Id(s) == id))
                {
                    return Results.NotFound();
                }
                var list = new JsonArray();
                foreach (var c in cast.Where(c => (int)c["show"]! == id))
                {
                    var person = people.First(p => Id(p) == (int)c["person"]!);
                    // self and voice are always false here, whatever the data holds, while TVmaze
                    // reports the real values.
                    list.Add(new JsonObject
                    {
                        ["person"] = Copy(person, $"{Base(req)}people/{Id(person)}"),
                        ["character"] = CharacterJson(c, Base(req)),
                        ["self"] = false,
                        ["voice"] = false,
                    });
                }
                return Json(list);
            });

            app.MapGet("/people/{id:int}/castcredits", (HttpRequest req, int id) =>
            {
                if (!people.Any(p => Id(p) == id))
                {
                    return Results.NotFound();
                }
                var embed = req.Query["embed[]"].Concat(req.Query["embed"]).ToList();
                var list = new JsonArray();
                foreach (var c in cast.Where(c => (int)c["person"]! == id))
                {
                    var show = shows.First(s => Id(s) == (int)c["show"]!);
                    var credit = new JsonObject
                    {
                        ["self"] = false,
                        ["voice"] = false,
                        ["_links"] = new JsonObject
                        {
                            ["show"] = Href($"{Base(req)}shows/{Id(show)}"),
                            ["character"] = Href($"{Base(req)}characters/{Id(c["character"]!)}"),
                        },
                    };
                    var embedded = new JsonObject();
                    if (embed.Contains("show"))
                    {
                        embedded["show"] = ShowJson(show, Base(req));
                    }
                    if (embed.Contains("character"))
                    {
                        embedded["character"] = CharacterJson(c, Base(req));
                    }
                    if (embedded.Count > 0)
                    {
                        credit["_embedded"] = embedded;
                    }
                    list.Add(credit);
                }
                return Json(list);
            });

            app.MapGet("/episodes/{id:int}", (HttpRequest req, int id) =>
            {
                var episode = episodes.FirstOrDefault(e => Id(e) == id);
                return episode == null ? Results.NotFound() : Json(EpisodeJson(episode, Base(req)));
            });

            // TVmaze's since parameter is ignored, and every show is returned with its stored
            // updated stamp.
            app.MapGet("/updates/shows", () =>
            {
                var map = new JsonObject();
                foreach (var s in shows)
                {
                    map[Id(s).ToString()] = (long)s["updated"]!;
                }
                return Json(map);
            });

            return app;
        }

        static long Id(JsonNode node) => (long)node["id"]!;

        static string? Str(JsonNode node, string name) => (string?)node[name];

        static string Base(HttpRequest req) => $"{req.Scheme}://{req.Host}{req.PathBase}/";

        static IResult Json(JsonNode node) => Results.Text(node.ToJsonString(Output), "application/json; charset=utf-8");

        static JsonObject Href(string href) => new JsonObject { ["href"] = href };

        // Exact name 1.0 > name starts with the text > name contains the text; 0 = no match.
        static double Score(string? name, string q)
        {
            if (string.IsNullOrEmpty(name) || !name.Contains(q, StringComparison.OrdinalIgnoreCase))
            {
                return 0;
            }
            var share = (double)q.Length / name.Length;
            if (name.Equals(q, StringComparison.OrdinalIgnoreCase))
            {
                return 1.0;
            }
            return Math.Round(name.StartsWith(q, StringComparison.OrdinalIgnoreCase) ? 0.5 + 0.4 * share : 0.1 + 0.4 * share, 4);
        }

        // Copies a data record, putting id and url first and leaving out nested episodes.
        static JsonObject Copy(JsonNode src, string url)
        {
            var o = new JsonObject { ["id"] = Id(src), ["url"] = url };
            foreach (var (key, value) in src.AsObject())
            {
                if (key != "id" && key != "episodes")
                {
                    o[key] = value?.DeepClone();
                }
            }
            return o;
        }

        static JsonObject CharacterJson(JsonNode castEntry, string baseUrl)
        {
            var character = castEntry["character"]!;
            return Copy(character, $"{baseUrl}characters/{Id(character)}");
        }

        static JsonObject EpisodeJson(JsonNode ep, string baseUrl)
        {
            var o = Copy(ep, $"{baseUrl}episodes/{Id(ep)}");
            var airdate = Str(ep, "airdate");
            var airtime = Str(ep, "airtime");
            // The airtime is taken as UTC, so airstamp carries +00:00 with the time unchanged,
            // while TVmaze converts from the network's time zone. An empty airtime gives 00:00:00.
            o["airstamp"] = airdate == null ? null : $"{airdate}T{(string.IsNullOrEmpty(airtime) ? "00:00" : airtime)}:00+00:00";
            o["_links"] = new JsonObject { ["self"] = Href($"{baseUrl}episodes/{Id(ep)}") };
            return o;
        }

        // Previous = latest episode aired on or before today; next = earliest episode after today.
        static JsonObject ShowJson(JsonNode show, string baseUrl)
        {
            var o = Copy(show, $"{baseUrl}shows/{Id(show)}");
            var links = new JsonObject { ["self"] = Href($"{baseUrl}shows/{Id(show)}") };
            var today = DateTime.Today.ToString("yyyy-MM-dd");
            var dated = show["episodes"]!.AsArray().Select(e => e!).Where(e => Str(e, "airdate") != null)
                .OrderBy(e => Str(e, "airdate"), StringComparer.Ordinal)
                .ThenBy(e => (int)e["season"]!)
                .ThenBy(e => (int)e["number"]!)
                .ToList();
            var prev = dated.LastOrDefault(e => string.CompareOrdinal(Str(e, "airdate"), today) <= 0);
            var next = dated.FirstOrDefault(e => string.CompareOrdinal(Str(e, "airdate"), today) > 0);
            if (prev != null)
            {
                links["previousepisode"] = Href($"{baseUrl}episodes/{Id(prev)}");
            }
            if (next != null)
            {
                links["nextepisode"] = Href($"{baseUrl}episodes/{Id(next)}");
            }
            o["_links"] = links;
            return o;
        }
    }
}
