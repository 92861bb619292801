// Stand-in for the game's version server, which is not rebuilt: a plain HTTP server on 127.0.0.1
// that serves the files of one folder by name, such as Version.txt. Pointing the standard HTTP
// proxy setting (http_proxy) at it sends the game's fixed version URL here.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class VersionServer : IDisposable
{
    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    readonly string folder;

    public VersionServer(string folder)
    {
        this.folder = folder;
        listener.Start();
        Task.Run(Serve);
    }

    public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

    async Task Serve()
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = await listener.AcceptTcpClientAsync();
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
                return;
            }
            using (client)
            {
                var stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                // The request line names the whole URL when it comes through a proxy, else the path.
                string target = (await reader.ReadLineAsync() ?? "").Split(' ')[1];
                while (!string.IsNullOrEmpty(await reader.ReadLineAsync())) { }
                var file = Path.Combine(folder, target.Substring(target.LastIndexOf('/') + 1));
                bool found = File.Exists(file);
                var body = found ? File.ReadAllBytes(file) : Array.Empty<byte>();
                var status = found ? "200 OK" : "404 Not Found";
                var head = Encoding.ASCII.GetBytes($"HTTP/1.1 {status}\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n");
                await stream.WriteAsync(head);
                await stream.WriteAsync(body);
            }
        }
    }

    public void Dispose() => listener.Stop();
}
