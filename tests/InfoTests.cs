using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Galdarix.Ble.DataContracts;
using StandIn.Server;
using Xunit;

namespace quabeRa.Tests
{
    /// <summary>
    /// The information screens of a registered phone: the phone number and its one-time code,
    /// building occupancy, notifications, important documents, help and contacting support.
    /// </summary>
    [Collection("Phone")]
    public class InfoTests
    {
        /// <summary>
        /// Repeats "screen" until the phone shows the text (the screen's work ends on the
        /// service's reply), and returns that screen.
        /// </summary>
        private static string Until(Phone phone, string text)
        {
            string screen = phone.Do("screen");
            for (int i = 0; i < 20 && !screen.Contains(text); i++)
            {
                screen = phone.Do("wait 250");
            }
            return screen;
        }

        private static string Otp(Phone phone)
        {
            lock (phone.State.Sync)
            {
                return phone.State.FindByEmail(Phone.Employee).Otp;
            }
        }

        /// <summary>
        /// The code with its last digit moved on by n (1-9): never the code itself.
        /// </summary>
        private static string Wrong(string code, int n)
        {
            return code.Substring(0, code.Length - 1) + (char)('0' + (code[code.Length - 1] - '0' + n) % 10);
        }

        /// <summary>
        /// The service's record of the employee's number goes back to the seeded one, so that
        /// other phones on the shared service see it unchanged.
        /// </summary>
        private static void RestoreNumber(Phone phone)
        {
            lock (phone.State.Sync)
            {
                var user = phone.State.FindByEmail(Phone.Employee);
                user.MobileNumber = Phone.EmployeePhone;
                user.CountryCode = "+1";
                user.MobileVerified = false;
                user.Otp = null;
            }
        }

        [Fact]
        public void ProfileVerifiesThePhoneNumberWithTheTextedCode()
        {
            using (var phone = new Phone(Phone.Employee))
            {
                try
                {
                    phone.Do("menu imageActiveAlert");
                    phone.Do("tap drawer 2");
                    var verify = phone.Do("tap txtUpdateNumber");
                    Assert.Contains("[txtMobNumber] TextView \"+1 2065550102\"", verify);
                    Assert.Contains("[txtMobNumber1] TextView \"is unverified.\"", verify);

                    phone.Do("tap btnVerify");
                    phone.Do("type editTxtEnterOtp " + Otp(phone));
                    phone.Do("tap btn_continue");
                    var done = Until(phone, "[txtPhoneUpdated]");

                    Assert.Contains("[txtPhoneUpdated] TextView \"Phone Number Verified.\"", done);
                    Assert.Contains("[txtUpdatedNumber] TextView \"+1 2065550102\"", done);
                    lock (phone.State.Sync)
                    {
                        Assert.True(phone.State.FindByEmail(Phone.Employee).MobileVerified);
                    }
                }
                finally
                {
                    RestoreNumber(phone);
                }
            }
        }

        [Fact]
        public void NewNumberIsTakenOnlyWithItsCodeAndAWrongCodeIsRefused()
        {
            using (var phone = new Phone(Phone.Employee))
            {
                try
                {
                    phone.Do("menu imageActiveAlert");
                    phone.Do("tap drawer 2");
                    phone.Do("tap txtUpdateNumber");
                    phone.Do("tap btnUpdate");
                    phone.Do("type edittxt_phone 2065550177");
                    phone.Do("tap btnForgotPassword");
                    string code = Otp(phone);

                    phone.Do("type editTxtEnterOtp " + Wrong(code, 1));
                    phone.Do("tap btn_continue");
                    var refused = Until(phone, "not valid");
                    Assert.Contains("The code you entered is not valid. 2 attempts remaining.", refused);
                    Assert.DoesNotContain("[txtPhoneUpdated]", refused);
                    lock (phone.State.Sync)
                    {
                        Assert.Equal(Phone.EmployeePhone, phone.State.FindByEmail(Phone.Employee).MobileNumber);
                    }

                    phone.Do("type editTxtEnterOtp " + code);
                    phone.Do("tap btn_continue");
                    var done = Until(phone, "[txtPhoneUpdated]");
                    Assert.Contains("[txtPhoneUpdated] TextView \"Phone Number Updated.\"", done);
                    Assert.Contains("[txtUpdatedNumber] TextView \"+1 206-555-0177\"", done);
                    lock (phone.State.Sync)
                    {
                        var user = phone.State.FindByEmail(Phone.Employee);
                        Assert.Equal("2065550177", user.MobileNumber);
                        Assert.True(user.MobileVerified);
                    }
                }
                finally
                {
                    RestoreNumber(phone);
                }
            }
        }

