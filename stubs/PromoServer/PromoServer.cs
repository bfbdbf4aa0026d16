// Stand-in for the promo storage server that the banner downloads from: an HTTP server on 127.0.0.1 that
// serves the files under files/ by the request's unescaped path, and answers 404 for what it lacks. It takes
// the absolute address that a client sends to a proxy, so http_proxy can point the storage host here.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class PromoServer
{
    public static void Main(string[] args)
    {
        var listener = Start(int.Parse(args[0]), Path.Combine(AppContext.BaseDirectory, "files"));
        Console.WriteLine("promo storage on http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Listens on the port (0: any free one) and serves the files under root until the process ends.</summary>
    public static TcpListener Start(int port, string root)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(() =>
        {
            while (true)
            {
                var client = listener.AcceptTcpClient();
                Task.Run(() => Serve(client, root));
            }
        });
        return listener;
    }

    static void Serve(TcpClient client, string root)
    {
        using (client)
        using (var stream = client.GetStream())
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            var target = reader.ReadLine().Split(' ')[1];
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
            var path = Uri.UnescapeDataString(target.StartsWith("/") ? target : new Uri(target).AbsolutePath).TrimStart('/');
            var file = Path.Combine(root, path);
            var body = File.Exists(file) ? File.ReadAllBytes(file) : null;
            var head = Encoding.ASCII.GetBytes(string.Format("HTTP/1.1 {0}\r\nContent-Length: {1}\r\nConnection: close\r\n\r\n",
                body == null ? "404 Not Found" : "200 OK", body == null ? 0 : body.Length));
            stream.Write(head, 0, head.Length);
            if (body != null) stream.Write(body, 0, body.Length);
        }
    }
}
