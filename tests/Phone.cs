using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.AspNetCore.Builder;
using StandIn.Server;
using Xunit;

namespace quabeRa.Tests
{
    /// <summary>
    /// Tests that start the app share the machine's loopback ports and CPU: one at a time.
    /// </summary>
    [CollectionDefinition("Phone", DisableParallelization = true)]
    public class PhoneCollection
    {
    }

    /// <summary>
    /// A phone running the app: the host console (stubs/Host) as the user runs it, against the
    /// stand-in service started in this process, with a fresh data folder.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        public const string Employee = "sam.lee@example.com";
        public const string EmployeePhone = "2065550102";
        public const string Commander = "alex.morgan@example.com";
        public const string CommanderPhone = "2065550101";

        private readonly WebApplication app;
        private readonly Process host;
        private readonly BlockingCollection<string> lines = new BlockingCollection<string>();
        private readonly string dataDir = Path.Combine(Path.GetTempPath(), "phone-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The stand-in service's state.
        /// </summary>
        public ServiceState State { get; }

        /// <summary>
        /// What the phone showed when it started.
        /// </summary>
        public string FirstScreen { get; }

        public Phone()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            (app, State) = ServerProgram.Start(url);
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8,
            };
            foreach (var arg in new[] { Path.Combine(AppContext.BaseDirectory, "StandIn.Host.dll"), "--server", url, "--data", dataDir })
            {
                start.ArgumentList.Add(arg);
            }
            host = Process.Start(start);
            host.OutputDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
            host.ErrorDataReceived += (s, e) => { };
            host.BeginOutputReadLine();
            host.BeginErrorReadLine();
            FirstScreen = Do("screen");
        }

        /// <summary>
        /// Gives the phone one console command and returns what it printed for it.
        /// </summary>
        public string Do(string command)
        {
            host.StandardInput.WriteLine(command);
            host.StandardInput.WriteLine("screen");
            host.StandardInput.Flush();
            var output = new StringBuilder();
            bool inCommand = false;
            while (lines.TryTake(out string line, TimeSpan.FromSeconds(90)))
            {
                if (line == "> " + command && !inCommand)
                {
                    inCommand = true;
                }
                else if (line == "> screen" && inCommand)
                {
                    return output.ToString();
                }
                else if (inCommand)
                {
                    output.AppendLine(line);
                }
            }
            throw new TimeoutException("the phone printed nothing more after: " + command + "\n" + output);
        }

        /// <summary>
        /// Registers the user on this phone through the onboarding screens, up to the main screen.
        /// </summary>
        public string Onboard(string email, string mobile, string pin = "1234")
        {
            Do("type edittxtEmail " + email);
            Do("type edittxtMobileNumber " + mobile);
            Do("check chkTc");
            Do("tap btnContinue");
            Do("scroll web_view_terms_and_condition");
            Do("check chkterms");
            Do("tap btn_Agree");
            Do("scroll webview");
            Do("check IsAgree");
            Do("tap btnContinue");
            Do("wait 2000");
            Do("type activity_regi_tempPIN_EditText " + TempPin(email));
            Do("tap activity_regi_cont_Button");
            Do("wait 1000");
            Do("type editTextPINConfirm " + pin);
            Do("type editTextConfirmPassword " + pin);
            Do("tap LogInBtn");
            Do("wait 1000");
            Do("tap txtSkiptut");
            return Do("wait 3000");
        }

        /// <summary>
        /// The temporary PIN the service mailed to the user.
        /// </summary>
        public string TempPin(string email)
        {
            lock (State.Sync)
            {
                return State.FindByEmail(email).TempPin;
            }
        }

        public void Dispose()
        {
            try
            {
                host.StandardInput.WriteLine("quit");
                host.StandardInput.Flush();
                if (!host.WaitForExit(10000))
                {
                    host.Kill(true);
                }
            }
            catch (Exception)
            {
                host.Kill(true);
            }
            app.StopAsync().GetAwaiter().GetResult();
            app.DisposeAsync().AsTask().GetAwaiter().GetResult();
            try
            {
                Directory.Delete(dataDir, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
