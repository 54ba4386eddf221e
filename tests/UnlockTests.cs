using System;
using System.Linq;
using System.Text;
using StandIn.Server;
using Xunit;

namespace quabeRa.Tests
{
    /// <summary>
    /// Unlocking doors: hands-free and by a tap on the reader tile over Bluetooth, "Open Gate"
    /// from the notification of a gate reader, and remote unlock over the network.
    /// </summary>
    [Collection("Phone")]
    public class UnlockTests
    {
        [Fact]
        public void HandsFreeUnlockAtThePkocEcdheReaderIsGrantedAndReported()
        {
            using (var phone = new Phone(Phone.Employee))
            {
                var start = DateTime.UtcNow;
                var seen = Until(phone, "near HP1-MAIN -45", "HP1-MAIN granted: open");

                Assert.Contains("[txtViewReaderNameCenter] TextView \"Main entrance\"", seen);
                Assert.True(Reported(phone, start, "ReportOfflineAccess", "HP1-MAIN: granted"));
            }
        }

        [Fact]
        public void HandsFreeUnlockWorksAgainAfterTheAppWasInTheBackground()
        {
            using (var phone = new Phone(Phone.Employee))
            {
                Assert.Contains("== (no activity)", phone.Do("home"));
                // The scanning service stops with the app in the background and starts again.
                phone.Do("wait 2000");
                Assert.Contains("fragments: HomeFragment", phone.Do("start SplashActivity"));

                Until(phone, "near HP1-MAIN -45", "HP1-MAIN granted: open");
            }
        }

        [Fact]
        public void APinReaderAsksForThePinAndOpensWithTheRightOneOnly()
        {
            using (var phone = new Phone(Phone.PinReaderHolder))
            {
                var start = DateTime.UtcNow;
                phone.Do("fingerprint none");
                Until(phone, "near HP1-LAB -80", "[txtViewReaderNameCenter] TextView \"Research lab\"");
                Assert.Contains("[txtDesc] TextView \"Use your GaldarixPresence PIN to unlock Research lab.\"", phone.Do("tap rLayoutCenter"));
                string Pin(string pin) => string.Concat(pin.Select((digit, i) => phone.Do("type editTextTapRdrPIN" + (i + 1) + " " + digit)));

                var wrong = Pin("4321") + phone.Do("wait 1000");
                Assert.Contains("[txtMessage] TextView \"Incorrect PIN. Try again.\"", wrong);
                Assert.DoesNotContain("HP1-LAB granted", wrong);
                Pin("1234");
                Assert.True(Reported(phone, start, "ReportOfflineAccess", "HP1-LAB: granted"));
            }
        }

        [Fact]
        public void EveryReaderProtocolOpensForTheRegisteredEmployee()
        {
            using (var phone = new Phone(Phone.Employee))
            {
                var start = DateTime.UtcNow;
                Until(phone, "near HP1-STAIR -45", "HP1-STAIR granted: open (key");
                phone.Do("away");
                Until(phone, "near HP1-SUITE -45", "HP1-SUITE granted: open (card");

                Assert.True(Reported(phone, start, "ReportOfflineAccess", "HP1-STAIR: granted"));
            }
        }

        [Fact]
        public void TapOnTheTileOpensAReaderTooFarForHandsFree()
        {
            using (var phone = new Phone(Phone.Employee))
            {
                var before = phone.Do("near HP1-MAIN -80") + phone.Do("wait 3000");

                Assert.Contains("[txtViewReaderNameCenter] TextView \"Main entrance\"", before);
                Assert.DoesNotContain("HP1-MAIN granted", before);
                Until(phone, "tap rLayoutCenter", "HP1-MAIN granted: intent open");
            }
        }

