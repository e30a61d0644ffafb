// Stand-in for the two outside web servers the menu calls: the Hong Kong Observatory time server (answers
// `0=<unix time in ms>`) and the 4399 exchange-code server (always refuses: `{"code":103}`). It is an HTTP proxy on
// 127.0.0.1 that answers requests itself from the absolute URL in the request line and forwards nothing.
using System.Net;
using System.Net.Sockets;
using System.Text;

public static class ServerStandIn
{
    sealed class Handle : IDisposable
    {
        public TcpListener listener;
        public volatile bool stopped;
        public void Dispose() { stopped = true; listener.Stop(); }
    }

    public static IDisposable Start(int port)
    {
        Handle h = new Handle { listener = new TcpListener(IPAddress.Loopback, port) };
        h.listener.Start();
        Thread t = new Thread(() =>
        {
            while (!h.stopped)
            {
                TcpClient client;
                try { client = h.listener.AcceptTcpClient(); }
                catch (Exception) { if (h.stopped) return; continue; }
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }) { IsBackground = true, Name = "ServerStandIn" };
        t.Start();
        return h;
    }

    static string ReadLine(Stream s)
    {
        StringBuilder sb = new StringBuilder();
        int b;
        while ((b = s.ReadByte()) >= 0 && b != '\n') if (b != '\r') sb.Append((char)b);
        return b < 0 && sb.Length == 0 ? null : sb.ToString();
    }

    static void Serve(TcpClient client)
    {
        using (client)
        {
            try
            {
                client.ReceiveTimeout = 5000;
                NetworkStream s = client.GetStream();
                string requestLine = ReadLine(s);
                if (string.IsNullOrEmpty(requestLine)) return;
                int length = 0;
                string header;
                while (!string.IsNullOrEmpty(header = ReadLine(s)))
                {
                    int colon = header.IndexOf(':');
                    if (colon > 0 && header.Substring(0, colon).Trim().Equals("Content-Length", StringComparison.OrdinalIgnoreCase))
                        int.TryParse(header.Substring(colon + 1).Trim(), out length);
                }
                for (int read = 0; read < length && s.ReadByte() >= 0; read++) { }
                string[] parts = requestLine.Split(' ');
                string target = parts.Length > 1 ? parts[1] : "/";
                string path = Uri.TryCreate(target, UriKind.Absolute, out Uri uri) ? uri.AbsolutePath : target.Split('?')[0];
                int status = 200;
                string body;
                if (path.Contains("time")) body = "0=" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                else if (path.Contains("codesapi")) body = "{\"code\":103}";
                else { status = 404; body = "not found"; }
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\n"
                    + "Content-Type: text/plain; charset=utf-8\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n";
                byte[] h = Encoding.ASCII.GetBytes(head);
                s.Write(h, 0, h.Length);
                s.Write(bytes, 0, bytes.Length);
                s.Flush();
            }
            catch (Exception) { }
        }
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        int port = args.Length > 0 && int.TryParse(args[0], out int p) ? p : 8089;
        using (ServerStandIn.Start(port))
        {
            Console.WriteLine("servers stand-in listening on 127.0.0.1:" + port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
