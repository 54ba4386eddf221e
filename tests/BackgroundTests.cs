using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using StandIn.Server;
using Xunit;

namespace quabeRa.Tests
{
    /// <summary>
    /// Every screen the app declares, and the app's background work: the reader refresh, the
    /// phone's restart, the building's geofence and the app's process lifecycle.
    /// </summary>
    [Collection("Phone")]
    public class BackgroundTests
    {
        private const string InsideBuilding = "at 47.6097 -122.3331";
        private const string OutsideBuilding = "at 47.6200 -122.3331";

        [Fact]
        public void EveryDeclaredActivityOpensWithoutACrash()
        {
            var activities = Assembly.Load("quabeRa").GetTypes()
                .Where(t => typeof(Android.App.Activity).IsAssignableFrom(t) && t.GetCustomAttribute<Android.App.ActivityAttribute>() != null)
                .Select(t => t.Name)
                // The alert countdown sends an alert after 15 s: it opens last, as the phone closes.
                .OrderBy(name => name == "AlertSentActivity")
                .ToList();
            Assert.True(activities.Count > 25);
            using (var phone = new Phone(Phone.Employee))
            {
                foreach (var activity in activities)
                {
                    string screen = phone.Do("start " + activity);
                    Assert.DoesNotContain("crash:", screen);
                    Assert.DoesNotContain("error:", screen);
                }
            }
        }

        [Fact]
        public void AnAppUpdateRefreshesTheReadersInTheBackground()
        {
            using (var phone = new Phone(Phone.Employee))
            {
                phone.Do("menu Emergency Mode");
                string before = LastUpdated(phone.Do("tap drawer 4"));
                var start = DateTime.UtcNow;

                phone.Do("broadcast android.intent.action.MY_PACKAGE_REPLACED");
                phone.Do("wait 1500");
                // The app shows its options menu (the drawer's button) on the home screen, not on Settings.
                phone.Do("back");
                phone.Do("menu Emergency Mode");
                string after = LastUpdated(phone.Do("tap drawer 4"));

                Assert.NotEqual(before, after);
                lock (phone.State.Sync)
                {
                    Assert.True(phone.State.FindByEmail(Phone.Employee).ReaderRefreshTime >= start);
                }
            }
        }

        [Fact]
        public void WhenBluetoothComesBackOnTheAppScansAgain()
        {
            using (var phone = new Phone(Phone.Employee))
            {
                phone.Do("bluetooth off");
                phone.Do("near HP1-MAIN -75");
                string off = phone.Do("wait 1500");
                phone.Do("bluetooth on");
                string home = phone.Do("wait 1500");
                phone.Do("away");

                Assert.DoesNotContain("Main entrance", off);
                Assert.Contains("[txtViewReaderNameCenter] TextView \"Main entrance\"", home);
            }
        }

        [Fact]
        public void AfterARestartEnteringAndLeavingTheBuildingIsRecorded()
        {
            using (var phone = new Phone(Phone.Employee))
            {
                var start = DateTime.UtcNow;

                string inside = phone.Do(InsideBuilding);
                Assert.Contains("[GaldarixAlert]", inside);
                string outside = phone.Do(OutsideBuilding);
                Assert.DoesNotContain("[GaldarixAlert]", outside);

                var visits = EntriesAndExits(phone, start);
                Assert.Equal(new bool?[] { true, false }, visits.Select(e => e.Inside));
                Assert.Equal("HP-1: entry, 0 m", visits[0].Detail);
                Assert.All(visits, e => Assert.Equal(1, e.BuildingId));
            }
        }

        [Fact]
        public void WithTheAppClosedTheEntryIsRecordedAndShownOnReopening()
        {
            using (var phone = new Phone(Phone.Employee))
            {
                var start = DateTime.UtcNow;
                phone.Do("back");
                Assert.Contains("== (no activity)", phone.Do("back"));

                phone.Do(InsideBuilding);
                Assert.Equal(new bool?[] { true }, EntriesAndExits(phone, start).Select(e => e.Inside));

                phone.Do("start SplashActivity");
                string home = phone.Do("wait 2000");
                Assert.Contains("fragments: HomeFragment", home);
                Assert.Contains("[GaldarixAlert]", home);
                Assert.DoesNotContain("crash:", home);
            }
        }

        private static string LastUpdated(string settings)
        {
            var match = Regex.Match(settings, @"\[txtWhiteListLastUpdated\] TextView ""([^""]*)""");
            Assert.True(match.Success, settings);
            return match.Groups[1].Value;
        }

        private static System.Collections.Generic.List<JournalEvent> EntriesAndExits(Phone phone, DateTime since)
        {
            lock (phone.State.Sync)
            {
                int id = phone.State.FindByEmail(Phone.Employee).CardholderId;
                return phone.State.Events.Where(e => e.CardholderId == id && e.Kind == "BuildingEntryExit" && e.Time >= since).ToList();
            }
        }
    }
}
