// Stand-in for the cross-promotion server that CrossPromotion talks to. It listens on 127.0.0.1 only
// and answers requests as a proxy receives them (the absolute URL in the request line, whatever its
// host, or a CONNECT tunnel whose TLS it ends with a certificate for that host, signed by a root
// made at start and written to RootFile(port)): the promoted game's id and icon from the files
// beside it, and the two reports by printing their URL and answering OK.
// Start: dotnet run --project stubs/promo-server -- PORT
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

public static class PromoServer
{
    public static void Main(string[] args)
    {
        int port = int.Parse(args[0]);
        Start(port);
        Console.WriteLine("promotion server on 127.0.0.1:" + port + ", its root certificate in " + RootFile(port));
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Listens on 127.0.0.1:port (0 takes a free port) and serves one connection at a time on a thread of its own until stopped.</summary>
    public static TcpListener Start(int port)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        CertificateRequest request = new CertificateRequest("CN=Promotion server stand-in", ECDsa.Create(), HashAlgorithmName.SHA256);
        request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
        X509Certificate2 root = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
        File.WriteAllText(RootFile(((IPEndPoint)listener.LocalEndpoint).Port), root.ExportCertificatePem());
        new Thread(() =>
        {
            try
            {
                while (true)
                    Serve(listener.AcceptTcpClient(), root);
            }
            catch (SocketException)
            {
                // stopped
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    /// <summary>The PEM file of the root that signs the tunnels' certificates of the server on port; a client trusts it through SSL_CERT_FILE.</summary>
    public static string RootFile(int port)
    {
        return Path.Combine(Path.GetTempPath(), "promo-server-" + port + ".pem");
    }

    static void Serve(TcpClient client, X509Certificate2 root)
    {
        try
        {
            Answer(client, root);
        }
        catch (Exception e) when (e is IOException || e is AuthenticationException)
        {
            // the client went away or refused the certificate
        }
    }

    static string[] ReadRequest(Stream stream)
    {
        StreamReader reader = new StreamReader(stream, Encoding.ASCII);
        string[] request = (reader.ReadLine() ?? "").Split(' ');
        while (!string.IsNullOrEmpty(reader.ReadLine()))
        {
        }
        return request.Length > 1 ? request : new[] { "", "/" };
    }

    static void Answer(TcpClient client, X509Certificate2 root)
    {
        using (client)
        {
            Stream stream = client.GetStream();
            string[] request = ReadRequest(stream);
            Uri site = new Uri("http://localhost/");
            if (request[0] == "CONNECT")
            {
                site = new Uri("https://" + request[1] + "/");
                stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n"));
                SslStream tls = new SslStream(stream);
                tls.AuthenticateAsServer(CertificateFor(site.Host, root));
                stream = tls;
                request = ReadRequest(stream);
            }
            Uri url = new Uri(site, request[1]);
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
                    Console.WriteLine(url.GetLeftPart(UriPartial.Path) + " " + Uri.UnescapeDataString(url.Query.TrimStart('?')));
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

    static X509Certificate2 CertificateFor(string host, X509Certificate2 root)
    {
        ECDsa key = ECDsa.Create();
        CertificateRequest request = new CertificateRequest("CN=" + host, key, HashAlgorithmName.SHA256);
        SubjectAlternativeNameBuilder names = new SubjectAlternativeNameBuilder();
        names.AddDnsName(host);
        request.CertificateExtensions.Add(names.Build());
        return request.Create(root, root.NotBefore, root.NotAfter, RandomNumberGenerator.GetBytes(8)).CopyWithPrivateKey(key);
    }
}
