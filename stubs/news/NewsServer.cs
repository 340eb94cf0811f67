// Stand-in of the news site that sayt and sayt2 download from: a small HTTP server on this
// machine's loopback, meant as the target of http_proxy. It answers GET http://news.example/UF/NAME
// with the file UF/NAME beside it (read at each request) and 404 for anything else.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class NewsServer : IDisposable
{
    readonly TcpListener listener;
    readonly string folder;
    /// <summary>Called with one line per request answered.</summary>
    public Action<string> Log = line => { };

    public NewsServer(int port, string folder)
    {
        this.folder = folder;
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(Serve);
    }

    public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

    public void Dispose() { listener.Stop(); }

    async Task Serve()
    {
        while (true)
        {
            TcpClient client;
            try { client = await listener.AcceptTcpClientAsync(); }
            catch (Exception) { return; } // stopped
            _ = Task.Run(() => Answer(client));
        }
    }

    void Answer(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            string request = reader.ReadLine() ?? "";
            while (!string.IsNullOrEmpty(reader.ReadLine())) { } // headers
            string[] w = request.Split(' ');
            string file = w.Length == 3 && w[0] == "GET" ? Find(w[1]) : null;
            byte[] body = file == null ? Encoding.ASCII.GetBytes("Not Found\n") : File.ReadAllBytes(file);
            string type = file == null || file.EndsWith(".txt") ? "text/plain" : "image/png";
            string head = "HTTP/1.1 " + (file == null ? "404 Not Found" : "200 OK") + "\r\nContent-Type: " + type
                + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
            stream.Write(Encoding.ASCII.GetBytes(head));
            stream.Write(body);
            Log(request + " -> " + (file == null ? 404 : 200));
        }
    }

    /// <summary>The file that answers an absolute address on news.example/UF/, or null.</summary>
    string Find(string target)
    {
        Uri uri;
        if (!Uri.TryCreate(target, UriKind.Absolute, out uri) || uri.Scheme != "http" || uri.Host != "news.example"
            || !uri.AbsolutePath.StartsWith("/UF/")) return null;
        string name = uri.AbsolutePath.Substring(4);
        return name.Length > 0 && !name.Contains('/') && File.Exists(Path.Combine(folder, name)) ? Path.Combine(folder, name) : null;
    }

    /// <summary>dotnet run --project stubs/news [-- PORT [FOLDER]]: serves the files in UF/ beside it (or in
    /// FOLDER) until stopped.</summary>
    public static void Main(string[] args)
    {
        using (NewsServer server = new NewsServer(args.Length > 0 ? int.Parse(args[0]) : 8089,
            args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "UF")))
        {
            server.Log = Console.WriteLine;
            Console.WriteLine("News server on 127.0.0.1:" + server.Port + "; set http_proxy=http://127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
