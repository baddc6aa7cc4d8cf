/*
 * Runs one ElmetroServer.exe process on port 9080, shared by every test in the domain, and sends
 * HTTP requests to the broker on port 9000 from a worker thread while the calling thread keeps
 * handling window messages. Start reuses a running server that was given the same release folder.
 * Otherwise it restarts the server and polls the port until a connection succeeds. The static
 * constructor stops the server when the test domain unloads.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace NorvaTix.Tests
{
    /// <summary>
    /// The stand-in server (server/ElmetroServer.exe in the app folder) on 127.0.0.1:9080, and
    /// HTTP calls to the broker on 127.0.0.1:9000 made while the window keeps pumping messages.
    /// </summary>
    internal static class StandIn
    {
        private static Process server;
        private static string serverRelease;

        static StandIn()
        {
            // the tests run in xunit's own AppDomain: its unload is the end of the run
            AppDomain.CurrentDomain.DomainUnload += (s, e) => Stop();
        }

        public static void Start(string releaseFolder = null)
        {
            // A live server started with the same release argument is kept; a different folder,
            // including null versus a folder, forces a restart.
            if (server != null && !server.HasExited && serverRelease == releaseFolder)
                return;
            Stop();
            server = Process.Start(new ProcessStartInfo("mono", "server/ElmetroServer.exe 9080" + (releaseFolder == null ? "" : " \"" + releaseFolder + "\""))
            {
                WorkingDirectory = AppFolder.Path,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            // Reading the redirected output and error streams asynchronously keeps them drained,
            // so the child is not blocked on a full pipe.
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();
            serverRelease = releaseFolder;
            // Up to 100 connection attempts 100 ms apart, about 10 s in all, before giving up.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", 9080).Close();
                    return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new Exception("the stand-in server did not start");
        }

        public static void Stop()
        {
            if (server != null && !server.HasExited)
            {
                server.Kill();
                server.WaitForExit();
            }
            server = null;
        }

        /// <summary>Runs work on another thread while the window's messages are pumped.</summary>
        public static T Pump<T>(Func<T> work)
        {
            // The broker window lives on the calling thread, so waiting by calling DoEvents every
            // 10 ms lets it keep handling messages while the work is in progress.
            Task<T> task = Task.Run(work);
            while (!task.IsCompleted)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // GetResult rethrows the work's own exception rather than wrapping it in an
            // AggregateException.
            return task.GetAwaiter().GetResult();
        }

        public static string Post(string path, string body, string contentType = "application/x-www-form-urlencoded")
        {
            return Pump(() =>
            {
                using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    client.Headers[HttpRequestHeader.ContentType] = contentType;
                    return client.UploadString("http://127.0.0.1:9000/" + path, body);
                }
            });
        }

        public static byte[] Get(string path)
        {
            return Pump(() =>
            {
                using (WebClient client = new WebClient())
                    return client.DownloadData("http://127.0.0.1:9000/" + path);
            });
        }
    }
}