        [Fact]
        public void ACredentialThePkocReadersRefuseEndsInTheFailureReport()
        {
            using (var phone = new Phone(Phone.Employee))
            {
                var start = DateTime.UtcNow;
                Cardholder sam;
                System.Collections.Generic.List<int> readerIds;
                lock (phone.State.Sync)
                {
                    // The service no longer lists Sam's key for these readers; the phone still
                    // has them.
                    sam = phone.State.FindByEmail(Phone.Employee);
                    readerIds = sam.ReaderIds;
                    sam.ReaderIds = readerIds.Where(id => id != 101 && id != 102).ToList();
                }
                try
                {
                    Assert.Contains("not authorized here", Until(phone, "near HP1-MAIN -45", "HP1-MAIN denied: key"));
                    phone.Do("away");
                    Assert.Contains("not authorized here", Until(phone, "near HP1-STAIR -45", "HP1-STAIR denied: key"));

                    Assert.True(Reported(phone, start, "ReportOfflineAccess", "HP1-MAIN: denied, code 58"));
                    Assert.True(Reported(phone, start, "ReportOfflineAccess", "HP1-STAIR: denied, code 58"));
                    lock (phone.State.Sync)
                    {
                        Assert.DoesNotContain(phone.State.Events, e => e.Time >= start && e.Kind == "ReportOfflineAccess" && e.Detail.EndsWith("granted"));
                    }
                }
                finally
                {
                    lock (phone.State.Sync)
                    {
                        sam.ReaderIds = readerIds;
                    }
                }
            }
        }

        [Fact]
        public void OpenGateOnTheNotificationOfAGateReaderOpensItAndAReaderNotAssignedIsLeftAlone()
        {
            using (var phone = new Phone())
            {
                lock (phone.State.Sync)
                {
                    // The suite's reader opens by the notification's "Open Gate" (AppTap); the stair
                    // door is not Sam's.
                    phone.State.Site.Readers.Single(r => r.ReaderId == 103).ReaderType = 3;
                    phone.State.FindByEmail(Phone.Employee).ReaderIds.Remove(102);
                }
                phone.Onboard(Phone.Employee, Phone.EmployeePhone);

                var stair = phone.Do("near HP1-STAIR -45") + phone.Do("wait 3000");
                Assert.DoesNotContain("reader: ", stair);
                Assert.Contains("[txtAccessDenie] TextView \"No access to this door\"", stair);
                phone.Do("away");

                var gate = Until(phone, "near HP1-SUITE -45", "[Open Gate]");
                Assert.Contains("Office suite: Swipe and then press “Open Gate” action button", gate);
                Assert.DoesNotContain("HP1-SUITE granted", gate);
                Until(phone, "notify 103 0", "HP1-SUITE granted: intent open (card");
            }
        }

        [Fact]
        public void RemoteUnlockOpensTheDockGateAndTheServiceRecordsIt()
        {
            using (var phone = new Phone(Phone.Employee))
            {
                var start = DateTime.UtcNow;
                phone.Do("at 47.6097 -122.3331");
                phone.Do("menu Emergency Mode");
                phone.Do("tap drawer 1");
                Until(phone, "wait 500", "[tvUnlatchHeader] TextView \"Lobby\"");
                var doors = phone.Do("tap listFavElev 0");
                Assert.Contains("[tvUnlatchName] TextView \"Loading dock gate\"", doors);

                Until(phone, "tap imgLock", "[tvUnlatchStatus] TextView \"Unlocked\"");
                Assert.True(Reported(phone, start, "UnlatchDoor", "HP1-DOCK: granted"));
            }
        }

        /// <summary>
        /// Gives the command, then waits (up to 20 s) until the phone printed the text; returns all
        /// it printed.
        /// </summary>
        internal static string Until(Phone phone, string command, string text)
        {
            var seen = new StringBuilder(phone.Do(command));
            for (int i = 0; i < 20 && !seen.ToString().Contains(text); i++)
            {
                seen.Append(phone.Do("wait 1000"));
            }
            Assert.Contains(text, seen.ToString());
            return seen.ToString();
        }

        /// <summary>
        /// Whether the service journaled an event of that kind with that detail since then (waits up
        /// to 5 s, as the app reports in the background).
        /// </summary>
        private static bool Reported(Phone phone, DateTime since, string kind, string detail)
        {
            for (int i = 0; i < 10; i++)
            {
                lock (phone.State.Sync)
                {
                    if (phone.State.Events.Any(e => e.Time >= since && e.Kind == kind && e.Detail == detail))
                    {
                        return true;
                    }
                }
                System.Threading.Thread.Sleep(500);
            }
            return false;
        }
    }
}
