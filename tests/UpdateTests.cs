/*
 * Tests Updater's check by calling its private static bwUpdater_DoWork directly against a Python
 * server script from the stubs folder. Check writes the version file that the server serves and
 * picks a free loopback port. It then starts the server and points the default web proxy at it, so
 * requests that use that proxy reach it. It restores the proxy and kills the server whether the
 * check succeeds or throws.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Xunit;

namespace Multi_Convert.Tests
{
    public class UpdateTests
    {
        /// <summary>
        /// Runs Updater's own check against the stand-in update server, which serves a
        /// Multi-Convert.txt that names this version; returns the check's result.
        /// </summary>
        private static object Check(string version)
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(folder, "download"));
            // The file holds three lines: the program name, a download address and the version to
            // compare.
            File.WriteAllText(Path.Combine(folder, "download", "Multi-Convert.txt"), "Multi-Convert\nhttp://www.updates-one.example/download/Multi-Convert.zip\n" + version + "\n");

            // Binding to port 0 lets the system choose a free port, which is read and then
            // released for the server to bind.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            string server = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "update_server.py");
            ProcessStartInfo start = new ProcessStartInfo("python3", "\"" + server + "\" \"" + folder + "\" " + port);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            using (Process stub = Process.Start(start))
            {
                try
                {
                    // This blocks until the server writes its first line of output, so the proxy
                    // is not switched before that.
                    stub.StandardOutput.ReadLine();
                    // A check that a started program still runs must not see the stand-in.
                    BackgroundWorker running = (BackgroundWorker)typeof(Updater).GetField("bwUpdater", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                    while (running.IsBusy)
                        System.Windows.Forms.Application.DoEvents();
                    WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
                    // Run.Call is handed the Type, so the static handler is invoked with no
                    // instance. Its Result is the check's outcome.
                    DoWorkEventArgs work = new DoWorkEventArgs(0);
                    Run.Call(typeof(Updater), "bwUpdater_DoWork", null, work);
                    return work.Result;
                }
                finally
                {
                    WebRequest.DefaultWebProxy = proxy;
                    stub.Kill();
                }
            }
        }

        [Fact]
        public void AnotherVersionOnTheServerIsAnUpdateAndThisVersionIsNot()
        {
            // A version other than the assembly's own gives true, and the running assembly's
            // four-part version gives null.
            Assert.Equal(true, Check("9.9.9.9"));
            Assert.Null(Check(typeof(Updater).Assembly.GetName().Version.ToString(4)));
        }
    }
}
