using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace quabeRa.Tests
{
    /// <summary>
    /// The account screens a registered user reaches from the drawer and the footer: profile and
    /// PIN, settings and schedule, the myGaldarix portal, about, and what the site does not offer.
    /// </summary>
    [Collection("Phone")]
    public class AccountTests
    {
        private const string Drawer = "menu Emergency Mode";

        /// <summary>
        /// Puts the user's PIN back as registration left it, and the temporary PINs sent, so the
        /// phones of other tests start as registered.
        /// </summary>
        private static void RestorePin(Phone phone)
        {
            lock (phone.State.Sync)
            {
                var user = phone.State.FindByEmail(Phone.Employee);
                user.Pin = user.AlertPin = "1234";
                user.TempPin = null;
                user.TempPinSends = 0;
            }
        }

        [Fact]
        public void ProfileShowsTheUserAndResetPinSetsANewPinWithTheMailedTemporaryPin()
        {
            using (var phone = new Phone(Phone.Employee))
            {
                try
                {
                    phone.Do(Drawer);
                    var profile = phone.Do("tap drawer 2");
                    Assert.Contains("fragments: EditProfileFragment", profile);
                    Assert.Contains("[txtEditProfileName] TextView \"Sam Lee\"", profile);
                    Assert.Contains("[txtPhoneNo] TextView \"+1 206-555-0102\"", profile);
                    // The app hides its photo button, so the profile offers no photo change.
                    Assert.DoesNotContain("imgEditProfile", profile);

                    phone.Do("tap txtResetPin");
                    phone.Do("type edittxtCurrentPin 1234");
                    phone.Do("tap btnContinue");
                    // The request's progress stays up for its ten seconds.
                    phone.Do("wait 9500");
                    phone.Do("type tempPin " + phone.TempPin(Phone.Employee));
                    var newPin = phone.Do("tap btncontinue");
                    Assert.Contains("[txt_temporary_PIN] TextView \"Enter a 4 digit PIN\"", newPin);
                    phone.Do("type edit_txt_new_pin 5678");
                    phone.Do("type edit_txt_confirm_pin 5678");
                    var done = phone.Do("tap btn_continue");

                    Assert.Contains("[TestSession] TextView \"New PIN set successfully\"", done);
                    lock (phone.State.Sync)
                    {
                        Assert.Equal("5678", phone.State.FindByEmail(Phone.Employee).Pin);
                    }
                }
                finally
                {
                    RestorePin(phone);
                }
            }
        }

        [Fact]
        public void AWrongCurrentPinAWrongTemporaryPinAndUnequalNewPinsAreRefused()
        {
            using (var phone = new Phone(Phone.Employee))
            {
                try
                {
                    phone.Do(Drawer);
                    phone.Do("tap drawer 2");
                    phone.Do("tap txtResetPin");
                    int sent;
                    lock (phone.State.Sync)
                    {
                        sent = phone.State.FindByEmail(Phone.Employee).TempPinSends;
                    }
                    phone.Do("type edittxtCurrentPin 4321");
                    var wrongCurrent = phone.Do("tap btnContinue");
                    Assert.Contains("[txtErrorMessage] TextView \"Invalid PIN.\"", wrongCurrent);
                    Assert.Contains("fragments: EditProfileFragment, CurrentPinFragment", wrongCurrent);
                    lock (phone.State.Sync)
                    {
                        Assert.Equal(sent, phone.State.FindByEmail(Phone.Employee).TempPinSends);
                    }

                    phone.Do("tap txtForgotPin");
                    phone.Do("wait 9500");
                    string mailed = phone.TempPin(Phone.Employee);
                    phone.Do("type tempPin " + (mailed == "000000" ? "111111" : "000000"));
                    var wrongTemp = phone.Do("tap btncontinue");
                    Assert.Contains("[txtMessage] TextView \"The PIN you entered did not match.\"", wrongTemp);
                    Assert.DoesNotContain("edit_txt_new_pin", wrongTemp);

                    phone.Do("type tempPin " + mailed);
                    phone.Do("tap btncontinue");
                    phone.Do("type edit_txt_new_pin 5678");
                    phone.Do("type edit_txt_confirm_pin 5679");
                    var unequal = phone.Do("tap btn_continue");
                    Assert.Contains("[txt_message] TextView \"PINs did not match.\"", unequal);
                    lock (phone.State.Sync)
                    {
                        Assert.Equal("1234", phone.State.FindByEmail(Phone.Employee).Pin);
                    }
                }
                finally
                {
                    RestorePin(phone);
                }
            }
        }

        [Fact]
        public void SettingsAndTheWorkScheduleAreSavedWithTheService()
        {
            using (var phone = new Phone(Phone.Employee))
            {
                phone.Do(Drawer);
                phone.Do("tap drawer 4");
                phone.Do("check switchSoundNotification");
                phone.Do("tap seekBar 6");
                var refreshed = phone.Do("tap imgUpdateWhitelist");
                Assert.Contains("toast: \"Reader List Updated.\"", refreshed);
                Assert.DoesNotContain("Elevator preferences", refreshed);

                phone.Do("tap imgAdvanceSettings");
                var tip = phone.Do("tap information");
                Assert.Contains("balloon at [information]: \"If you set work days and times", tip);
                var saturday = phone.Do("check chkSat");
                Assert.DoesNotContain("balloon at", saturday);
                Assert.Contains("[btnSave] Button \"Save\"", saturday);
                phone.Do("tap btnSave");

                lock (phone.State.Sync)
                {
                    var saved = phone.State.FindByEmail(Phone.Employee).Preferences.ToDictionary(p => p.ID, p => p.Value);
                    Assert.Equal(1, saved[1]);
                    Assert.Equal(2, saved[4]);
                    // Monday to Saturday, one bit per day from Sunday.
                    Assert.Equal(0x7E, saved[7]);
                }
            }
        }

        [Fact]
        public void WorkHoursSetWithTheTimePickerAreSavedAndKeptAfterARestart()
        {
            using (var phone = new Phone(Phone.PinReaderHolder))
            {
                phone.Do(Drawer);
                phone.Do("tap drawer 4");
                phone.Do("tap imgAdvanceSettings");
                phone.Do("tap lLayoutInTime");
                phone.Do("tap TimePicker 07:15");
                Assert.Contains("[txtInTimeValue] TextView \"07:15\"", phone.Do("button positive"));
                phone.Do("tap btnSave");
                lock (phone.State.Sync)
                {
                    Assert.Equal(7 * 60 + 15, phone.State.FindByEmail(Phone.PinReaderHolder).Preferences.Single(p => p.ID == 5).Value);
                }

                phone.Restart();
                phone.Do(Drawer);
                phone.Do("tap drawer 4");
                Assert.Contains("[txtInTimeValue] TextView \"07:15\"", phone.Do("tap imgAdvanceSettings"));
            }
        }

        [Fact]
        public void TheMyGaldarixButtonOpensThePortalWithATokenFromTheService()
        {
            using (var phone = new Phone(Phone.Employee))
            {
                phone.Do("tap ibHomeMyGaldarix");
                // The fingerprint prompt answers, then the service gives the token.
                var portal = phone.Do("wait 1500");

                Assert.Contains("fragments: MyGaldarixWebviewFragment", portal);
                var token = Regex.Match(portal, "mkt=([0-9A-F]+)\"").Groups[1].Value;
                lock (phone.State.Sync)
                {
                    Assert.True(phone.State.Sessions.TryGetValue(token, out var session));
                    Assert.Equal(phone.State.FindByEmail(Phone.Employee).CardholderId, session.CardholderId);
                }
            }
        }

        [Fact]
        public void AboutOpensThePrivacyPolicyAndTheStoreWhenTheServiceHasANewerVersion()
        {
            using (var phone = new Phone(Phone.Employee))
            {
                try
                {
                    phone.Do(Drawer);
                    var about = phone.Do("tap drawer 7");
                    Assert.Contains("[txtVersionNmbr] TextView \"1.0.0\"", about);
                    var upToDate = phone.Do("tap btnCheckUpdates");
                    Assert.Contains("[dialogMessage] TextView \"Your app is up to date.\"", upToDate);
                    phone.Do("tap btnPositive");

                    lock (phone.State.Sync)
                    {
                        phone.State.Site.Enterprise.AppLatestVersion = "1.1.0";
                    }
                    var store = phone.Do("tap btnCheckUpdates");
                    Assert.Contains("market://details?id=", store);
                    phone.Do("back");

                    var policy = phone.Do("tap txtPrivacyPolicy");
                    Assert.Contains("[pp_webview] WebView url \"file:///android_asset/privacy-policy.html\"", policy);
                }
                finally
                {
                    lock (phone.State.Sync)
                    {
                        phone.State.Site.Enterprise.AppLatestVersion = "1.0.0";
                    }
                }
            }
        }

        [Fact]
        public void WhatTheSiteDoesNotHaveIsNotOffered()
        {
            using (var phone = new Phone(Phone.Employee))
            {
                // The institution has Bluetooth, so the home is the doors' screen, not the
                // non-Bluetooth one; no overlay reader, no parking and no smart elevator.
                Assert.Contains("fragments: HomeFragment", phone.FirstScreen);
                var drawer = phone.Do(Drawer);
                Assert.Contains("\"Settings\"", drawer);
                Assert.DoesNotContain("\"Digital Keys\"", drawer);
                Assert.DoesNotContain("\"Parking\"", drawer);
                var settings = phone.Do("tap drawer 4");
                Assert.DoesNotContain("Elevator preferences", settings);
            }
        }
    }
}
