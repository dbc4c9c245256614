using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CyvaVan.Service;
using Xunit;

namespace CyvaVan.Tests.Service
{
    /// <summary>
    /// The built service as the host runs it (mono-service, as the service manager would), each
    /// test with its own process: stopping ends what the process-wide hubs hold.
    /// </summary>
    public class ServiceHostTests
    {
        [Fact]
        public async Task OnShutDownService_StopsTheService()
        {
            using (var host = new HostedService())
            {
                using (var client = await ServiceClient.Connect(host.Url))
                {
                    // The reply may be lost when the host closes first.
                    await Task.WhenAny(client.ToServer.Invoke("OnShutDownService"), Task.Delay(5000));
                }

                // A pass already running when the monitor stops still ends.
                Assert.True(host.WaitUntilClosed());
                Thread.Sleep(500);
                int passes = host.Passes;
                Thread.Sleep(1000);
                Assert.Equal(passes, host.Passes);
            }
        }

        [Fact]
        public void StopSignal_StopsTheServiceThroughOnStop()
        {
            using (var host = new HostedService())
            {
                // mono-service takes the signal only once OnStart has returned, which the start
                // line precedes; the monitor's second pass comes after that.
                Assert.True(SpinWait.SpinUntil(() => host.Passes >= 2, 10000));
                Process.Start("kill", File.ReadAllText(host.LockFile).Trim()).WaitForExit();

                Assert.True(host.Process.WaitForExit(10000));
                Assert.Equal(0, host.Process.ExitCode);
                Assert.DoesNotContain("Unhandled Exception", host.Output);
            }
        }

        private sealed class HostedService : IDisposable
        {
            private readonly StringBuilder output = new StringBuilder();

            public HostedService()
            {
                this.Url = "http://127.0.0.1:" + ServiceFixture.FreePort() + "/";
                this.LockFile = Path.GetTempFileName();
                File.Delete(this.LockFile);
                // Beside the tests, with its libraries (the runner may load it from a copy of its own).
                string program = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, typeof(WindowsService).Assembly.GetName().Name + ".exe");
                this.Process = Process.Start(new ProcessStartInfo("mono-service", $"--no-daemon -l:{this.LockFile} {program} -testall -url {this.Url} -pause 200")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    WorkingDirectory = Path.GetDirectoryName(program),
                });
                this.Process.OutputDataReceived += (sender, e) => this.Append(e.Data);
                this.Process.ErrorDataReceived += (sender, e) => this.Append(e.Data);
                this.Process.BeginOutputReadLine();
                this.Process.BeginErrorReadLine();
                var end = DateTime.UtcNow.AddSeconds(30);
                while (!this.Output.Contains("Server running on " + this.Url) && DateTime.UtcNow < end)
                {
                    Thread.Sleep(100);
                }
            }

            public string Url { get; }

            public string LockFile { get; }

            public Process Process { get; }

            public string Output
            {
                get
                {
                    lock (this.output)
                    {
                        return this.output.ToString();
                    }
                }
            }

            /// <summary>
            /// The monitor's passes so far: it logs each one's time.
            /// </summary>
            public int Passes => this.Output.Split(new[] { "TIME =" }, StringSplitOptions.None).Length - 1;

            /// <summary>
            /// Whether the hubs stop answering within ten seconds.
            /// </summary>
            public bool WaitUntilClosed()
            {
                var end = DateTime.UtcNow.AddSeconds(10);
                while (DateTime.UtcNow < end)
                {
                    try
                    {
                        var request = WebRequest.Create(this.Url + "signalr/negotiate?clientProtocol=2.1");
                        request.Timeout = 1000;
                        request.GetResponse().Dispose();
                    }
                    catch (WebException)
                    {
                        return true;
                    }

                    Thread.Sleep(200);
                }

                return false;
            }

            public void Dispose()
            {
                if (!this.Process.HasExited && File.Exists(this.LockFile))
                {
                    Process.Start("kill", File.ReadAllText(this.LockFile).Trim()).WaitForExit();
                    this.Process.WaitForExit(10000);
                }

                if (!this.Process.HasExited)
                {
                    this.Process.Kill();
                }
            }

            private void Append(string line)
            {
                lock (this.output)
                {
                    this.output.AppendLine(line);
                }
            }
        }
    }
}