        [Fact]
        public void ThreeWrongCodesLockTheCodeScreen()
        {
            using (var phone = new Phone(Phone.Employee))
            {
                try
                {
                    phone.Do("menu imageActiveAlert");
                    phone.Do("tap drawer 2");
                    phone.Do("tap txtUpdateNumber");
                    phone.Do("tap btnVerify");
                    string code = Otp(phone);
                    string locked = null;
                    for (int i = 1; i <= 3; i++)
                    {
                        phone.Do("type editTxtEnterOtp " + Wrong(code, i));
                        phone.Do("tap btn_continue");
                        locked = Until(phone, i == 3 ? "Too many requests" : (3 - i) + " attempt");
                    }
                    Assert.Contains("[message] TextView \"Too many requests. Please try again after some time.\"", locked);

                    // The right code can't be sent until the lockout ends.
                    Assert.Contains("[btn_continue] Button \"Continue\" (disabled)", phone.Do("type editTxtEnterOtp " + code));
                    Assert.DoesNotContain("[txtPhoneUpdated]", phone.Do("tap btn_continue"));
                    lock (phone.State.Sync)
                    {
                        Assert.False(phone.State.FindByEmail(Phone.Employee).MobileVerified);
                    }
                }
                finally
                {
                    RestoreNumber(phone);
                }
            }
        }

        [Fact]
        public void GlimpseCountsTheServicesOccupantsAndSavesUnfavouriteZones()
        {
            using (var phone = new Phone(Phone.Employee))
            {
                int everyone;
                System.Collections.Generic.List<JournalEvent> seen;
                lock (phone.State.Sync)
                {
                    // Everyone is last seen at the office suite, the commander at the main
                    // entrance.
                    var s = phone.State;
                    everyone = s.Site.Cardholders.Count;
                    int from = s.Events.Count;
                    foreach (var c in s.Site.Cardholders)
                    {
                        s.Journal(c, "Presence", s.FindReader(c.EmailId == Phone.Commander ? "HP1-MAIN" : "HP1-SUITE"), "RSSI -60", true);
                    }
                    seen = s.Events.Skip(from).ToList();
                }
                try
                {
                    var glimpse = phone.Do("tap ibGlimpse");
                    var rows = Regex.Matches(glimpse, "\\[txt_space\\] TextView \"(\\w+)\"[^#]*?\\[txt_tempcount\\] TextView \"(\\d+)\"")
                        .ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
                    Assert.Equal("1", rows["Lobby"]);
                    Assert.Equal((everyone - 1).ToString(), rows["Offices"]);

                    // Both zones taken off the favourites: the service keeps both.
                    phone.Do("tap imgFav");
                    var none = phone.Do("tap imgFav");
                    Assert.Contains("[txtnoFavourite] TextView \"You have no favourites yet\"", none);
                    lock (phone.State.Sync)
                    {
                        var unfavourite = phone.State.FindByEmail(Phone.Employee).Preferences.Where(p => p.ID == 17).Select(p => p.Value).OrderBy(v => v);
                        Assert.Equal(new[] { 21, 22 }, unfavourite);
                    }

                    // All spaces, filtered to the second floor of the building.
                    phone.Do("tap LlSpaces");
                    phone.Do("tap rlSpace");
                    phone.Do("tap SelectBuildingLayout");
                    phone.Do("tap floorpicker 1");
                    phone.Do("tap btndone");
                    phone.Do("tap SelectFloorLayout");
                    phone.Do("tap floorpicker 1");
                    var floor = phone.Do("tap btndone");
                    Assert.Contains("[txtSelectFloorText] TextView \"Second floor\"", floor);
                    Assert.Contains("[txt_space] TextView \"Offices\"", floor);
                    Assert.DoesNotContain("[txt_space] TextView \"Lobby\"", floor);
                }
                finally
                {
                    lock (phone.State.Sync)
                    {
                        phone.State.FindByEmail(Phone.Employee).Preferences.RemoveAll(p => p.ID == 17);
                        phone.State.Events.RemoveAll(seen.Contains);
                    }
                }
            }
        }

        [Fact]
        public void NotificationsListTheServicesNoticesOnceAndPlayAnIncidentVideo()
        {
            using (var phone = new Phone(Phone.Employee))
            {
                var notice = new Notice { Detail = new NotificationDetail { MessageId = 9001, Subject = "Fire drill", Body = "A fire drill starts at noon.", MessageDate = "2025-03-02T10:00:00" } };
                lock (phone.State.Sync)
                {
                    notice.To = new System.Collections.Generic.List<int> { phone.State.FindByEmail(Phone.Employee).CardholderId };
                    phone.State.Notifications.Add(notice);
                }
                try
                {
                    phone.Do("menu imageActiveAlert");
                    phone.Do("tap drawer 3");
                    phone.Do("back");
                    phone.Do("menu imageActiveAlert");
                    phone.Do("tap drawer 3");
                    var list = Until(phone, "Fire drill");
                    Assert.Single(Regex.Matches(list, "\\[txtNotificationTitle\\] TextView \"Fire drill\""));
                    Assert.Contains("[txtNotificationDescription] TextView \"A fire drill starts at noon.\"", list);

                    phone.Do("push 'default={\"Title\":\"Incident video\",\"Alert\":\"Watch the briefing\",\"Badge\":16,\"Sound\":\"default\",\"Data\":{\"VideoUrl\":\"https://video.example/brief.mp4\",\"IncId\":\"INC-7\"}}'");
                    phone.Do("back");
                    phone.Do("menu imageActiveAlert");
                    var withVideo = phone.Do("tap drawer 3");
                    Assert.Contains("[lblPlayVideo] TextView \"Play video\"", withVideo);
                    var video = phone.Do("tap recyclerview_notification 0");
                    Assert.Contains("== VideoActivity", video);
                    Assert.Contains("[toolbar_title] TextView \"Video\"", video);
                    Assert.DoesNotContain("dialog:", video);
                    Assert.DoesNotContain("crash:", video);
                }
                finally
                {
                    lock (phone.State.Sync)
                    {
                        phone.State.Notifications.Remove(notice);
                    }
                }
            }
        }

