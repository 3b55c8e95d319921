// A stand-in for the vendor's licence server, written from LicenseHelper.RegisterLicense: it
// listens on loopback and answers every request with HTTP 403 "refused". It issues, knows and
// accepts no licence key.
// Run: dotnet run --project stubs/LicenseServer [port] and set ADFR_LICENSE_SERVER=http://127.0.0.1:<port>/
using System.Net;

namespace LicenseServer;

public static class LicenseServerStandIn
{
    public static void Main(string[] args)
    {
        var listener = Start(args.Length > 0 ? int.Parse(args[0]) : 8765);
        Console.WriteLine("Licence server stand-in on " + listener.Prefixes.First() + ": every registration is refused.");
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Start(int port)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    var context = listener.GetContext();
                    context.Response.StatusCode = 403;
                    using var writer = new StreamWriter(context.Response.OutputStream);
                    writer.Write("refused");
                }
            }
            catch (HttpListenerException) { } // stopped
        }) { IsBackground = true }.Start();
        return listener;
    }
}
