using System;
using Xunit;
using static quabeRa.Tests.UnlockTests;

namespace quabeRa.Tests
{
    /// <summary>
    /// What the home screens show as the site sets it up: the non-Bluetooth home and its daily
    /// questionnaire, the smart elevator, a door the user has no access to, parking, incident
    /// videos and the review prompt.
    /// </summary>
    [Collection("Phone")]
    public class HomeTests
    {
        private const string NonBle = "casey.nguyen@example.com";
        private const string Parker = "riley.park@example.com";
        private const string Tower = "drew.hale@example.com";

        [Fact]
        public void ACardholderOfANonBluetoothInstitutionGetsTheNonBluetoothHome()
        {
            using (var phone = new Phone(NonBle))
            {
                Assert.Contains("fragments: HomeNonBLEFragment", phone.FirstScreen);
                Assert.Contains("[txtViewUserFirstName] TextView \"Casey Nguyen\"", phone.FirstScreen);
                Assert.DoesNotContain("[rLayoutHomeNoDoor]", phone.FirstScreen);
            }
        }

        [Fact]
        public void TheDailyQuestionnaireAsksTheSitesQuestionsKeepsTheAnswerAndSparesTheExempt()
        {
            using (var phone = new Phone(NonBle))
            {
                var asked = Until(phone, "screen", "[dialogNChanges_OKButton] Button \"I agree\"");
                Assert.Contains("[tvTitle] TextView \"Daily Screening Survey\"", asked);
                Assert.Contains("I have no fever or other symptoms of illness.", asked);

                var agreed = Until(phone, "tap dialogNChanges_OKButton", "[home_header_access_textView] TextView \"You agreed\"");
                lock (phone.State.Sync)
                {
                    var user = phone.State.FindByEmail(NonBle);
                    Assert.True(user.QuestionnaireAgreed);
                    Assert.Equal("2", user.QuestionnaireVersion);
                }
                Assert.DoesNotContain("dialog:", phone.Do("screen"));

                // Coming back to the app later that day keeps the answer.
                phone.Do("home");
                phone.Do("start SplashActivity");
                phone.Do("wait 2000");
                phone.Restart();
                Assert.Contains("[home_header_access_textView] TextView \"You agreed\"", phone.Do("wait 2000"));
            }
            using (var exempt = new Phone(Parker))
            {
                Assert.Contains("[home_header_access_textView] TextView \"EXEMPT\"", exempt.FirstScreen);
                Assert.DoesNotContain("dialog:", exempt.FirstScreen);
            }
        }

        [Fact]
        public void TheElevatorPreferenceIsSavedWithTheServiceAndTheLiftTakesTheUserThere()
        {
            using (var phone = new Phone(Tower))
            {
                phone.Do("menu imageActiveAlert");
                phone.Do("tap drawer 4");
                phone.Do("tap elevatorpref");
                Assert.Contains("[txtselectBuilding] TextView \"200 Harbor Way, Seattle (HP-2)\"", phone.Do("wait 500"));
                phone.Do("tap selectFloor");
                phone.Do("tap sensitivitySeekBar 0");
                phone.Do("tap btnDone");
                phone.Do("tap btnsaves");
                phone.Do("wait 1000");
                lock (phone.State.Sync)
                {
                    Assert.Equal(33, phone.State.FindByEmail(Tower).DefaultFloors[2]);
                }
                Until(phone, "near HP2-LIFT -45", "HP2-LIFT granted: elevator to floor 3");
            }

            // Another phone of the user learns the floor from the service's reader list.
            using (var phone = new Phone(Tower))
            {
                phone.Do("menu imageActiveAlert");
                phone.Do("tap drawer 4");
                phone.Do("tap relativeLayoutRefresh");
                phone.Do("wait 1500");
                Assert.Contains("[selectFloor] TextView \"3\"", phone.Do("tap elevatorpref"));
            }
        }

