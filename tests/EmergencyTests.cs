using System;
using System.IO;
using System.Linq;
using Galdarix.Ble.DataContracts;
using StandIn.Server;
using Xunit;

namespace quabeRa.Tests
{
    /// <summary>
    /// The emergency jobs through the app as the console drives it: an employee's phone and the
    /// incident commander's phone on one service, pushes delivered as the service printed them.
    /// </summary>
    [Collection("Phone")]
    public class EmergencyTests
    {
        // A 4x4 red PNG, as the camera would save it.
        private static readonly byte[] Photo = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAQAAAAECAIAAAAmkwkpAAAAEElEQVR4nGP4z8AARwzEcQCukw/x0F8jngAAAABJRU5ErkJggg==");

        /// <summary>
        /// Ends the emergencies and lockdowns earlier tests left on the shared service.
        /// </summary>
        private static void NoEmergency(Phone phone)
        {
            lock (phone.State.Sync)
            {
                phone.State.Emergencies.Clear();
                phone.State.Lockdowns.Clear();
            }
        }

        /// <summary>
        /// The console command that delivers the user's last push with the badge, as the service
        /// printed it.
        /// </summary>
        private static string Push(Phone phone, string email, int badge)
        {
            lock (phone.State.Sync)
            {
                int id = phone.State.FindByEmail(email).CardholderId;
                var notice = phone.State.Notifications.Last(n => n.To != null && n.To.Contains(id) && n.Push != null && n.Push.Contains("\"Badge\":" + badge + ","));
                return "push default='" + notice.Push + "'";
            }
        }

        private static Emergency OnlyEmergency(Phone phone)
        {
            lock (phone.State.Sync)
            {
                return phone.State.Emergencies.Single();
            }
        }

        /// <summary>
        /// The employee raises a fire from the type picker, with a photo from the camera.
        /// </summary>
        private static string ReportFire(Phone employee, string text)
        {
            string photo = Path.Combine(Path.GetTempPath(), "fire-" + Guid.NewGuid().ToString("N") + ".png");
            File.WriteAllBytes(photo, Photo);
            try
            {
                employee.Do("start EmergencyActivity");
                employee.Do("tap recyclerView 1");
                employee.Do("type editText6 " + text);
                employee.Do("tap imageView16");
                employee.Do("photo " + photo);
                employee.Do("tap button7");
                return employee.Do("wait 1500");
            }
            finally
            {
                File.Delete(photo);
            }
        }

        [Fact]
        public void AnEmployeesFireReportWithAPhotoIsSentAndWaitsForTheCommander()
        {
            using (var employee = new Phone(Phone.Employee))
            {
                NoEmergency(employee);
                var picker = employee.Do("start EmergencyActivity");
                Assert.Contains("fragments: EmergencyFragment", picker);
                Assert.Contains("[emergency_title] TextView \"Fire\"", picker);
                var sent = ReportFire(employee, "Smoke on the second floor");

                Assert.Contains("[txtview_emergency_sent] TextView \"Emergency Reported\"", sent);
                Assert.Contains("(HP-1) 100 Harbor Way, Seattle", sent);
                var e = OnlyEmergency(employee);
                Assert.Equal(EmergencyStatus.Initiated, e.Status);
                Assert.True(e.IsIcApprovalRequired);
                Assert.Equal(EmergencyType.Fire, e.Type);
                Assert.Equal("Smoke on the second floor", e.AdditionalInfo);
                Assert.NotNull(e.ImageUrl);
                Assert.Contains("\"Badge\":13,", Push(employee, Phone.Commander, 13));

                employee.Do("tap button_continuewithout_calling");
                var drawer = employee.Do("menu imageActiveAlert");
                Assert.Contains("The emergency initiated by you is under review.", drawer);
            }
        }

