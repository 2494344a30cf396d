/*
 * Runs the MaxPID.Api replacement in this process on a background thread, on a loopback port found
 * free, and holds the static constructor until a TCP connection to that port succeeds. Tests call
 * Use, which triggers that start once and points Constants.BaseUrl at the server. Parallel tests
 * are turned off because every test shares this server and the one static Device.
 */
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using MaxPID.Helpers;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MaxPID.Tests
{
    /// <summary>
    /// Starts the API replacement once, on a free loopback port, and points Constants.BaseUrl at it.
    /// </summary>
    public static class Api
    {
        static readonly int Port = FreePort();
        public static readonly string Url = "http://127.0.0.1:" + Port;

        static Api()
        {
            var args = new[] { "--urls", Url };
            new Thread(() => Assembly.Load("MaxPID.Api").EntryPoint.Invoke(null, new object[] { args })) { IsBackground = true }.Start();
            // At most 100 tries 100 ms apart, about ten seconds; after that the constructor
            // returns without an error.
            for (var tries = 0; tries < 100; tries++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", Port))
                        break;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public static void Use() => Constants.BaseUrl = Url;

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
