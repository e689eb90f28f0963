// Stand-in for the cross-promotion server that CrossPromotion talks to. It listens on 127.0.0.1 only
// and answers requests as a proxy receives them (the absolute URL in the request line, whatever its
// host): the promoted game's id and icon from the files beside it, and the two reports by printing
// their query and answering OK. Start: dotnet run --project stubs/promo-server -- PORT
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class PromoServer
{
    public static void Main(string[] args)
    {
        Start(int.Parse(args[0]));
        Console.WriteLine("promotion server on 127.0.0.1:" + args[0]);
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Listens on 127.0.0.1:port (0 takes a free port) and serves one connection at a time on a thread of its own until stopped.</summary>
    public static TcpListener Start(int port)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(() =>
        {
            try
            {
                while (true)
                    Serve(listener.AcceptTcpClient());
            }
            catch (SocketException)
            {
                // stopped
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    static void Serve(TcpClient client)
    {
        try
        {
            Answer(client);
        }
        catch (IOException)
        {
            // the client went away
        }
    }

    static void Answer(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            string[] request = (reader.ReadLine() ?? "").Split(' ');
            while (!string.IsNullOrEmpty(reader.ReadLine()))
            {
            }
            Uri url = new Uri(new Uri("http://localhost/"), request.Length > 1 ? request[1] : "/");
            string status = "200 OK";
            byte[] body;
            switch (url.AbsolutePath)
            {
                case "/id-android.txt":
                case "/256-android.png":
                    body = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, url.AbsolutePath.Substring(1)));
                    break;
                case "/gData_android.php":
                case "/gData_Ads.php":
                    Console.WriteLine(url.AbsolutePath.Substring(1) + " " + Uri.UnescapeDataString(url.Query.TrimStart('?')));
                    body = Encoding.ASCII.GetBytes("OK");
                    break;
                default:
                    status = "404 Not Found";
                    body = Encoding.ASCII.GetBytes("Not Found");
                    break;
            }
            stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
            stream.Write(body);
        }
    }
}
