// Stand-in for the contest's HTTP server: a small HttpListener on 127.0.0.1 at a free port answering
// every GET with {"end":"<UTC ISO-8601>"}, the end being a number of days after it started.
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class ContestServer
{
    static HttpListener listener;

    public static string Url { get; private set; }
    public static DateTime End { get; private set; }

    // Starts (or restarts) the server; returns its url, "http://127.0.0.1:PORT/".
    public static string Start(int days)
    {
        Stop();
        End = DateTime.UtcNow.AddDays(days);
        for (int attempt = 0; ; attempt++)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            HttpListener http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:" + port + "/");
            try
            {
                http.Start();
            }
            catch (HttpListenerException) when (attempt < 10)
            {
                http.Close();
                continue;
            }
            listener = http;
            Url = "http://127.0.0.1:" + port + "/";
            Task.Run(() => Serve(http));
            return Url;
        }
    }

    public static void Stop()
    {
        if (listener == null) return;
        listener.Close();
        listener = null;
        Url = null;
    }

    static async Task Serve(HttpListener http)
    {
        byte[] body = Encoding.UTF8.GetBytes("{\"end\":\"" + End.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture) + "\"}");
        while (http.IsListening)
        {
            HttpListenerContext context;
            try { context = await http.GetContextAsync(); }
            catch (Exception) { return; }   // stopped
            HttpListenerResponse response = context.Response;
            if (context.Request.HttpMethod == "GET")
            {
                response.ContentType = "application/json";
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
            }
            else response.StatusCode = 405;
            response.Close();
        }
    }
}
