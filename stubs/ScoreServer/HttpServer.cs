/*
 * STAND-IN for the game's score/patch web server (scores.example, games.example), which cannot be
 * had. The transport: a small HTTP/1.1 server on a TcpListener. The game reaches it as its
 * http_proxy, so request lines come in absolute form (POST http://scores.example/... HTTP/1.1),
 * which HttpListener does not take; origin form works too. The body is read by Content-Length,
 * and each connection serves one request after another until the client closes it.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ScoreServer
{
    public static class HttpServer
    {
        public static void Run(int port, Endpoints endpoints)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("ScoreServer (stand-in for the game's score web server) on 127.0.0.1:" + port
                + "; start the game with http_proxy=http://127.0.0.1:" + port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client, endpoints)) { IsBackground = true }.Start();
            }
        }

        static void Serve(TcpClient client, Endpoints endpoints)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                var input = new BufferedStream(stream);
                try
                {
                    string requestLine;
                    while (!string.IsNullOrEmpty(requestLine = ReadLine(input)))
                    {
                        int length = 0;
                        for (string h; !string.IsNullOrEmpty(h = ReadLine(input));)
                            if (h.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                                length = int.Parse(h.Substring(15));
                        byte[] body = new byte[length];
                        input.ReadExactly(body);

                        string[] parts = requestLine.Split(' ');   // method, target, version
                        string path = parts[1].Split('?')[0];
                        string file = path.Substring(path.LastIndexOf('/') + 1);
                        var (status, answer, note) = endpoints.Handle(parts[0], file, body);

                        byte[] data = Encoding.UTF8.GetBytes(answer);
                        string reason = status == 200 ? "OK" : status == 400 ? "Bad Request" : status == 404 ? "Not Found" : "Method Not Allowed";
                        byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + " " + reason
                            + "\r\nContent-Type: " + (status == 200 ? "text/xml" : "text/plain") + "; charset=utf-8"
                            + "\r\nContent-Length: " + data.Length + "\r\n\r\n");
                        stream.Write(head.Concat(data).ToArray());
                        Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + parts[0] + " " + parts[1] + " -> " + status + " " + note);
                    }
                }
                catch (Exception e)
                {
                    if (!(e is IOException))
                        Console.Error.WriteLine(e);
                }
            }
        }

        /// <summary>One line without its CRLF; null when the client has closed the connection.</summary>
        static string ReadLine(Stream input)
        {
            var line = new StringBuilder();
            for (int b; (b = input.ReadByte()) != '\n'; )
            {
                if (b < 0)
                    return null;
                if (b != '\r')
                    line.Append((char)b);
            }
            return line.ToString();
        }
    }
}