        [Fact]
        public void TheHomeFloorPickerCallsTheElevatorToTheChosenFloor()
        {
            using (var phone = new Phone(Tower))
            {
                var start = DateTime.UtcNow;
                Until(phone, "near HP2-HALL2 -45", "[txtViewReaderNameCenter] TextView \"Floor 2 elevator hall\"");
                Assert.Contains("[sensitivitySeekBar] NumberPicker \"3\"", phone.Do("tap PickerDialogCalled"));
                phone.Do("tap sensitivitySeekBar 2");
                Assert.Contains("[txtFLoor] TextView \"L\"", phone.Do("tap btnDone"));

                Until(phone, "wait 500", "HP2-HALL2 granted: elevator to floor 1");
                phone.Do("away");
                lock (phone.State.Sync)
                {
                    Assert.Contains(phone.State.Events, e => e.Time >= start && e.Kind == "CallElevator" && e.Detail == "HP-2: 2 to L (Down)");
                }

                // After a restart with a floor chosen, a reader refresh still takes the number the
                // service has for the user.
                phone.Restart();
                string number;
                lock (phone.State.Sync)
                {
                    number = phone.State.FindByEmail(Tower).MobileNumber;
                    phone.State.FindByEmail(Tower).MobileNumber = "2065550177";
                }
                try
                {
                    phone.Do("menu imageActiveAlert");
                    phone.Do("tap drawer 4");
                    Assert.Contains("toast: \"Reader List Updated.\"", phone.Do("tap imgUpdateWhitelist"));
                    phone.Do("back");
                    phone.Do("menu imageActiveAlert");
                    phone.Do("tap drawer 2");
                    Assert.Contains("[txtMobNumber] TextView \"+1 2065550177\"", phone.Do("tap txtUpdateNumber"));
                }
                finally
                {
                    lock (phone.State.Sync)
                    {
                        phone.State.FindByEmail(Tower).MobileNumber = number;
                    }
                }
            }
        }

        [Fact]
        public void ADoorTheUserIsNotAssignedToShowsNoAccess()
        {
            using (var phone = new Phone(Phone.Employee))
            {
                var seen = Until(phone, "near HP1-LAB -45", "[txtAccessDenie] TextView \"No access to this door\"");
                phone.Do("away");

                Assert.Contains("[txtViewReaderNameCenter] TextView \"Research lab\"", seen);
                Assert.DoesNotContain("HP1-LAB granted", seen);
            }
        }

        [Fact]
        public void AParkerOpensTheParkingPortalFromTheDrawer()
        {
            using (var phone = new Phone(Parker))
            {
                phone.Do("menu imageActiveAlert");
                Assert.Contains("[tvSideMenuTitle] TextView \"Parking\"", phone.Do("tap drawer 2"));
                var portal = phone.Do("tap drawer 3");

                Assert.Contains("fragments: EditParkingProfileFragment", portal);
                Assert.Contains("[myGaldarixWebView] WebView url \"https://parking.example/", portal);
            }
        }

        [Fact]
        public void TheServicesIncidentVideosAreListedWithTheNotifications()
        {
            using (var phone = new Phone(Parker))
            {
                phone.Do("menu imageActiveAlert");
                var list = Until(phone, "tap drawer 4", "[txtNotificationTitle] TextView \"Garage incident\"");

                Assert.Contains("[lblPlayVideo] TextView \"Play video\"", list);
                Assert.Contains("== VideoActivity", phone.Do("tap recyclerview_notification 0"));
            }
        }

        [Fact]
        public void AfterThreeSessionsGlimpseAsksForAStoreReview()
        {
            using (var phone = new Phone(Phone.Employee))
            {
                for (int session = 0; session < 3; session++)
                {
                    phone.Do("back");
                    phone.Do("back");
                    phone.Do("start SplashActivity");
                    phone.Do("wait 1500");
                }

                Until(phone, "tap ibGlimpse", "market://details?id=");
            }
        }
    }
}