        [Fact]
        public void TheCommanderApprovesAReportFromThePushAndEveryoneIsAlerted()
        {
            using (var employee = new Phone(Phone.Employee))
            using (var commander = new Phone(Phone.Commander))
            {
                NoEmergency(employee);
                ReportFire(employee, "Smoke in the stairwell");

                var popup = commander.Do(Push(commander, Phone.Commander, 13));
                Assert.Contains("Approval needed", popup);
                commander.Do("tap btnPositive");
                var details = commander.Do("wait 1500");
                Assert.Contains("== EmergencyReportApproval", details);
                Assert.Contains("[txtName] TextView \"Sam Lee\"", details);
                Assert.Contains("[txtAdditionalInfo] TextView \"Smoke in the stairwell\"", details);
                commander.Do("tap btnAlertAll");
                commander.Do("wait 1000");
                commander.Do("tap btnAlertAuthorities");
                var hub = commander.Do("wait 1500");

                Assert.Contains("== ActiveShooterActivity", hub);
                var e = OnlyEmergency(commander);
                Assert.Equal(EmergencyStatus.Approved, e.Status);
                Assert.False(e.IsIcApprovalRequired);

                // The employee's phone takes the alert to the emergency hub.
                var alert = employee.Do(Push(employee, Phone.Employee, 11));
                Assert.Contains("[dialogTitleMessage] TextView \"Fire\"", alert);
                employee.Do("tap btnPositive");
                var employeeHub = employee.Do("wait 1500");
                Assert.Contains("== ActiveShooterActivity", employeeHub);
                Assert.Contains("[buttonSafetyStatus] TextView \"Safety Status\"", employeeHub);
            }
        }

        [Fact]
        public void ARejectedReportShowsTheRejectionToTheReporterOnly()
        {
            using (var employee = new Phone(Phone.Employee))
            using (var commander = new Phone(Phone.Commander))
            {
                NoEmergency(employee);
                ReportFire(employee, "Burning smell");

                // A report that waits for approval is for commanders: the employee's phone drops it.
                var dropped = employee.Do(Push(employee, Phone.Commander, 13));
                Assert.DoesNotContain("Approval needed", dropped);

                commander.Do(Push(commander, Phone.Commander, 13));
                commander.Do("tap btnPositive");
                commander.Do("wait 1500");
                commander.Do("tap btnRejectAlertMessage");
                commander.Do("type edtOthers The smell comes from the kitchen");
                commander.Do("tap btnRejectAlert");
                var home = commander.Do("wait 1500");
                Assert.Contains("== MainActivity", home);
                Assert.Equal(EmergencyStatus.Rejected, OnlyEmergency(commander).Status);

                var rejection = employee.Do(Push(employee, Phone.Employee, 14));
                Assert.Contains("The smell comes from the kitchen", rejection);
                employee.Do("tap btnPositive");
                var rejected = employee.Do("wait 1000");
                Assert.Contains("== EmergencyRejected", rejected);
                Assert.Contains("\"Report Rejected\"", rejected);
                Assert.Contains("The Incident Commander has rejected the Fire sent by you.", rejected);
            }
        }

