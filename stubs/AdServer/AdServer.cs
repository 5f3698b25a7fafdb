// Stand-in for the house-ad service (an ad service is not rebuilt): a small HTTP server on the loopback
// address, reached as the proxy of WWW's HTTP client, so the address the scripts name reaches it. It
// answers the banner request in the "-vg-" form with its own click link and image address, the image
// with a blank 1x1 placeholder PNG, and the click link with an http landing address.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class AdServer
{
    public const string Site = "http://ads.example";
    public const string Landing = Site + "/landing.html";

    static readonly byte[] BlankPng = {
        137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 1, 0, 0, 0, 1, 8, 2, 0, 0, 0,
        144, 119, 83, 222, 0, 0, 0, 12, 73, 68, 65, 84, 120, 218, 99, 248, 255, 255, 63, 0, 5, 254, 2, 254,
        51, 18, 149, 20, 0, 0, 0, 0, 73, 69, 78, 68, 174, 66, 96, 130 };

    /// <summary>Starts listening on 127.0.0.1 and returns the proxy address to give WWW.</summary>
    public static string Start()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        new Thread(() => { while (true) { TcpClient c = listener.AcceptTcpClient(); ThreadPool.QueueUserWorkItem(_ => Answer(c)); } })
            { IsBackground = true }.Start();
        return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    static void Answer(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            string[] request = (reader.ReadLine() ?? "").Split(' ');
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
            Uri uri;
            if (request.Length < 2 || !Uri.TryCreate(new Uri(Site), request[1], out uri)) uri = new Uri(Site + "/");
            string status = "200 OK", type = "text/plain";
            byte[] body;
            if (uri.AbsolutePath == "/md.request.php")
                body = Encoding.UTF8.GetBytes("house-vg-" + Site + "/click.php?banner=1-vg-" + Site + "/banner.png");
            else if (uri.AbsolutePath == "/click.php")
                body = Encoding.UTF8.GetBytes(uri.Query.Contains("givelink=1") ? Landing : "");
            else if (uri.AbsolutePath == "/banner.png") { body = BlankPng; type = "image/png"; }
            else { status = "404 Not Found"; body = Encoding.UTF8.GetBytes("not found"); }
            byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: " + type +
                "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
        }
    }
}