        [Fact]
        public void ImportantDocumentsOpenTheServicesPdfInAViewer()
        {
            using (var phone = new Phone(Phone.Employee))
            {
                phone.Do("menu imageActiveAlert");
                phone.Do("tap drawer 5");
                phone.Do("tap drawer 10");
                var docs = Until(phone, "Emergency contacts");
                Assert.Contains("[important_emergency_title] TextView \"Evacuation plan\"", docs);

                var viewer = phone.Do("tap recyclerView 1");
                Assert.Contains("== External", viewer);
                Assert.Contains("dat=https://docs.example/harborpoint/emergency-contacts.pdf typ=application/pdf", viewer);
                Assert.Contains("fragments: ImportantDocumentFragment", phone.Do("back"));
            }
        }

        [Fact]
        public void HelpOpensTheTroubleshootingPdfTheHowToVideosAndTheFaqAndTheDrawerStillOpensAfter()
        {
            using (var phone = new Phone(Phone.Employee))
            {
                phone.Do("menu imageActiveAlert");
                phone.Do("tap drawer 5");
                var pdf = phone.Do("tap drawer 6");
                Assert.Contains("== External", pdf);
                Assert.Contains("/files/Troubleshooting.pdf typ=application/pdf", pdf);
                // The viewer opens in its own task: Back returns to the app.
                Assert.Contains("== MainActivity", phone.Do("back"));

                phone.Do("tap drawer 7");
                var video = phone.Do("tap lvHowToVideos 0");
                Assert.Contains("[toolbar_title] TextView \"Hands-Free Access\"", video);
                Assert.DoesNotContain("crash:", video);
                Assert.Contains("== HowToActivity", phone.Do("back"));
                phone.Do("back");

                phone.Do("menu imageActiveAlert");
                phone.Do("tap drawer 5");
                var faq = phone.Do("tap drawer 9");
                Assert.Contains("fragments: FAQFragment", faq);
                Assert.Contains("[tvLS1Q] TextView \"Q: Why does the app need my location?\"", faq);
                phone.Do("back");
                Assert.Contains("[tvSideMenuTitle] TextView \"Settings\"", phone.Do("menu imageActiveAlert"));
            }
        }

        [Fact]
        public void ContactSupportMailsAnEncryptedReportAndSendsTheDiagnostics()
        {
            using (var phone = new Phone(Phone.Employee))
            {
                int before;
                lock (phone.State.Sync)
                {
                    before = phone.State.Events.Count;
                }
                phone.Do("menu imageActiveAlert");
                var contact = phone.Do("tap drawer 6");
                Assert.Contains("[txtEMail] TextView \"support@harborpoint.example\"", contact);

                var mail = phone.Do("tap txtEMail");
                Assert.Contains("act=android.intent.action.SEND typ=message/rfc822", mail);
                Assert.Contains("android.intent.extra.EMAIL=[support@harborpoint.example]", mail);
                string report = Regex.Match(mail, "android.intent.extra.STREAM=content://[^/]+/root(/[^}, ]+)").Groups[1].Value;
                Assert.EndsWith("/files/KPLogs.pdf", report);
                Assert.Contains("/Encrypt", File.ReadAllText(report));

                phone.Do("back");
                Assert.Contains("act=android.intent.action.DIAL dat=tel:2065550199", phone.Do("tap txtContactPhone"));

                string[] kinds = null;
                for (int i = 0; i < 20; i++)
                {
                    lock (phone.State.Sync)
                    {
                        int sam = phone.State.FindByEmail(Phone.Employee).CardholderId;
                        kinds = phone.State.Events.Skip(before).Where(e => e.CardholderId == sam).Select(e => e.Kind).ToArray();
                    }
                    if (kinds.Count(k => k == "DeviceLog") == 2 && kinds.Count(k => k == "DeviceInformation") == 2)
                    {
                        break;
                    }
                    Thread.Sleep(250);
                }
                Assert.Equal(2, kinds.Count(k => k == "DeviceInformation"));
                Assert.Equal(2, kinds.Count(k => k == "DeviceLog"));
            }
        }
    }
}
