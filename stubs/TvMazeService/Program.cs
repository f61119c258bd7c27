// This is a stand-in of the TVmaze web API for running the app on this machine without the network.
// Start it with: dotnet run --project stubs/TvMazeService -- [port]   (default port 5080)

namespace TvMazeService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            var url = $"http://127.0.0.1:{port}";
            var app = TvMazeServer.Build(url);
            Console.WriteLine($"TvMazeService (TVmaze stand-in) listening on {url}/");
            app.Run();
        }
    }
}