        [Fact]
        public void TheLiveHubCarriesChatSafetyAndTheResolution()
        {
            using (var employee = new Phone(Phone.Employee))
            using (var commander = new Phone(Phone.Commander))
            {
                NoEmergency(commander);
                commander.Do("start EmergencyActivity");
                var building = commander.Do("tap recyclerView 1");
                Assert.Contains("fragments: BuildingSelection", building);
                // A search, cleared again, leaves the whole list to pick from.
                commander.Do("tap ChangeBuilding");
                commander.Do("type svBuildings 200");
                commander.Do("type svBuildings");
                var picked = commander.Do("tap FilteredBuildingLV 0");
                Assert.Contains("[txtBuildingLocation] TextView \"(HP-1) 100 Harbor Way, Seattle\"", picked);
                Assert.Contains("[toolbarCallNum] TextView \"Call 911\"", picked);
                commander.Do("type txtEmergencyMsg Use the east stairs");
                commander.Do("tap btnAlertAll");
                commander.Do("wait 1500");
                commander.Do("tap alertDialogClose");
                Assert.Equal(EmergencyStatus.Approved, OnlyEmergency(commander).Status);
                Assert.Contains("\"Alert\":\"Use the east stairs\"", Push(employee, Phone.Employee, 11));
                // A photo the employee sent, waiting for the commander.
                lock (commander.State.Sync)
                {
                    OnlyEmergency(commander).Reports.Add(new Report { EmergencyReportId = "photo-1", ReportedBy = commander.State.FindByEmail(Phone.Employee).CardholderId, ImageName = "stairs.png", Url = "http://127.0.0.1:9/stairs.png", Status = EmergencyReportStatus.UnApproved, LastUpdate = DateTime.UtcNow });
                }

                employee.Do(Push(employee, Phone.Employee, 11));
                employee.Do("tap btnPositive");
                employee.Do("wait 1000");
                employee.Do("tap alertDialogClose");
                employee.Do("type edt_send_Message Trapped on floor 2");
                employee.Do("tap img_send_message_btn");
                employee.Do("wait 1000");
                Assert.Equal("Trapped on floor 2", OnlyEmergency(employee).Reports.Single(r => r.EmergencyReportId != "photo-1").TextMessage);

                // The commander sees the employee's report under All and asks for safety status;
                // the employee's chat shows the message once, as the poll brings it back.
                commander.Do("wait 5000");
                var chat = employee.Do("screen");
                Assert.Single(chat.Split('\n'), l => l.Contains("[txtMessage] TextView \"Trapped on floor 2\""));
                // Back from a tab returns to the one before, and the next tab is then shown alone.
                employee.Do("tap buttonImpDocument");
                Assert.Contains("fragments: LiveUpdatesFragment\n", employee.Do("back").Replace("\r", ""));
                Assert.Contains("fragments: SafetyStatusFragment\n", employee.Do("tap buttonSafetyStatus").Replace("\r", ""));
                employee.Do("tap buttonliveupdate");
                var all = commander.Do("tap rlAll");
                Assert.Contains("[txtName] TextView \"Sam Lee\"", all);
                Assert.Contains("Trapped on floor 2", all);
                // The service no longer has the photo, so its approval fails and the row stays as
                // it was.
                lock (commander.State.Sync)
                {
                    OnlyEmergency(commander).Reports.RemoveAll(r => r.EmergencyReportId == "photo-1");
                }
                commander.Do("tap imgreloadSend");
                var refused = commander.Do("wait 1000");
                Assert.DoesNotContain("\"Approving\"", refused);
                Assert.Equal(2, refused.Split('\n').Count(l => l.Contains("[imgreloadSend]")));
                commander.Do("tap buttonOccuantStatus");
                commander.Do("wait 1000");
                commander.Do("tap btnRequestOccupantStatus");
                Assert.Contains("Users notified", commander.Do("wait 1000"));
                commander.Do("tap btnPositive");
                var check = employee.Do(Push(employee, Phone.Employee, 15));
                string notification = check.Split('\n').First(l => l.StartsWith("notification ") && l.Contains("Safety check"));
                employee.Do("notify " + notification.Split(' ', ':')[1]);
                var safety = employee.Do("wait 1500");
                Assert.Contains("fragments: SafetyStatusFragment", safety);
                employee.Do("tap btn_safe");
                employee.Do("wait 1500");
                lock (employee.State.Sync)
                {
                    Assert.Equal(SafetyStatus.MarkSafe, OnlyEmergency(employee).Safety[employee.State.FindByEmail(Phone.Employee).CardholderId].Status);
                }

                commander.Do("tap buttonliveupdate");
                commander.Do("tap buttonOccuantStatus");
                var occupants = commander.Do("wait 1000");
                Assert.Contains("[txtSafeCount] TextView \"1\"", occupants);

                commander.Do("tap buttonTools");
                commander.Do("tap tabEmergencyResolution");
                commander.Do("type txtEmcResolveMsg All clear");
                commander.Do("tap btnResolveEmergency");
                var resolved = commander.Do("wait 1500");
                Assert.Contains("[txtview_emergency_resolved_top] TextView \"Fire Alert Resolved\"", resolved);
                Assert.Equal(EmergencyStatus.Restored, OnlyEmergency(commander).Status);

                var over = employee.Do(Push(employee, Phone.Employee, 12));
                Assert.Contains("All clear", over);
            }
        }

