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
        public const string PinReaderHolder = "jordan.diaz@example.com";

        // Phones that start registered share one service, where their users are registered, and
        // start from a copy of the data folder the registration left.
        private static readonly object templatesLock = new object();
        private static (WebApplication App, ServiceState State, string Url) shared;
        private static readonly System.Collections.Generic.Dictionary<string, string> templates = new System.Collections.Generic.Dictionary<string, string>();

        private readonly WebApplication app;
        private Process host;
        private string url;
        private readonly BlockingCollection<string> lines = new BlockingCollection<string>();
        private string dataDir = Path.Combine(Path.GetTempPath(), "phone-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The stand-in service's state.
        /// </summary>
        public ServiceState State { get; private set; }

        /// <summary>
        /// What the phone showed when it started.
        /// </summary>
        public string FirstScreen { get; }

        /// <summary>
        /// A new phone with its own service.
        /// </summary>
        public Phone()
        {
            string url = FreeUrl();
            (app, State) = ServerProgram.Start(url);
            host = StartHost(url);
            FirstScreen = Do("screen");
        }

        /// <summary>
        /// A phone on which the user (a cardholder of the site) has registered, at the main screen.
        /// </summary>
        public Phone(string registeredUser)
        {
            lock (templatesLock)
            {
                if (shared.App == null)
                {
                    string url = FreeUrl();
                    var (sharedApp, sharedState) = ServerProgram.Start(url);
                    shared = (sharedApp, sharedState, url);
                }
                if (!templates.ContainsKey(registeredUser))
                {
                    State = shared.State;
                    host = StartHost(shared.Url);
                    Do("screen");
                    Onboard(registeredUser, State.FindByEmail(registeredUser).MobileNumber);
                    Quit();
                    templates[registeredUser] = dataDir;
                    dataDir = Path.Combine(Path.GetTempPath(), "phone-" + Guid.NewGuid().ToString("N"));
                    while (lines.TryTake(out _))
                    {
                    }
                }
                foreach (var file in Directory.GetFiles(templates[registeredUser], "*", SearchOption.AllDirectories))
                {
                    string copy = Path.Combine(dataDir, Path.GetRelativePath(templates[registeredUser], file));
                    Directory.CreateDirectory(Path.GetDirectoryName(copy));
                    File.Copy(file, copy);
                }
            }
            State = shared.State;
            host = StartHost(shared.Url);
            FirstScreen = Do("screen");
        }

        private static string FreeUrl()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return url;
        }

        private Process StartHost(string url)
        {
            this.url = url;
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
            var process = Process.Start(start);
            process.OutputDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
            process.ErrorDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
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
                else if (inCommand || line.StartsWith("toast: ") || line.StartsWith("reader: ") || line.StartsWith("crash: "))
                {
                    // Toasts, reader events and crashes print once: those that came with the last
                    // command's closing screen belong to this one.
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

        /// <summary>
        /// Quits the app and starts it again on its data folder; returns what it showed.
        /// </summary>
        public string Restart()
        {
            Quit();
            host = StartHost(url);
            return Do("screen");
        }

        private void Quit()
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
        }

        public void Dispose()
        {
            Quit();
            if (app != null)
            {
                app.StopAsync().GetAwaiter().GetResult();
                app.DisposeAsync().AsTask().GetAwaiter().GetResult();
            }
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
