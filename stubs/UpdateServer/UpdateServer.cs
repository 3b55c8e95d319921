// A stand-in for the vendor's update server, written from the two update checks that call it:
// the Windows Forms program's SendRequest (a form POST of app and version, answered with
// "version=<v>;changelog=<changes joined by <br>>") and the core's VersionUtils.SendRequest (a GET,
// answered with the JSON of NewVersionInfo, its BuildDate the versions file's date as yyyyMMdd).
// Whatever version the caller runs, it answers with the last line of its versions file,
// "version|change|change...". It listens on loopback only.
// Run: dotnet run --project stubs/UpdateServer [port] [versions file] and set
// ADFR_UPDATE_SERVER=http://127.0.0.1:<port>/
using System.Net;
using System.Text.Json;

namespace UpdateServer;

public static class UpdateServerStandIn
{
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8766;
        string file = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "versions.txt");
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("Update server stand-in on " + listener.Prefixes.First() + ", answering from " + file);
        while (true)
        {
            var context = listener.GetContext();
            string[] newest = File.ReadLines(file).Last(line => line.Trim().Length > 0 && !line.StartsWith('#')).Split('|');
            string answer = context.Request.HttpMethod == "POST"
                ? "version=" + newest[0] + ";changelog=" + string.Join("<br>", newest.Skip(1))
                : JsonSerializer.Serialize(new { Version = newest[0], Changelog = newest.Skip(1).ToArray(), BuildDate = File.GetLastWriteTime(file).ToString("yyyyMMdd") });
            using var writer = new StreamWriter(context.Response.OutputStream);
            writer.Write(answer);
        }
    }
}