        [Fact]
        public void LockdownTakesTheAlertPinAndAStalePinIsRefused()
        {
            using (var commander = new Phone(Phone.Commander))
            {
                NoEmergency(commander);
                commander.Do("start EmergencyActivity");
                commander.Do("tap recyclerView 2");
                commander.Do("tap btnAlertAll");
                commander.Do("wait 1500");
                commander.Do("tap alertDialogClose");
                commander.Do("tap buttonTools");
                commander.Do("wait 1000");
                var panel = commander.Do("tap tabBuildingLockdown");
                Assert.Contains("[btnLockAllDoors] Button \"Lock All Doors\"", panel);
                commander.Do("tap btnLockAllDoors");
                var locked = commander.Do("wait 1500");
                Assert.Contains("[btnUnlockAllDoors] Button \"Unlock All Doors\"", locked);
                lock (commander.State.Sync)
                {
                    Assert.Equal(LockdownOrRestore.Lockdown, commander.State.Lockdowns[1]);
                }

                // The alert PIN changed on the service since the phone last fetched it.
                string pin;
                lock (commander.State.Sync)
                {
                    pin = commander.State.FindByEmail(Phone.Commander).AlertPin;
                    commander.State.FindByEmail(Phone.Commander).AlertPin = "9999";
                }
                try
                {
                    var refused = commander.Do("tap btnUnlockAllDoors") + commander.Do("wait 1500");
                    Assert.Contains("toast: \"An error occurred. Please try again.\"", refused);
                    Assert.Contains("[btnUnlockAllDoors] Button \"Unlock All Doors\"", refused);
                    lock (commander.State.Sync)
                    {
                        Assert.Equal(LockdownOrRestore.Lockdown, commander.State.Lockdowns[1]);
                    }
                }
                finally
                {
                    lock (commander.State.Sync)
                    {
                        commander.State.FindByEmail(Phone.Commander).AlertPin = pin;
                    }
                }
            }
        }

        [Fact]
        public void TheDuressAlertIsCancelledOnlyWithTheAlertPin()
        {
            using (var employee = new Phone(Phone.Employee))
            {
                var countdown = employee.Do("start AlertSentActivity");
                Assert.Contains("[txtAlertTime] TextView \"15\"", countdown);
                employee.Do("tap btnCancelAlert");
                employee.Do("wait 500");
                employee.Do("type edtTxttarget 1111");
                var wrong = employee.Do("tap txtDone");
                Assert.Contains("[txtErrorPinMessage] TextView \"Incorrect PIN.\"", wrong);
                Assert.Contains("== AlertSentActivity", wrong);

                string alertPin;
                lock (employee.State.Sync)
                {
                    alertPin = employee.State.FindByEmail(Phone.Employee).AlertPin;
                }
                employee.Do("type edtTxttarget " + alertPin);
                employee.Do("tap txtDone");
                var home = employee.Do("wait 500");
                Assert.Contains("== MainActivity", home);
            }
        }

        [Fact]
        public void TheDirectoryListsTheBuildingsCardholdersAndTheirDetails()
        {
            using (var commander = new Phone(Phone.Commander))
            {
                commander.Do("start CardHoldersActivity");
                var counts = commander.Do("wait 1500");
                int holders;
                lock (commander.State.Sync)
                {
                    holders = commander.State.Site.Cardholders.Count(c => c.BuildingId == 1);
                }
                Assert.Contains("[textView_Occupant_No] TextView \"" + holders + "\"", counts);
                Assert.Contains("[textView_BuildingName] TextView \"100 Harbor Way, Seattle\"", counts);
                commander.Do("tap relativeLayout_Occupant_No");
                var list = commander.Do("wait 500");
                Assert.Contains("[txt_cardholder_name] TextView \"Sam Lee\"", list);
                commander.Do("tap lv_account 5");
                var details = commander.Do("wait 500");
                Assert.Contains("[txt_OccupantName] TextView \"Sam Lee\"", details);
                Assert.Contains("Contact: 2065550102", details);
            }
        }
    }
}
