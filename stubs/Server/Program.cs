// Stands in for the building-access service: the V6 REST routes under /BleService/API/ that the
// app's ServiceManager and EmergencyManager (alraVoCommon) call, with the same DTOs (GaldarixBleDataContracts) written and read
// by Newtonsoft.Json. Every reply is the ServiceResponse envelope with HTTP 200. Temporary PINs and
// one-time passwords, which the real service mails or texts, and push messages are printed on the
// console. Start: dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080 [--site FILE]
using Galdarix.Ble.DataContracts;
using Galdarix.Ble.DataContracts.Request;
using Galdarix.Ble.DataContracts.Response;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace StandIn.Server
{
    /// <summary>
    /// The stand-in service: builds the web app, seeds its state from the site file and maps the
    /// routes.
    /// </summary>
    public static class ServerProgram
    {
        private const string Suspended = "Your account is no longer active, please contact your authorizer for more information.";
        private const string InvalidToken = "Invalid Security Token provided in HTTP header.";
        private const string WrongPin = "Please enter correct PIN.";
        private const string NotAuthorized = "You are not authorized to perform this operation.";

        // Badges of push messages (the app's Constants.NoticationBadge).
        private const int EmergencyReported = 11, EmergencyResolved = 12, ReportWaitsForApproval = 13, EmergencyRejected = 14, RespondingToEmergency = 15;

        // The app appends " or <support address>" and links characters 98 to 116, so this text
        // has 94 characters.
        private const string UnknownEmail = "Invalid email ID. The e-mail address is not registered with us. Please contact your authorizer";

        /// <summary>
        /// Who may call a route: anyone (the registration calls name the user in their body), or
        /// a cardholder with a valid token from a registration.
        /// </summary>
        private enum Access
        {
            Anonymous,
            User
        }

        /// <summary>
        /// Runs the service until it is stopped.
        /// </summary>
        public static void Main(string[] args)
        {
            Build(args).App.Run();
        }

        /// <summary>
        /// Builds and starts the service on the given URL (for tests) and returns it with its
        /// state. The site file defaults to the site.json next to the assembly.
        /// </summary>
        public static (WebApplication App, ServiceState State) Start(string url, string siteFile = null)
        {
            var args = new List<string> { "--urls", url };
            if (siteFile != null)
            {
                args.Add("--site");
                args.Add(siteFile);
            }
            var server = Build(args.ToArray());
            server.App.StartAsync().GetAwaiter().GetResult();
            return server;
        }

        /// <summary>
        /// Builds the web app and its state from the command line (--urls, --site).
        /// </summary>
        public static (WebApplication App, ServiceState State) Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var state = ServiceState.Load(builder.Configuration["site"] ?? Path.Combine(AppContext.BaseDirectory, "site.json"));
            var app = builder.Build();
            MapRoutes(app, state);
            return (app, state);
        }

        /// <summary>
        /// Maps every route the clients call, the uploaded files and the fallback.
        /// </summary>
        private static void MapRoutes(WebApplication app, ServiceState s)
        {
            var api = app.MapGroup("/BleService/API");
            var site = s.Site;
            var enterprise = site.Enterprise;

            // Onboarding, PINs, tokens.
            Map<ValidateUserRequest>(api, "POST", "ValidateUser", Access.Anonymous, s, (req, _, _) => ValidateUser(s, req));
            Map<GenerateTempPinRequest>(api, "POST", "GenerateTempPin", Access.Anonymous, s, (req, _, _) => MailTempPin(s, req.EmailId, req.IsTokenRequired));
            Map<UpdatePinRequest>(api, "POST", "ForgotPIN", Access.Anonymous, s, (req, _, _) => MailTempPin(s, req.EmailId, false));
            Map<RegisterRequest>(api, "POST", "RegisterUser", Access.Anonymous, s, (req, _, _) => RegisterUser(s, req));
            Map<NewPinRequest>(api, "POST", "SetNewPin", Access.User, s, (req, user, _) =>
            {
                if (string.IsNullOrWhiteSpace(req.Pin) || req.Pin.Length < 4 || !req.Pin.All(char.IsDigit))
                {
                    return Fail("The PIN must have at least 4 digits.");
                }
                user.Pin = user.AlertPin = req.Pin;
                return Ok("Your PIN has been set.");
            });
            Map<MyGaldarixPinRequest>(api, "POST", "SetMyGaldarixPin", Access.User, s, (req, user, _) =>
            {
                string failure = CheckTempPin(s, user, req.TempPin);
                if (failure != null)
                {
                    return Fail(failure);
                }
                // The app sends the temporary PIN alone and sets the new PIN with SetNewPin.
                if (req.NewPin == null)
                {
                    return Ok(new MyJalbevikPinResponse(), "The temporary PIN is correct.");
                }
                if (string.IsNullOrWhiteSpace(req.NewPin) || req.NewPin.Length < 4 || !req.NewPin.All(char.IsDigit))
                {
                    return Fail("The PIN must have at least 4 digits.");
                }
                user.Pin = user.AlertPin = req.NewPin;
                return Ok(new MyJalbevikPinResponse(), "Your PIN has been set.");
            });
            Map<MyGaldarixTokenRequest>(api, "POST", "MyGaldarixToken", Access.User, s, (req, user, http) =>
                (object)SignatureRefusal(user, http) ?? (user.Pin != null && req.AuthorizerPin == user.Pin ? Ok(s.NewToken(user, false)) : Fail(InvalidToken, TokenStatus.Invalid)));
            Map<MyGaldarixUser>(api, "POST", "SecurityToken", Access.Anonymous, s, (req, _, _) =>
            {
                var user = s.FindByEmail(req.EmailId);
                if (user == null || !user.Registered || user.Pin == null || user.Pin != req.Pin)
                {
                    return Fail(WrongPin);
                }
                return user.Suspended ? Fail(Suspended) : Ok(new TokenResponse { Token = s.NewToken(user, true), CardholderId = user.CardholderId });
            });
            Map<RegisterUserForAlertRequest>(api, "POST", "RegisterUserForAlert", Access.User, s, (req, user, _) =>
            {
                if (string.IsNullOrWhiteSpace(req.AlertPin) || !req.AlertPin.All(char.IsDigit))
                {
                    return Fail("The alert PIN must be digits.");
                }
                user.AlertPin = req.AlertPin;
                user.AlertRegistrationTime = DateTime.UtcNow;
                return Ok(new RegisterAlertResponse { AlertPin = user.AlertPin });
            });
            Map<UpdatePKOCRequest>(api, "PUT", "UpdatePKOC", Access.User, s, (req, user, _) =>
            {
                if (!string.IsNullOrWhiteSpace(req.PKOC))
                {
                    user.PKOC = req.PKOC.ToUpperInvariant();
                }
                if (!string.IsNullOrWhiteSpace(req.NFCPKOC))
                {
                    user.NFCPKOC = req.NFCPKOC.ToUpperInvariant();
                }
                return Ok(new UpdatePKOCResponse { CardDetail = PkocCard(user) });
            });
            Map<UpdateDeviceIdRequest>(api, "POST", "UpdateDeviceId", Access.User, s, (req, user, _) =>
            {
                user.DeviceRegistrationID = req.DeviceRegistrationID;
                return Ok(new UpdateDeviceIdResponse());
            });
            Map<SendOTPRequest>(api, "POST", "SendOTP", Access.User, s, (req, user, _) =>
            {
                string mobile = Digits(req.MobileNumber);
                if (mobile.Length < 7)
                {
                    return Fail("You have entered an invalid phone number.");
                }
                if (user.Otp != null && user.OtpExpires > DateTime.UtcNow && user.OtpMobile == mobile && !req.ResendOtpFlag)
                {
                    return Fail("Valid OTP already exists. Try again after 15 minutes.");
                }
                user.Otp = ServiceState.NewCode(6);
                user.OtpMobile = mobile;
                user.OtpDialingCode = req.DialingCode;
                user.OtpExpires = DateTime.UtcNow.AddMinutes(site.OtpLifetimeMinutes);
                user.OtpTries = 0;
                Console.WriteLine($"OTP for {req.DialingCode} {mobile}: {user.Otp}");
                // The app shows the message of a successful send as the screen's status line.
                return Ok("An OTP has been sent to your phone.", "An OTP has been sent to your phone.");
            });
            Map<VerifyOTPRequest>(api, "POST", "VerifyOTP", Access.User, s, (req, user, _) =>
            {
                if (user.Otp == null || user.OtpExpires <= DateTime.UtcNow || user.OtpMobile != Digits(req.MobileNumber))
                {
                    return Fail("OTP you entered has expired. Please request a new one.");
                }
                if (req.Pin != user.Otp)
                {
                    if (++user.OtpTries >= site.OtpTries)
                    {
                        user.Otp = null;
                    }
                    return Fail("Invalid OTP");
                }
                user.MobileNumber = user.OtpMobile;
                user.CountryCode = user.OtpDialingCode ?? user.CountryCode;
                user.MobileVerified = true;
                user.Otp = null;
                return Ok("Your phone number has been verified.");
            });

            // Readers, buildings, settings.
            Map<AuthorizedReadersRequest>(api, "POST", "AuthorizedReaders", Access.User, s, (req, user, _) =>
            {
                user.Device = $"{req.DeviceManufacturer} {req.DeviceModel}, OS {req.DeviceOS}, app {req.AppVersion}";
                return Ok(AuthorizedReaders(s, user));
            });
            Map<NoBody>(api, "PUT", "UpdateReaderRefreshTime", Access.User, s, (_, user, _) =>
            {
                user.ReaderRefreshTime = DateTime.UtcNow;
                return Ok(true);
            });
            Map<NoBody>(api, "GET", "BeaconDescription", Access.User, s, (_, user, _) =>
                Ok(new BeaconDescriptionResponse { Beacons = s.ReadersOf(user).Select(r => Beacon(s, r)).ToList() }));
            Map<BeaconDetail>(api, "POST", "BeaconDescription", Access.User, s, (req, user, _) =>
            {
                var reader = s.FindReader(req.Major, req.Minor);
                s.Journal(user, "BeaconDescription", reader, $"RSSI {req.RSSIValue}", reader != null ? true : null);
                return Ok(new BeaconDescriptionResponse { Beacons = reader == null ? new List<Beacon>() : new List<Beacon> { Beacon(s, reader) } });
            });
            Map<NoBody>(api, "GET", "Preferences", Access.User, s, (_, user, _) => Ok(new GetPreferencesResponse { UserPreferences = user.Preferences }));
            Map<SetPreferencesRequest>(api, "POST", "Preferences", Access.User, s, (req, user, _) =>
            {
                foreach (var preference in req.UserPreferences ?? new List<UserPreferences>())
                {
                    // Favourite doors (14), recent doors (15) and unfavourite zones (17) are lists
                    // whose values are added and deleted one by one; other preferences hold one value.
                    bool list = preference.ID == 14 || preference.ID == 15 || preference.ID == 17;
                    user.Preferences.RemoveAll(x => x.ID == preference.ID && (!list || x.Value == preference.Value));
                    if (preference.OperationType != OperationType.Del)
                    {
                        user.Preferences.Add(new UserPreferences { ID = preference.ID, Name = preference.Name, Value = preference.Value, OperationType = OperationType.Add });
                    }
                }
                return Ok("Preferences saved.");
            });
            Map<NoBody>(api, "GET", "ReaderSensitivity", Access.User, s, (_, user, _) =>
                Ok(new ReaderSensitivityResponse { ReaderSensitivity = user.Sensitivity.Select(x => new ReaderSensitivity { ReaderId = x.Key, Sensitivity = x.Value }).ToList() }));
            Map<List<ReaderSensitivity>>(api, "POST", "ReaderSensitivity", Access.User, s, (req, user, _) =>
            {
                foreach (var item in req.Where(x => user.ReaderIds.Contains(x.ReaderId)))
                {
                    user.Sensitivity[item.ReaderId] = item.Sensitivity;
                }
                return Ok(new ReaderSensitivityResponse { ReaderSensitivity = user.Sensitivity.Select(x => new ReaderSensitivity { ReaderId = x.Key, Sensitivity = x.Value }).ToList() });
            });
            Map<NoBody>(api, "GET", "ReaderSettings", Access.Anonymous, s, (_, _, http) =>
            {
                var reader = s.FindReader(int.TryParse(http.Request.Query["ReaderID"], out int id) ? id : 0);
                return reader == null ? Fail("Reader not found.") : Ok(new ReaderSettingsResponse { BuildingNum = s.FindBuilding(reader.BuildingId)?.BuildingNumber, ReaderNum = reader.ReaderDesignator });
            });
            Map<NoBody>(api, "GET", "ContactDetails", Access.User, s, (_, _, _) => Ok(new ContactDetailsResponse { EmailId = enterprise.SupportEmail, MobileNumber = enterprise.SupportPhone }));
            Map<NoBody>(api, "GET", "Cardholder", Access.User, s, (_, user, _) => Ok(new CardholderResponse { CardID = user.CardID, ExternalNumber = user.ExternalNumber }));
            Map<NoBody>(api, "GET", "NonBleReaders", Access.User, s, (_, user, _) =>
            {
                var readers = s.ReadersOf(user).Where(r => r.IsRemoteUnlock).ToList();
                return Ok(new NonBleReadersResponse { ReaderDetailsList = readers.Select(r => ReaderDetailsOf(s, r, user)).ToList(), BuildingLocationList = Locations(s, readers.Select(r => r.BuildingId)) });
            });
            Map<NoBody>(api, "GET", "AuthorizerScope", Access.User, s, (_, user, _) =>
                Ok(new AuthorizerScopeResponse
                {
                    AuthorizerScopeList = BuildingsOf(s, user).Select(b => new AuthorizerScope { InstId = enterprise.InstId, BuildingName = b.BuildingAddress, BuildingId = b.BuildingId, BuildingNumber = b.BuildingNumber, IsPreferredBldg = b.BuildingId == user.BuildingId, InstIdList = new List<int> { enterprise.InstId } }).ToList()
                }));
            Map<GetAllCardHolderRequest>(api, "POST", "GetAllCardHolder", Access.User, s, (req, user, _) =>
            {
                var building = site.Buildings.FirstOrDefault(b => b.BuildingNumber == req.BuildingNumber) ?? s.FindBuilding(user.BuildingId);
                var holders = site.Cardholders.Where(c => c.BuildingId == building.BuildingId || s.ReadersOf(c).Any(r => r.BuildingId == building.BuildingId)).ToList();
                return Ok(new GetAllCardHolderResponse
                {
                    CardHolderList = holders.Select(c => new GetAllCardHolder { CardHolderId = c.CardholderId, FirstName = c.FirstName, LastName = c.LastName, ProfileImage = c.ProfileImageUrl, MobileNumber = c.MobileNumber, EmailId = c.EmailId, CardIdList = new List<int> { int.Parse(c.CardID, CultureInfo.InvariantCulture) } }).ToList(),
                    CardIdList = holders.Where(c => InBuilding(s, c, building.BuildingId)).Select(c => c.CardholderId).ToList()
                });
            });
            Map<NoBody>(api, "GET", "GetBuildingZoneDetails", Access.User, s, (_, user, _) =>
            {
                var buildings = BuildingsOf(s, user);
                return Ok(new GetBuildingZonesResponse
                {
                    BuildingZonesList = buildings.SelectMany(b => b.Zones.Select(z => new BuildingZones { NCZoneID = z.ZoneId, NCZoneName = z.Name, BuildingID = b.BuildingId, ZoneBuildingDescription = b.BuildingAddress, Floors = b.Floors.Where(f => f.FloorId == z.FloorId).Select(f => new ZoneFloorDetails { FloorID = f.FloorId, ZoneFloorDescription = f.Description }).ToList() })).ToList(),
                    BuildingDetailsList = buildings.Select(BuildingDetail).ToList(),
                    FloorDetailsList = buildings.SelectMany(b => b.Floors.Select(f => FloorDetail(b, f))).ToList()
                });
            });
            Map<NoBody>(api, "GET", "GetZoneDetails", Access.User, s, (_, user, _) =>
            {
                var buildings = BuildingsOf(s, user);
                return Ok(new GetZoneDetailsResponse
                {
                    ZoneDetailsList = buildings.SelectMany(b => b.Zones.Select(z => new ZonesDetail { NCZoneID = z.ZoneId, NCZoneName = z.Name, BuildingID = b.BuildingId, ZoneBuildingDescription = b.BuildingAddress, FloorID = z.FloorId, ZoneFloorDescription = b.Floors.FirstOrDefault(f => f.FloorId == z.FloorId)?.Description })).ToList(),
                    BuildingDetailsList = buildings.Select(BuildingDetail).ToList(),
                    FloorDetailsList = buildings.SelectMany(b => b.Floors.Select(f => FloorDetail(b, f))).ToList()
                });
            });
            Map<ZonesOccupancyRequest>(api, "POST", "GetZonesOccupancy", Access.User, s, (req, _, _) =>
                Ok(new ZonesOccupancyResponse
                {
                    ZonesOccupancyList = (req.ZoneIds ?? new List<int>()).Select(z => new ZonesOccupancy { ZoneId = z, OccupancyCount = site.Cardholders.Count(c => s.LastZone(c.CardholderId)?.ZoneId == z) }).ToList()
                }));
            Map<GlimpseRequest>(api, "POST", "Glimpse", Access.Anonymous, s, (req, _, _) => Ok(Glimpse(s, req)));
            Map<SetDefaultFloorRequest>(api, "POST", "SetDefaultFloor", Access.User, s, (req, user, _) =>
            {
                var building = s.FindBuilding(req.BuildingId);
                if (building == null || building.Floors.All(f => f.FloorId != req.FloorId))
                {
                    return Fail<bool?>("The floor is not in this building.");
                }
                user.DefaultFloors[req.BuildingId] = req.FloorId;
                return Ok<bool?>(true);
            });
            Map<CallElevatorRequest>(api, "POST", "CallElevator", Access.User, s, (req, user, _) =>
            {
                var building = site.Buildings.FirstOrDefault(b => b.BuildingNumber == req.BuildingNumber);
                var from = building?.Floors.FirstOrDefault(f => f.FloorId == req.FloorID && f.ButtonLabel != null);
                var to = building?.Floors.FirstOrDefault(f => f.FloorId == req.DestinationFloorID && f.ButtonLabel != null);
                if (from == null || to == null)
                {
                    return Fail("No elevator serves these floors.");
                }
                s.Journal(user, "CallElevator", null, $"{building.BuildingNumber}: {from.ButtonLabel} to {to.ButtonLabel} ({req.CallElavatorDirection})", buildingId: building.BuildingId);
                Console.WriteLine($"ELEVATOR {building.BuildingNumber} called for {user.Name}: {from.ButtonLabel} {req.CallElavatorDirection} to {to.ButtonLabel}");
                return Ok($"The elevator is on its way to {from.Description}.");
            });
            Map<UploadProfileImageRequest>(api, "POST", "UploadProfileImage", Access.User, s, (req, user, http) =>
            {
                byte[] image;
                try
                {
                    image = Convert.FromBase64String(req.ProfileImage ?? string.Empty);
                }
                catch (FormatException)
                {
                    return Fail<bool>("The image could not be read.");
                }
                user.ProfileImageUrl = Store(s, http, $"profile-{user.CardholderId}-{DateTime.UtcNow.Ticks}.jpg", image, "image/jpeg");
                return Ok(true);
            });
            Map<CovidQuestionnaireRequest>(api, "GET", "CovidQuestionnaire", Access.User, s, (req, user, _) => Ok(Questionnaire(s, user, req)));
            Map<SetQuestionnaireRequest>(api, "POST", "SetquestionnaireRespone", Access.User, s, (req, user, _) =>
            {
                if (enterprise.Questionnaire?.QuestionnaireID != req.QuestionnaireID)
                {
                    return Fail("The questionnaire was not found.");
                }
                user.QuestionnaireVersion = req.VersionNumber;
                user.QuestionnaireAgreed = req.QuestionnaireResponseFlag;
                s.Journal(user, "Questionnaire", null, $"questionnaire {req.QuestionnaireID} v{req.VersionNumber}: {(req.QuestionnaireResponseFlag ? "agreed" : "disagreed")}");
                return Ok(new SetQuestionnaireResponse());
            });
            Map<MissingNotificationRequest>(api, "POST", "MissingNotification", Access.User, s, (req, user, _) =>
            {
                var seen = req.MessageId ?? new List<int>();
                return Ok(new MissingNotificationResponse
                {
                    MissingData = s.Notifications.Where(n => (n.To == null || n.To.Contains(user.CardholderId)) && !seen.Contains(n.Detail.MessageId)).Select(n => n.Detail).ToList(),
                    MissingIncident = enterprise.Incidents.Where(i => (i.CardholderIds == null || i.CardholderIds.Contains(user.CardholderId)) && req.IncidentIds?.Contains(i.IncidentIds) != true)
                        .Select(i => new IncidentNotificationHistory { IncidentIds = i.IncidentIds, Subject = i.Subject, Body = i.Body, IncidentDate = i.IncidentDate, VideoUrl = i.VideoUrl }).ToList()
                });
            });
            Map<NoBody>(api, "POST", "NotificationHistory", Access.User, s, (_, user, _) =>
                Ok(new NotificationHistoryResponse { HistoryData = s.Notifications.Where(n => n.To == null || n.To.Contains(user.CardholderId)).Select(n => n.Detail).ToList() }));
            Map<NoBody>(api, "GET", "GetDateAndTimeFeature", Access.Anonymous, s, (_, _, _) =>
                Ok(new ServerDateTimeAndFeatureResponse { ServerDateTime = Time(DateTime.UtcNow), Features = enterprise.Features }));
            Map<NoBody>(api, "GET", "Heartbeat", Access.Anonymous, s, (_, _, _) => Ok(Time(DateTime.UtcNow)));

            // Doors, presence, logs.
            Map<UnlatchDoorRequest>(api, "POST", "UnlatchDoor", Access.User, s, (req, user, http) =>
                (object)SignatureRefusal(user, http) ?? RemoteUnlock(s, user, s.FindReader(req.ReaderId) ?? s.FindReader(req.ReaderDesignator), "UnlatchDoor"));
            Map<BLERemoteUnlockRequest>(api, "POST", "BLERemoteUnlock", Access.User, s, (req, user, http) =>
                (object)SignatureRefusal(user, http) ?? RemoteUnlock(s, user, s.FindReader(req.ReaderDesignator), "BLERemoteUnlock"));
            Map<ReportableRequest>(api, "POST", "ReportOfflineAccess", Access.User, s, (req, user, _) =>
            {
                var reader = s.FindReader(req.ReaderDesignator) ?? s.FindReader(req.Major, req.Minor);
                bool granted = req.EntryLockoutCode == EntryLockoutCode.NA;
                s.Journal(user, "ReportOfflineAccess", granted ? reader : null, $"{reader?.ReaderDesignator ?? req.ReaderDesignator}: {(granted ? "granted" : "denied, code " + (int)req.EntryLockoutCode)}", granted && reader != null ? true : null, reader?.BuildingId);
                return Ok(new ResponseBase { IsSuccess = true, Message = "Recorded.", TokenStatus = TokenStatus.Valid });
            });
            Map<PresenceRequest>(api, "POST", "Presence", Access.User, s, (req, user, _) =>
            {
                foreach (var beacon in (req.BeaconList ?? new List<BlePresenceRequest>()).SelectMany(x => x.BeaconDetails ?? new List<BeaconDetail>()))
                {
                    var reader = s.FindReader(beacon.Major, beacon.Minor);
                    if (reader != null && user.ReaderIds.Contains(reader.ReaderId))
                    {
                        s.Journal(user, "Presence", reader, $"RSSI {beacon.RSSIValue}", true);
                    }
                }
                return Ok("Presence recorded.");
            });
            Map<AlertRequest>(api, "POST", "BuildingEntryExit", Access.User, s, (req, user, _) => Ok(EntryExit(s, user, req)));
            Map<List<AlertRequest>>(api, "POST", "BuildingEntryExitList", Access.User, s, (req, user, _) =>
            {
                foreach (var item in req)
                {
                    EntryExit(s, user, item);
                }
                return Ok($"{req.Count} entries recorded.");
            });
            Map<AlertRequest>(api, "POST", "BuildingExit", Access.User, s, (req, user, _) =>
            {
                var building = site.Buildings.FirstOrDefault(b => b.BuildingNumber == req.CardholderDetails?.BuildingNumber) ?? s.FindBuilding(user.BuildingId);
                s.Journal(user, "BuildingExit", null, building.BuildingNumber, false, building.BuildingId);
                return Ok(new SendAlertResponse());
            });
            Map<AlertRequest>(api, "POST", "Alert", Access.User, s, (req, user, _) =>
            {
                var reader = s.FindReader(req.Major, req.Minor);
                s.Journal(user, "Alert", reader, $"code {(int)req.EntryLockoutCode} at {req.DeviceTime}");
                Console.WriteLine($"ALERT from {user.Name}: code {(int)req.EntryLockoutCode}{(reader == null ? string.Empty : " near " + reader.Description)}");
                return Ok(new SendAlertResponse());
            });
            Map<AppAwakeRequest>(api, "POST", "AppAwake", Access.User, s, (_, user, _) =>
            {
                s.Journal(user, "AppAwake", null, null);
                return Ok("Recorded.");
            });
            Map<BleLogRequest>(api, "POST", "BleLog", Access.User, s, (req, user, _) =>
            {
                s.Journal(user, "BleLog", null, req.Message);
                return Ok("Recorded.");
            });
            Map<DeviceInformationRequest>(api, "POST", "DeviceInformation", Access.User, s, (req, user, _) =>
            {
                s.Journal(user, "DeviceInformation", null, $"{req.Device}, OS {req.OsVersion}, {req.Carrier}");
                return Ok("Recorded.");
            });
            Map<DeviceLogRequest>(api, "POST", "DeviceLog", Access.User, s, (req, user, _) =>
            {
                s.Journal(user, "DeviceLog", null, $"{req.DeviceManufacturer} {req.DeviceModel}, app {req.AppVersion}, {req.DeviceLogs?.Count ?? 0} log lines");
                return Ok(new DeviceLogResponse());
            });

            // Emergencies.
            Map<EmergencyRequest>(api, "POST", "Emergency", Access.User, s, (req, user, http) => Emergency(s, user, req, http));
            Map<NoBody>(api, "GET", "EmergencyReportInfo", Access.User, s, (_, user, http) => Reports(s, user, http));
            Map<NoBody>(api, "POST", "EmergencyReportInfo", Access.User, s, (_, user, http) => PostReport(s, user, http));
            Map<NoBody>(api, "POST", "EmergencyImage", Access.User, s, (_, user, http) =>
            {
                var form = http.Request.HasFormContentType ? http.Request.Form : null;
                var emergency = Guid.TryParse(form?["EcGuid"], out Guid ecGuid) ? s.FindEmergency(ecGuid) : null;
                var file = form?.Files["EmergencyImage"];
                if (emergency == null || file == null)
                {
                    return Fail("No emergency or image was given.");
                }
                emergency.ImageUrl = Store(s, http, $"emergency-{ecGuid:N}-{Path.GetFileName(file.FileName)}", Read(file), file.ContentType);
                emergency.LastUpdate = DateTime.UtcNow;
                return Ok(emergency.ImageUrl);
            });
            Map<EmergencyReportApprovalRequest>(api, "POST", "EmergencyReportApproval", Access.User, s, (req, user, _) =>
            {
                var emergency = Guid.TryParse(req.EmergencyId, out Guid ecGuid) ? s.FindEmergency(ecGuid) : null;
                var report = emergency?.Reports.FirstOrDefault(r => r.EmergencyReportId == req.EmergencyReportId);
                if (report == null)
                {
                    return Fail("The report was not found.");
                }
                if (!user.IsIc)
                {
                    return Fail(NotAuthorized);
                }
                report.Status = req.IsStatus ? EmergencyReportStatus.Approved : EmergencyReportStatus.Rejected;
                report.TextMessage = string.IsNullOrWhiteSpace(req.EmergencyTextMessage) ? report.TextMessage : req.EmergencyTextMessage;
                report.LastUpdate = DateTime.UtcNow;
                return Ok(new EmergencyReportApprovalResponse());
            });
            Map<SafetyStatusRequest>(api, "POST", "SafetyStatus", Access.User, s, (req, user, _) =>
            {
                var emergency = Guid.TryParse(req.EmergencyId, out Guid ecGuid) ? s.FindEmergency(ecGuid) : null;
                if (emergency == null || !IsOpen(emergency))
                {
                    return Fail("There is no active emergency.");
                }
                emergency.Safety[user.CardholderId] = new SafetyAnswer { Status = req.SafetyStatus, Time = DateTime.UtcNow };
                s.Journal(user, "SafetyStatus", s.FindReader(req.Major, req.Minor), req.SafetyStatus == SafetyStatus.NeedHelp ? "needs help" : "safe");
                return Ok(req.SafetyStatus == SafetyStatus.NeedHelp ? "Help is on the way." : "You are marked safe.");
            });
            Map<VirtualRoomRequest>(api, "POST", "VirtualRoom", Access.User, s, (req, _, _) =>
            {
                var emergency = Guid.TryParse(req.EmergencyId, out Guid ecGuid) ? s.FindEmergency(ecGuid) : null;
                return emergency == null ? Fail("The emergency was not found.") : Ok(VirtualRoom(s, emergency));
            });
            Map<SafetyStatusNotifyUsersRequest>(api, "POST", "SafetyStatusNotifyUsers", Access.User, s, (req, user, _) =>
            {
                if (!user.IsIc)
                {
                    return Fail(NotAuthorized);
                }
                var to = (req.CardHolders ?? new List<int>()).Where(id => s.FindCardholder(id) != null).ToList();
                var emergency = s.Emergencies.LastOrDefault(e => IsOpen(e) && e.BuildingId == req.BuildingId);
                Notify(s, to, "Safety check", $"{user.Name} asks you to report whether you are safe.", RespondingToEmergency, emergency);
                return Ok($"{to.Count} cardholders notified.");
            });
            Map<EmergencyInitiatorDetailsRequest>(api, "POST", "EmergencyInitiatorDetails", Access.User, s, (req, _, _) =>
            {
                var emergency = s.FindEmergency(req.EmergencyId);
                var initiator = emergency == null ? null : s.FindCardholder(emergency.InitiatedBy);
                if (initiator == null)
                {
                    return Fail("The emergency was not found.");
                }
                return Ok(new EmergencyInitiatorDetailsResponse
                {
                    CardHolderId = initiator.CardholderId,
                    Name = initiator.Name,
                    EmailId = initiator.EmailId,
                    MobileNumber = initiator.MobileNumber,
                    Image = initiator.ProfileImageUrl,
                    Address = s.FindBuilding(emergency.BuildingId)?.BuildingAddress,
                    BuildingId = emergency.BuildingId,
                    IsDrill = emergency.IsDrill,
                    AdditionalInfo = emergency.AdditionalInfo,
                    EmergencyType = emergency.Type,
                    EmergencyImage = emergency.ImageUrl,
                    EmergencyInitiatTime = Time(emergency.Created)
                });
            });
            Map<EmergencyMessageRequest>(api, "POST", "EmergencyMessage", Access.User, s, (_, _, _) =>
                Ok(new EmergencyMessageResponse { EmergencyMessage = enterprise.EmergencyTypes.Select(t => new EmergencyTypeMessage { EmergencyType = t.EmergencyType, Subject = t.Subject, Body = t.Body }).ToList() }));
            Map<EmergencyTypeRequest>(api, "POST", "EmergencyType", Access.User, s, (_, user, _) =>
                Ok(new EmergencyTypeResponse
                {
                    EmergencyTypes = enterprise.EmergencyTypes.Where(t => user.IsIc || t.EnableForCardHolder == 1).Select(t => new EmergencyTypes { EmergencyTypeId = (int)t.EmergencyType, EmergencyType = t.Name, EmergencyTypeMessage = t.Body, EmergencyEnableForCardHolder = t.EnableForCardHolder }).ToList()
                }));
            Map<EmergencyDocsRequest>(api, "POST", "EmergencyDocs", Access.User, s, (_, _, _) =>
                Ok(new EmergencyDocsResponse { EmergencyDocs = enterprise.EmergencyDocs, UrlExpiration = Time(DateTime.UtcNow.AddHours(1)) }));
            Map<GetEmergencyRequest>(api, "POST", "GetEmergencies", Access.User, s, (req, user, _) =>
            {
                var buildings = req.BuildingIds?.Length > 0 ? req.BuildingIds.ToList() : BuildingsOf(s, user).Select(b => b.BuildingId).ToList();
                return Ok(new GetEmergencyResponse
                {
                    EmergencyDetails = s.Emergencies.Where(e => IsOpen(e) && buildings.Contains(e.BuildingId) && (user.IsIc || e.Status == EmergencyStatus.Approved || e.InitiatedBy == user.CardholderId))
                        .Select(e => new GetEmergencyDetails { EmergencySubject = TypeOf(s, e.Type)?.Subject, EmergencyBody = TypeOf(s, e.Type)?.Body, EnterpriseId = e.EnterpriseId, BuildingId = e.BuildingId, EmergencyId = e.EcGuid, EmergencyType = e.Type, IsDrillMode = e.IsDrill, EmergencyStatus = e.Status, EnableLiveUpdates = e.EnableLiveUpdates }).ToList()
                });
            });
            Map<UserDetailsRequest>(api, "POST", "UserDetails", Access.User, s, (req, _, _) =>
            {
                var other = s.FindByEmail(req.EmailId);
                return other == null ? Fail(UnknownEmail) : Ok(new UserDetailsResponse { FirstName = other.FirstName, LastName = other.LastName, MobileNumber = other.MobileNumber });
            });
            Map<NoBody>(api, "GET", "BuildingLockdown", Access.User, s, (_, _, http) =>
            {
                var building = site.Buildings.FirstOrDefault(b => b.BuildingNumber == http.Request.Query["BuildingNumber"]);
                if (building == null)
                {
                    return Fail("The building was not found.");
                }
                // The app offers, and sends back, the action this value names: a building in
                // lockdown awaits Restore, any other awaits Lockdown.
                bool locked = s.Lockdowns.TryGetValue(building.BuildingId, out var state) && state == LockdownOrRestore.Lockdown;
                return Ok(new BuildingLockStatusResponse { LockdownOrRestore = locked ? LockdownOrRestore.Restore : LockdownOrRestore.Lockdown });
            });
            Map<BuildingLockdownRequest>(api, "POST", "BuildingLockdown", Access.User, s, (req, user, _) =>
            {
                var building = s.FindBuilding(req.BuildingId) ?? site.Buildings.FirstOrDefault(b => b.BuildingNumber == req.BuildingNumber);
                if (building == null || !building.LockdownEnabled)
                {
                    return Fail<BuildingLockdownResponse>("Lockdown is not available for this building.");
                }
                if (!user.IsIc)
                {
                    return Fail<BuildingLockdownResponse>(NotAuthorized);
                }
                if (string.IsNullOrEmpty(user.AlertPin) || req.UserEnteredPin != user.AlertPin)
                {
                    return Fail(WrongPin, new BuildingLockdownResponse { IsPinMatched = false });
                }
                if (req.LockdownOrRestore == LockdownOrRestore.None)
                {
                    return Fail<BuildingLockdownResponse>("Choose lockdown or restore.");
                }
                s.Lockdowns[building.BuildingId] = req.LockdownOrRestore;
                s.Journal(user, "BuildingLockdown", null, $"{building.BuildingNumber}: {req.LockdownOrRestore}", buildingId: building.BuildingId);
                return Ok(new BuildingLockdownResponse { IsPinMatched = true });
            });
            Map<GetBuildingLockdownStatusRequest>(api, "POST", "GetBuildingLockdownStatus", Access.User, s, (req, _, _) =>
                Ok(new GetBuildingLockdownStatusResponse
                {
                    BuildingLockdownStatusList = (req.BuildingIds ?? new int[0]).Select(id => s.FindBuilding(id)).Where(b => b != null).Select(b => new BuildingLockdownStatus { BuildingID = b.BuildingId, BuildingNumber = b.BuildingNumber, IsBuildingLockDown = b.LockdownEnabled }).ToList()
                }));
            Map<TestUserGroupOperationsRequest>(api, "POST", "TestGroupResponse", Access.User, s, (req, user, _) =>
                Ok(req.EnterpriseID == enterprise.EnterpriseId && enterprise.TestGroupCardholderIds.Contains(user.CardholderId)));

            // What the stand-in readers ask: the credentials of the cardholders who may open a reader.
            app.MapGet("/StandIn/Readers/{readerId:int}/Credentials", (int readerId) =>
            {
                lock (s.Sync)
                {
                    var holders = site.Cardholders.Where(c => c.Registered && !c.Suspended && c.ReaderIds.Contains(readerId)).ToList();
                    return Results.Text(JsonConvert.SerializeObject(new { PKOC = holders.Where(c => c.PKOC != null).Select(c => c.PKOC), VirtualCards = holders.Select(c => c.VirtualCard) }), "application/json");
                }
            });
            app.MapGet("/files/{name}", (string name) =>
            {
                lock (s.Sync)
                {
                    return s.Files.TryGetValue(name, out var file) ? Results.Bytes(file.Content, file.ContentType) : Results.NotFound();
                }
            });
            app.MapFallback(async (HttpContext http) =>
            {
                string body = await new StreamReader(http.Request.Body).ReadToEndAsync();
                Console.WriteLine($"UNKNOWN {http.Request.Method} {http.Request.Path}{http.Request.QueryString} {body}");
                return Reply(Fail($"The stand-in service has no route {http.Request.Method} {http.Request.Path}."));
            });
        }

        /// <summary>
        /// A request without a body.
        /// </summary>
        private class NoBody
        {
        }

        /// <summary>
        /// Maps one route: reads the body (JSON through Newtonsoft, or a form), checks the token,
        /// runs the handler under the state's lock and writes its envelope as JSON.
        /// </summary>
        private static void Map<T>(RouteGroupBuilder api, string verb, string route, Access access, ServiceState s, Func<T, Cardholder, HttpContext, object> handler) where T : class, new()
        {
            api.MapMethods(route, new[] { verb }, async (HttpContext http) =>
            {
                T body = null;
                if (http.Request.HasFormContentType)
                {
                    await http.Request.ReadFormAsync();
                }
                else
                {
                    string text = await new StreamReader(http.Request.Body).ReadToEndAsync();
                    try
                    {
                        body = JsonConvert.DeserializeObject<T>(text);
                    }
                    catch (JsonException ex)
                    {
                        Console.WriteLine($"{verb} {route}: unreadable body ({ex.Message}) {text}");
                        return Reply(Fail("The request could not be read."));
                    }
                }
                lock (s.Sync)
                {
                    Cardholder user = null;
                    object refusal = access == Access.User ? Authenticate(s, http, out user) : null;
                    Console.WriteLine($"{verb} {route}{http.Request.QueryString}{(user == null ? string.Empty : " (" + user.EmailId + ")")}{(refusal == null ? string.Empty : ": refused")}");
                    return Reply(refusal ?? handler(body ?? new T(), user, http));
                }
            });
        }

        /// <summary>
        /// Finds the cardholder of the SecurityToken header; returns the refusal when the token is
        /// missing, unknown, not from a registration or expired, or the account is suspended.
        /// </summary>
        private static object Authenticate(ServiceState s, HttpContext http, out Cardholder user)
        {
            user = null;
            string token = http.Request.Headers["SecurityToken"];
            if (string.IsNullOrWhiteSpace(token) || !s.Sessions.TryGetValue(token, out Session session) || !session.Registered)
            {
                return Fail(InvalidToken, TokenStatus.Invalid);
            }
            if (session.Expires <= DateTime.UtcNow)
            {
                return Fail("Your session has expired. Please sign in again.", TokenStatus.Expired);
            }
            user = s.FindCardholder(session.CardholderId);
            return user.Suspended ? Fail(Suspended) : null;
        }

        /// <summary>
        /// Checks a signed request (Nonce and DigitalSignature headers): the signature must be the
        /// ECDSA P-256 signature (r‖s, hex) over SHA-256 of the UTF-8 nonce, hashed again, made
        /// with the key the phone registered. Returns the ErrorCode 10001 refusal (the client then
        /// uploads its key again) when it is not; unsigned requests pass.
        /// </summary>
        private static ServiceResponse<string> SignatureRefusal(Cardholder user, HttpContext http)
        {
            string nonce = http.Request.Headers["Nonce"], signature = http.Request.Headers["DigitalSignature"];
            if (string.IsNullOrEmpty(nonce) || string.IsNullOrEmpty(signature))
            {
                return null;
            }
            bool valid = false;
            try
            {
                byte[] key = Convert.FromHexString(user.PKOC ?? string.Empty), raw = Convert.FromHexString(signature);
                if (key.Length == 65 && key[0] == 4 && raw.Length == 64)
                {
                    using (var ecdsa = ECDsa.Create(new ECParameters { Curve = ECCurve.NamedCurves.nistP256, Q = new ECPoint { X = key[1..33], Y = key[33..] } }))
                    {
                        valid = ecdsa.VerifyData(SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(nonce)), raw, HashAlgorithmName.SHA256, DSASignatureFormat.IeeeP1363FixedFieldConcatenation);
                    }
                }
            }
            catch (FormatException)
            {
            }
            catch (CryptographicException)
            {
            }
            return valid ? null : new ServiceResponse<string> { IsSuccess = false, Message = "The phone's key is not the one registered.", TokenStatus = TokenStatus.Valid, ErrorCode = 10001 };
        }

        /// <summary>
        /// Writes an envelope as JSON (PascalCase, numeric enums, DataMembers only).
        /// </summary>
        private static IResult Reply(object envelope)
        {
            return Results.Text(JsonConvert.SerializeObject(envelope), "application/json", System.Text.Encoding.UTF8);
        }

        /// <summary>
        /// A successful envelope.
        /// </summary>
        private static ServiceResponse<T> Ok<T>(T data, string message = "Success")
        {
            return new ServiceResponse<T> { IsSuccess = true, Message = message, TokenStatus = TokenStatus.Valid, Data = data };
        }

        /// <summary>
        /// A failed envelope without data.
        /// </summary>
        private static ServiceResponse<object> Fail(string message, TokenStatus tokenStatus = TokenStatus.Valid)
        {
            return new ServiceResponse<object> { IsSuccess = false, Message = message, TokenStatus = tokenStatus };
        }

        /// <summary>
        /// A failed envelope of a given data type, with data when the client reads it.
        /// </summary>
        private static ServiceResponse<T> Fail<T>(string message, T data = default)
        {
            return new ServiceResponse<T> { IsSuccess = false, Message = message, TokenStatus = TokenStatus.Valid, Data = data };
        }

        /// <summary>
        /// A UTC time as the service writes it.
        /// </summary>
        private static string Time(DateTime utc)
        {
            return utc.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The digits of a phone number.
        /// </summary>
        private static string Digits(string number)
        {
            return new string((number ?? string.Empty).Where(char.IsDigit).ToArray());
        }

        /// <summary>
        /// Keeps an uploaded file and returns its URL under /files/.
        /// </summary>
        private static string Store(ServiceState s, HttpContext http, string name, byte[] content, string contentType)
        {
            s.Files[name] = new StoredFile { Content = content, ContentType = string.IsNullOrEmpty(contentType) ? "application/octet-stream" : contentType };
            return $"{http.Request.Scheme}://{http.Request.Host}/files/{Uri.EscapeDataString(name)}";
        }

        /// <summary>
        /// The bytes of an uploaded form file.
        /// </summary>
        private static byte[] Read(IFormFile file)
        {
            using (var stream = new MemoryStream())
            {
                file.CopyTo(stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// ValidateUser: the e-mail must belong to a cardholder and the phone number match; sends
        /// a temporary PIN and gives a token for the registration calls.
        /// </summary>
        private static object ValidateUser(ServiceState s, ValidateUserRequest req)
        {
            var user = s.FindByEmail(req.EmailId);
            if (user == null)
            {
                return Fail(UnknownEmail);
            }
            if (user.Suspended)
            {
                return Fail(Suspended);
            }
            string mobile = Digits(req.MobileNumber);
            if (mobile.Length < 7)
            {
                return Fail("You have entered an invalid phone number.");
            }
            if ((mobile != user.MobileNumber && mobile != Digits(user.CountryCode) + user.MobileNumber) || (!string.IsNullOrEmpty(Digits(req.CountryCode)) && Digits(req.CountryCode) != Digits(user.CountryCode)))
            {
                return Fail("The phone number you entered does not match our records.");
            }
            string failure = SendTempPin(s, user);
            if (failure != null && (user.TempPin == null || user.TempPinExpires <= DateTime.UtcNow))
            {
                return Fail(failure);
            }
            return Ok(Validated(s, user, s.NewToken(user, false)));
        }

        /// <summary>
        /// The reply of ValidateUser, GenerateTempPin and ForgotPIN.
        /// </summary>
        private static ValidateUserResponse Validated(ServiceState s, Cardholder user, string token)
        {
            return new ValidateUserResponse
            {
                UserType = (UserType)user.UserType,
                UserStatus = user.Registered ? UserStatus.Registered : UserStatus.New,
                SecurityToken = token,
                InstAlertEnabled = s.Site.Enterprise.InstAlertEnabled,
                IsDualPinSubscribed = false
            };
        }

        /// <summary>
        /// GenerateTempPin and ForgotPIN: a new temporary PIN for a registered, active cardholder,
        /// with a new token if asked for.
        /// </summary>
        private static object MailTempPin(ServiceState s, string email, bool withToken)
        {
            var user = s.FindByEmail(email);
            if (user == null)
            {
                return Fail(UnknownEmail);
            }
            if (user.Suspended)
            {
                return Fail(Suspended);
            }
            string failure = SendTempPin(s, user);
            return failure != null ? Fail(failure) : Ok(Validated(s, user, withToken ? s.NewToken(user, false) : null), "A temporary PIN has been sent to your e-mail.");
        }

        /// <summary>
        /// Sends (prints) a new temporary PIN; returns the refusal when too many were sent within
        /// one PIN lifetime.
        /// </summary>
        private static string SendTempPin(ServiceState s, Cardholder user)
        {
            var now = DateTime.UtcNow;
            if (now - user.TempPinWindowStart > TimeSpan.FromMinutes(s.Site.TempPinLifetimeMinutes))
            {
                user.TempPinWindowStart = now;
                user.TempPinSends = 0;
            }
            if (user.TempPinSends >= s.Site.TempPinSendLimit)
            {
                return $"Valid PIN already exists. Try again after {s.Site.TempPinLifetimeMinutes} minutes.";
            }
            user.TempPinSends++;
            user.TempPin = ServiceState.NewCode(6);
            user.TempPinExpires = now.AddMinutes(s.Site.TempPinLifetimeMinutes);
            user.TempPinTries = 0;
            Console.WriteLine($"TEMP PIN for {user.EmailId}: {user.TempPin}");
            return null;
        }

        /// <summary>
        /// Checks a temporary PIN and uses it up; returns the refusal the app branches on. The
        /// last allowed wrong entry voids the PIN.
        /// </summary>
        private static string CheckTempPin(ServiceState s, Cardholder user, string pin)
        {
            if (user.TempPin == null)
            {
                return user.TempPinTries >= s.Site.TempPinTries ? "Your PIN has expired. Please request a new temporary PIN." : WrongPin;
            }
            if (user.TempPinExpires <= DateTime.UtcNow)
            {
                return "The temporary PIN you entered has expired. Please request a new one.";
            }
            if (pin != user.TempPin)
            {
                if (++user.TempPinTries >= s.Site.TempPinTries)
                {
                    user.TempPin = null;
                }
                return WrongPin;
            }
            user.TempPin = null;
            user.TempPinTries = 0;
            return null;
        }

        /// <summary>
        /// RegisterUser: checks the temporary PIN, then registers the phone: a new token, a new
        /// virtual card and the phone's details.
        /// </summary>
        private static object RegisterUser(ServiceState s, RegisterRequest req)
        {
            var user = s.FindByEmail(req.EmailId);
            if (user == null)
            {
                return Fail(UnknownEmail);
            }
            if (user.Suspended)
            {
                return Fail(Suspended);
            }
            string failure = CheckTempPin(s, user, req.TemporaryPin);
            if (failure != null)
            {
                return Fail(failure);
            }
            user.Registered = true;
            user.VirtualCard = Guid.NewGuid().ToString();
            user.DeviceRegistrationID = req.DeviceRegistrationID;
            user.Device = $"{req.DeviceManufacturer} {req.DeviceModel}, OS {req.DeviceOS}, app {req.AppVersion}";
            user.PKOC = string.IsNullOrWhiteSpace(req.PKOC) ? null : req.PKOC.ToUpperInvariant();
            string token = s.NewToken(user, true);
            Console.WriteLine($"REGISTERED {user.EmailId}: card {user.CardID}, virtual card {user.VirtualCard}, PKOC key {(user.PKOC == null ? "none" : user.PKOC.Substring(0, Math.Min(16, user.PKOC.Length)) + "...")}");
            return Ok(new RegisterResponse
            {
                SecurityToken = token,
                VirtualCard = user.VirtualCard,
                CardholderDetails = Details(s, user),
                AlertPin = user.AlertPin,
                CardDetails = Card(user),
                CardDetailsList = new List<CardDetails> { Card(user), PkocCard(user) },
                EnterpriseSubscriptions = Subscriptions(s)
            });
        }

        /// <summary>
        /// The cardholder as the clients see it.
        /// </summary>
        private static CardholderDetails Details(ServiceState s, Cardholder user)
        {
            var enterprise = s.Site.Enterprise;
            return new CardholderDetails
            {
                FirstName = user.FirstName,
                LastName = user.LastName,
                ProfileImageUrl = user.ProfileImageUrl,
                BuildingNumber = s.FindBuilding(user.BuildingId)?.BuildingNumber,
                CardholderInstId = enterprise.InstId,
                EnterpriseFlag = enterprise.EnterpriseFlag,
                EmailId = user.EmailId,
                MobileNumber = user.MobileNumber,
                IsIc = user.IsIc,
                MobileVerificationFlag = user.MobileVerified ? 1 : 0,
                AppLatestVersion = enterprise.AppLatestVersion,
                EnterpriseID = enterprise.EnterpriseId,
                EnterpriseName = enterprise.EnterpriseName,
                LastUpdatedDate = Time(DateTime.UtcNow),
                BuildingId = user.BuildingId,
                IsBleEnabledInst = user.IsBleEnabledInst,
                CountryCode = user.CountryCode,
                UserType = (UserType)user.UserType,
                GaldarixAlertRegistrationTime = user.AlertRegistrationTime == null ? null : Time(user.AlertRegistrationTime.Value),
                CardHolderGUID = user.CardHolderGUID
            };
        }

        /// <summary>
        /// The app card (format 32) with the virtual card.
        /// </summary>
        private static CardDetails Card(Cardholder user)
        {
            return new CardDetails { CardID = user.CardID, ExternalNumber = user.ExternalNumber, VirtualCard = user.VirtualCard, CardFormatID = 32, CardNumber = int.Parse(user.ExternalNumber, CultureInfo.InvariantCulture), BitCount = 32 };
        }

        /// <summary>
        /// The PKOC card (format 53).
        /// </summary>
        private static CardDetails PkocCard(Cardholder user)
        {
            return new CardDetails { CardID = user.PkocCardID, ExternalNumber = user.ExternalNumber, VirtualCard = user.VirtualCard, CardFormatID = 53, CardNumber = int.Parse(user.ExternalNumber, CultureInfo.InvariantCulture), BitCount = 64 };
        }

        /// <summary>
        /// The enterprise's module subscriptions.
        /// </summary>
        private static List<EnterpriseSubscription> Subscriptions(ServiceState s)
        {
            var enterprise = s.Site.Enterprise;
            return enterprise.Subscriptions.Select(x => new EnterpriseSubscription { EnterpriseId = enterprise.EnterpriseId, ModuleId = x.ModuleId, ModuleName = x.ModuleName, ModuleFlag = x.ModuleFlag }).ToList();
        }

        /// <summary>
        /// A reader as the clients see it, with its keys from yesterday to six days ahead.
        /// </summary>
        private static ReaderDetails ReaderDetailsOf(ServiceState s, SiteReader r, Cardholder user, bool assigned = true)
        {
            var building = s.FindBuilding(r.BuildingId);
            return new ReaderDetails
            {
                ReaderId = r.ReaderId,
                ReaderType = r.ReaderType,
                CompanyID = s.Site.Enterprise.EnterpriseId,
                IsAssigned = assigned,
                ValidKeys = ServiceState.ValidKeys(r),
                PresenceRssi = r.PresenceRssi,
                FastScanRssi = r.FastScanRssi,
                ActionRssi = r.ActionRssi,
                Sensitivity = user.Sensitivity.TryGetValue(r.ReaderId, out short sensitivity) ? sensitivity : (short)0,
                vObjectID = r.vObjectID,
                BuildingId = r.BuildingId,
                Description = r.Description,
                ReaderDesignator = r.ReaderDesignator,
                FloorDescription = building?.Floors.FirstOrDefault(f => f.FloorId == r.FloorId)?.Description,
                IsRemoteUnlock = r.IsRemoteUnlock,
                RemoteUnlock = r.IsRemoteUnlock ? 1 : 0,
                ReaderNumber = r.ReaderDesignator,
                OwnerInstID = s.Site.Enterprise.InstId,
                EnterpriseId = s.Site.Enterprise.EnterpriseId,
                PublicKey = r.PublicKey,
                ManufacturerNumber = r.ManufacturerNumber,
                ReaderConfigType = r.ReaderConfigType,
                FloorId = r.FloorId
            };
        }

        /// <summary>
        /// AuthorizedReaders: the cardholder's readers with today's keys (then the other readers of
        /// their buildings, not assigned), the cardholder, the cards, the buildings, their elevator
        /// floors and subscriptions, and the enterprise's subscriptions and configuration.
        /// </summary>
        private static AuthorizedReadersResponse AuthorizedReaders(ServiceState s, Cardholder user)
        {
            var enterprise = s.Site.Enterprise;
            var readers = s.ReadersOf(user);
            var buildings = s.Site.Buildings.Where(b => b.BuildingId == user.BuildingId || readers.Any(r => r.BuildingId == b.BuildingId)).ToList();
            var others = s.Site.Readers.Where(r => !readers.Contains(r) && buildings.Any(b => b.BuildingId == r.BuildingId)).ToList();
            return new AuthorizedReadersResponse
            {
                ServiceUUID = string.Join(",", readers.Concat(others).Select(r => r.ServiceUUID).Where(u => !string.IsNullOrWhiteSpace(u)).Distinct()),
                DeviceAttribute = enterprise.DeviceAttributes,
                CardholderDetails = Details(s, user),
                AuthorizedReadersList = readers.Select(r => ReaderDetailsOf(s, r, user)).Concat(others.Select(r => ReaderDetailsOf(s, r, user, false))).ToList(),
                InstAlertEnabled = enterprise.InstAlertEnabled,
                Pin = user.AlertPin,
                InstId = enterprise.InstId,
                BuildingLocations = Locations(s, BuildingsOf(s, user).Select(b => b.BuildingId)),
                EnterpriseSubscriptions = Subscriptions(s),
                EnterpriseConfiguration = enterprise.Configuration,
                CardDetails = Card(user),
                CardDetailsList = new List<CardDetails> { Card(user), PkocCard(user) },
                EncryptionGuidList = readers.Where(r => r.SourceGuid != null).Select(r => new EncryptionGuid { Enterpriseid = enterprise.EnterpriseId, SourceGuid = r.SourceGuid, ObfuscatedGuid = r.ObfuscatedGuid }).ToList(),
                ElevatorDetails = buildings.SelectMany(b => b.Floors.Where(f => f.ButtonLabel != null).Select(f => new ElevatorDetails { BuildingId = b.BuildingId, BuildingNumber = b.BuildingNumber, FloorDetails = new FloorDetails { FloorId = f.FloorId, FloorCode = f.FloorCode, ButtonLabel = f.ButtonLabel, FloorNumber = f.FloorNumber, ElevatorType = f.ElevatorType } })).ToList(),
                DefaultFloors = user.DefaultFloors.Select(x => new BuildingFloor { BuildingId = x.Key, FloorId = x.Value, DefaultDownFloorId = x.Value }).ToList(),
                ReaderInstSubscription = buildings.SelectMany(b => b.Subscriptions.Select(m => new InstitutionSubscription { BuildingId = b.BuildingId, InstId = enterprise.InstId, ModuleId = m.ModuleId, ModuleName = m.ModuleName, ModuleFlag = m.ModuleFlag })).ToList(),
                ParkerFlags = user.ParkerFlags,
                IsSymPark = user.IsSymPark,
                AppReviewSetting = enterprise.AppReviewSetting,
                BuildingDetailsList = BuildingsOf(s, user).Select(b => new BuildingDetails { InstitutionId = enterprise.InstId, InstitutionName = enterprise.EnterpriseName, EnterpriseName = enterprise.EnterpriseName, BuildingId = b.BuildingId, BuildingAddress = b.BuildingAddress, BuildingNumber = b.BuildingNumber }).ToList()
            };
        }

        /// <summary>
        /// CovidQuestionnaire: the site's questionnaire for a cardholder it asks (an exempt one gets
        /// no questions; anyone else "not subscribed"); the version counts as changed until the
        /// cardholder has answered it, or when the app names another version it holds (the app's
        /// GET names none).
        /// </summary>
        private static CovidQuestionnaireResponse Questionnaire(ServiceState s, Cardholder user, CovidQuestionnaireRequest req)
        {
            var questionnaire = s.Site.Enterprise.Questionnaire;
            if (questionnaire == null || !(user.QuestionnaireSubscribed || user.QuestionnaireExempt))
            {
                return new CovidQuestionnaireResponse { Questions = new List<Question>(), QuestionnaireModuleList = new List<QuestionnaireModule>() };
            }
            var reply = JsonConvert.DeserializeObject<CovidQuestionnaireResponse>(JsonConvert.SerializeObject(questionnaire));
            reply.IsQuestionnaireSubscribed = user.QuestionnaireSubscribed;
            reply.Exempt = user.QuestionnaireExempt;
            if (user.QuestionnaireExempt)
            {
                reply.Questions = new List<Question>();
            }
            reply.IsQuestionnaireVersionChanged = (req.VersionNumber != null && req.VersionNumber != questionnaire.VersionNumber) || user.QuestionnaireVersion != questionnaire.VersionNumber;
            return reply;
        }

        /// <summary>
        /// The buildings a cardholder deals with: their own and those of their readers (all of
        /// them for an incident commander).
        /// </summary>
        private static List<SiteBuilding> BuildingsOf(ServiceState s, Cardholder user)
        {
            return s.Site.Buildings.Where(b => user.IsIc || b.BuildingId == user.BuildingId || s.ReadersOf(user).Any(r => r.BuildingId == b.BuildingId)).ToList();
        }

        /// <summary>
        /// The geofences of the given buildings.
        /// </summary>
        private static List<BuildingLocation> Locations(ServiceState s, IEnumerable<int> buildingIds)
        {
            return buildingIds.Distinct().Select(s.FindBuilding).Where(b => b != null).Select(b => new BuildingLocation
            {
                BuildingId = b.BuildingId,
                Latitude = b.Latitude,
                Longitude = b.Longitude,
                BuildingAddress = b.BuildingAddress,
                BuildingNumber = b.BuildingNumber,
                IosRadius = b.Radius,
                AndroidRadius = b.Radius,
                EmergencyNumber = b.EmergencyNumber
            }).ToList();
        }

        /// <summary>
        /// A building for the zone lists.
        /// </summary>
        private static BuildingsDetail BuildingDetail(SiteBuilding b)
        {
            return new BuildingsDetail { BuildingId = b.BuildingId, BuildingNumber = b.BuildingNumber, BuildingAddress = b.BuildingAddress };
        }

        /// <summary>
        /// A floor for the zone lists.
        /// </summary>
        private static FloorsDetail FloorDetail(SiteBuilding b, SiteFloor f)
        {
            return new FloorsDetail { BuildingId = b.BuildingId, FloorID = f.FloorId, FloorDesc = f.Description, floorNumber = f.FloorNumber };
        }

        /// <summary>
        /// A reader as a beacon.
        /// </summary>
        private static Beacon Beacon(ServiceState s, SiteReader r)
        {
            var building = s.FindBuilding(r.BuildingId);
            var floor = building?.Floors.FirstOrDefault(f => f.FloorId == r.FloorId);
            return new Beacon
            {
                FloorId = r.FloorId,
                BuildingId = r.BuildingId,
                FloorLabel = floor?.Description,
                HotSpotId = r.ReaderId.ToString(CultureInfo.InvariantCulture),
                Description = r.Description,
                VObjectID = r.vObjectID,
                BuildingNumber = building?.BuildingNumber,
                FloorDescription = floor?.Description,
                FloorNumber = floor?.FloorNumber.ToString(CultureInfo.InvariantCulture),
                InstID = s.Site.Enterprise.InstId.ToString(CultureInfo.InvariantCulture)
            };
        }

        /// <summary>
        /// Whether the journal last puts the cardholder inside the building.
        /// </summary>
        private static bool InBuilding(ServiceState s, Cardholder c, int buildingId)
        {
            var last = s.Events.LastOrDefault(x => x.CardholderId == c.CardholderId && x.Inside != null && x.BuildingId != null);
            return last != null && last.Inside == true && last.BuildingId == buildingId;
        }

        /// <summary>
        /// Glimpse: per beacon (in request order), the number of cardholders seen at its reader in
        /// each interval of the last Duration minutes.
        /// </summary>
        private static GlimpseResponse Glimpse(ServiceState s, GlimpseRequest req)
        {
            int duration = req.Duration > 0 ? req.Duration : 135, interval = req.Interval > 0 ? req.Interval : 15;
            var end = DateTime.UtcNow;
            var start = end.AddMinutes(-duration);
            return new GlimpseResponse
            {
                GlimpseDataList = (req.vObjectIds ?? new List<int>()).Select(v =>
                {
                    var reader = s.Site.Readers.FirstOrDefault(r => r.vObjectID == v);
                    var infos = new List<GlimpseInfo>();
                    for (var from = start; from < end; from = from.AddMinutes(interval))
                    {
                        var to = from.AddMinutes(interval);
                        infos.Add(new GlimpseInfo { StartTime = from, EndTime = to, UserCount = reader == null ? 0 : s.Events.Where(e => e.Inside == true && e.ReaderId == reader.ReaderId && e.Time >= from && e.Time < to).Select(e => e.CardholderId).Distinct().Count() });
                    }
                    return new GlimpseData { vObjectId = v, GlimpseInfoList = infos };
                }).ToList()
            };
        }

        /// <summary>
        /// UnlatchDoor and BLERemoteUnlock: the cardholder must hold the door, the door must open
        /// remotely and its building must not be locked down.
        /// </summary>
        private static object RemoteUnlock(ServiceState s, Cardholder user, SiteReader reader, string kind)
        {
            if (reader == null)
            {
                return Fail("The door was not found.");
            }
            string refusal = !user.ReaderIds.Contains(reader.ReaderId) ? NotAuthorized
                : !reader.IsRemoteUnlock ? $"{reader.Description} cannot be opened remotely."
                : s.Lockdowns.TryGetValue(reader.BuildingId, out var lockdown) && lockdown == LockdownOrRestore.Lockdown ? "The building is locked down."
                : null;
            s.Journal(user, kind, refusal == null ? reader : null, $"{reader.ReaderDesignator}: {refusal ?? "granted"}", buildingId: reader.BuildingId);
            if (refusal != null)
            {
                return Fail(refusal);
            }
            Console.WriteLine($"DOOR {reader.Description} ({reader.ReaderDesignator}) unlocked for {user.Name}");
            return Ok($"{reader.Description} is unlocked.");
        }

        /// <summary>
        /// A geofence entry (Minor 0xFFFE) or exit (Minor 0xFFFF) of the cardholder's building.
        /// </summary>
        private static SendAlertResponse EntryExit(ServiceState s, Cardholder user, AlertRequest req)
        {
            var building = s.Site.Buildings.FirstOrDefault(b => b.BuildingNumber == req.CardholderDetails?.BuildingNumber) ?? s.FindBuilding(user.BuildingId);
            bool inside = req.Minor != 0xFFFF;
            s.Journal(user, "BuildingEntryExit", null, $"{building.BuildingNumber}: {(inside ? "entry" : "exit")}, {req.Rssi} m", inside, building.BuildingId);
            return new SendAlertResponse();
        }

        /// <summary>
        /// Whether an emergency is still going on (waiting for approval or approved).
        /// </summary>
        private static bool IsOpen(Emergency e)
        {
            return e.Status == EmergencyStatus.Initiated || e.Status == EmergencyStatus.Approved;
        }

        /// <summary>
        /// The site's entry for an emergency type, or null.
        /// </summary>
        private static SiteEmergencyType TypeOf(ServiceState s, EmergencyType type)
        {
            return s.Site.Enterprise.EmergencyTypes.FirstOrDefault(t => t.EmergencyType == type);
        }

        /// <summary>
        /// The emergency as the Emergency call returns it. IsEmergencyInitiated tells the app that
        /// the emergency had already been raised before this call (someone else's, or one a
        /// commander acts on): the app then sends the caller's message as a report to it, and
        /// takes an emergency without it as the caller's own (EmergencyDetails.SetData).
        /// </summary>
        private static EmergencyResponse EmergencyReply(Emergency e, bool initiated, EmergencyStatus? status = null)
        {
            return new EmergencyResponse
            {
                EcGuid = e.EcGuid.ToString(),
                EnterpriseId = e.EnterpriseId,
                IsIcApprovalRequired = e.IsIcApprovalRequired,
                Status = status ?? e.Status,
                IsEmergencyInitiated = initiated,
                InitiatedCardHolderId = e.InitiatedBy,
                BuildingId = e.BuildingId,
                IsDrilMode = e.IsDrill,
                EmergencyType = e.Type,
                LastUpdateDate = Time(e.LastUpdate),
                EnableLiveUpdates = e.EnableLiveUpdates
            };
        }

        /// <summary>
        /// Emergency: without an EcGuid raises one (an incident commander's is approved at once,
        /// anyone else's waits for a commander); with one, a commander approves, rejects or
        /// resolves it.
        /// </summary>
        private static object Emergency(ServiceState s, Cardholder user, EmergencyRequest req, HttpContext http)
        {
            var now = DateTime.UtcNow;
            var holders = s.Site.Cardholders.Where(c => !c.Suspended).Select(c => c.CardholderId).ToList();
            var commanders = s.Site.Cardholders.Where(c => c.IsIc).Select(c => c.CardholderId).ToList();
            Emergency e;
            if (req.EcGuid == Guid.Empty)
            {
                var building = s.FindBuilding(req.BuildingId) ?? s.FindBuilding(user.BuildingId);
                if (!user.IsIc && TypeOf(s, req.EmergencyType)?.EnableForCardHolder != 1)
                {
                    return Fail(NotAuthorized);
                }
                e = s.Emergencies.FirstOrDefault(x => IsOpen(x) && x.BuildingId == building.BuildingId && x.IsDrill == req.IsDrillMode);
                if (e != null)
                {
                    return Ok(EmergencyReply(e, true), "An emergency is already going on in this building.");
                }
                e = new Emergency
                {
                    EcGuid = Guid.NewGuid(),
                    EnterpriseId = s.Site.Enterprise.EnterpriseId,
                    BuildingId = building.BuildingId,
                    Type = req.EmergencyType,
                    Status = user.IsIc ? EmergencyStatus.Approved : EmergencyStatus.Initiated,
                    IsDrill = req.IsDrillMode,
                    InitiatedBy = user.CardholderId,
                    ApprovedBy = user.IsIc ? user.CardholderId : 0,
                    IsIcApprovalRequired = !user.IsIc,
                    AdditionalInfo = req.AdditionalInfo,
                    EnableLiveUpdates = s.Site.Enterprise.EnableLiveUpdates,
                    Created = now,
                    LastUpdate = now
                };
                if (!string.IsNullOrEmpty(req.EmergencyImage))
                {
                    try
                    {
                        e.ImageUrl = Store(s, http, $"emergency-{e.EcGuid:N}.jpg", Convert.FromBase64String(req.EmergencyImage), "image/jpeg");
                    }
                    catch (FormatException)
                    {
                    }
                }
                s.Emergencies.Add(e);
                s.Journal(user, "Emergency", null, $"type {(int)e.Type} raised", buildingId: e.BuildingId);
                var type = TypeOf(s, e.Type);
                if (user.IsIc)
                {
                    Notify(s, holders, type?.Subject ?? "Emergency", string.IsNullOrWhiteSpace(e.AdditionalInfo) ? type?.Body : e.AdditionalInfo, EmergencyReported, e);
                }
                else
                {
                    Notify(s, commanders, "Approval needed", $"{user.Name} reports: {type?.Subject ?? "an emergency"}. {e.AdditionalInfo}", ReportWaitsForApproval, e);
                }
                return Ok(EmergencyReply(e, false));
            }
            e = s.FindEmergency(req.EcGuid);
            if (e == null)
            {
                return Fail("The emergency was not found.");
            }
            if (e.Status == EmergencyStatus.Restored)
            {
                return Fail("Emergency Communication has been restored.");
            }
            if (e.Status == EmergencyStatus.Rejected)
            {
                return Fail("Emergency Communication has been Rejected.");
            }
            if (!user.IsIc)
            {
                return Fail(NotAuthorized);
            }
            switch (req.EmergencyStatus)
            {
                case EmergencyStatus.Approved:
                    if (e.Status == EmergencyStatus.Approved)
                    {
                        return Ok(EmergencyReply(e, true, EmergencyStatus.Processed), "Action has been already taken for this request.");
                    }
                    e.Status = EmergencyStatus.Approved;
                    e.IsIcApprovalRequired = false;
                    e.AdditionalInfo = string.IsNullOrWhiteSpace(req.AdditionalInfo) ? e.AdditionalInfo : req.AdditionalInfo;
                    Notify(s, holders, TypeOf(s, e.Type)?.Subject ?? "Emergency", e.AdditionalInfo ?? TypeOf(s, e.Type)?.Body, EmergencyReported, e);
                    break;
                case EmergencyStatus.Rejected:
                    if (e.Status == EmergencyStatus.Approved)
                    {
                        return Fail("Emergency Communication already notified by other user");
                    }
                    e.Status = EmergencyStatus.Rejected;
                    Notify(s, new List<int> { e.InitiatedBy }, "Report rejected", string.IsNullOrWhiteSpace(req.AdditionalInfo) ? "Your emergency report was not confirmed." : req.AdditionalInfo, EmergencyRejected, e);
                    break;
                case EmergencyStatus.Restored:
                    e.Status = EmergencyStatus.Restored;
                    e.ResolvedMessage = string.IsNullOrWhiteSpace(req.AdditionalInfo) ? "The emergency has been resolved." : req.AdditionalInfo;
                    Notify(s, holders, "Emergency resolved", e.ResolvedMessage, EmergencyResolved, e);
                    break;
                default:
                    return Fail($"The status {req.EmergencyStatus} cannot be set.");
            }
            e.ApprovedBy = user.CardholderId;
            e.LastUpdate = now;
            s.Journal(user, "Emergency", null, $"type {(int)e.Type} status {(int)e.Status}", buildingId: e.BuildingId);
            return Ok(EmergencyReply(e, true));
        }

        /// <summary>
        /// EmergencyReportInfo GET: the emergency's status and the reports changed after UtcTime
        /// that the caller may see (a commander all, others the approved ones and their own).
        /// </summary>
        private static object Reports(ServiceState s, Cardholder user, HttpContext http)
        {
            var e = Guid.TryParse(http.Request.Query["EcGuid"], out Guid ecGuid) ? s.FindEmergency(ecGuid) : null;
            if (e == null)
            {
                return Fail("The emergency was not found.");
            }
            bool hasSince = DateTime.TryParseExact(http.Request.Query["UtcTime"], "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out DateTime since);
            var type = TypeOf(s, e.Type);
            return Ok(new GetEmergencyInfoResponse
            {
                GetEmergencyReportInfo = e.Reports.Where(r => (!hasSince || r.LastUpdate > since) && (user.IsIc || r.Status == EmergencyReportStatus.Approved || r.ReportedBy == user.CardholderId)).Select(r =>
                {
                    var reporter = s.FindCardholder(r.ReportedBy);
                    return new GetEmergencyReportInfo { EcGuid = e.EcGuid.ToString(), EmergencyReportId = r.EmergencyReportId, ReportedBy = r.ReportedBy, IsSender = r.ReportedBy == user.CardholderId, TextMessage = r.TextMessage, ImageName = r.ImageName, Url = r.Url, LastUpdateDate = Time(r.LastUpdate), FirstName = reporter?.FirstName, LastName = reporter?.LastName, IsIc = reporter?.IsIc == true, Status = r.Status };
                }).ToList(),
                EmergencyStatus = e.Status,
                DefaultEmergencySubject = type?.Subject,
                DefaultEmergencyTextMessage = e.Status == EmergencyStatus.Restored ? e.ResolvedMessage : string.IsNullOrWhiteSpace(e.AdditionalInfo) ? type?.Body : e.AdditionalInfo,
                EnableLiveUpdatesForCardHolder = e.EnableLiveUpdates
            });
        }

        /// <summary>
        /// EmergencyReportInfo POST (form: TextMessage, EcGuid, EmergencyReportId, EmergencyImage):
        /// adds a report under the given id, or changes the caller's own report of that id; a
        /// commander's is approved at once.
        /// </summary>
        private static object PostReport(ServiceState s, Cardholder user, HttpContext http)
        {
            var form = http.Request.HasFormContentType ? http.Request.Form : null;
            var e = Guid.TryParse(form?["EcGuid"], out Guid ecGuid) ? s.FindEmergency(ecGuid) : null;
            if (e == null || !IsOpen(e))
            {
                return Fail("There is no active emergency.");
            }
            string reportId = form["EmergencyReportId"];
            var report = e.Reports.FirstOrDefault(r => r.EmergencyReportId == reportId && r.ReportedBy == user.CardholderId);
            if (report == null)
            {
                // The app names a new report itself (it shows the message under that id until the
                // poll brings it back), so the given id is kept unless it is taken.
                bool taken = string.IsNullOrWhiteSpace(reportId) || e.Reports.Any(r => r.EmergencyReportId == reportId);
                report = new Report { EmergencyReportId = taken ? Guid.NewGuid().ToString() : reportId, ReportedBy = user.CardholderId };
                e.Reports.Add(report);
            }
            report.TextMessage = form["TextMessage"];
            var file = form.Files["EmergencyImage"];
            if (file != null)
            {
                report.ImageName = Path.GetFileName(file.FileName);
                report.Url = Store(s, http, $"report-{report.EmergencyReportId}-{report.ImageName}", Read(file), file.ContentType);
            }
            report.Status = user.IsIc ? EmergencyReportStatus.Approved : EmergencyReportStatus.UnApproved;
            report.LastUpdate = DateTime.UtcNow;
            return Ok(new EmergencyReportInfoResponse { EmergencyReportedID = report.EmergencyReportId, EcGuid = e.EcGuid, EnterpriseID = e.EnterpriseId, BuildingID = e.BuildingId, EmergencyImageWithPath = report.Url });
        }

        /// <summary>
        /// VirtualRoom: the safety answers of the building's cardholders.
        /// </summary>
        private static VirtualRoomResponse VirtualRoom(ServiceState s, Emergency e)
        {
            var holders = s.Site.Cardholders.Where(c => !c.Suspended && (c.BuildingId == e.BuildingId || s.ReadersOf(c).Any(r => r.BuildingId == e.BuildingId))).ToList();
            List<CardHolderLocationDetails> With(SafetyStatus status)
            {
                return holders.Where(c => e.Safety.TryGetValue(c.CardholderId, out var a) && a.Status == status).Select(c =>
                {
                    var zone = s.LastZone(c.CardholderId);
                    return new CardHolderLocationDetails { CardHolderId = c.CardholderId, CardHolderName = c.Name, CardHolderPhoneNumber = c.MobileNumber, CardHolderEmailId = c.EmailId, CardholderCurrentLocationId = zone?.ZoneId ?? 0, CardholderCurrentLocationDescription = zone?.Name, SafetyStatus = status, PhotoFileName = c.ProfileImageUrl, TimeStamp = Time(e.Safety[c.CardholderId].Time) };
                }).ToList();
            }
            var safe = With(SafetyStatus.MarkSafe);
            var help = With(SafetyStatus.NeedHelp);
            var silent = holders.Where(c => !e.Safety.ContainsKey(c.CardholderId)).Select(c => c.CardholderId).ToList();
            return new VirtualRoomResponse { TotalCheckins = holders.Count, SafeCount = safe.Count, NeedHelpCount = help.Count, NotRespondedCardHoldersCount = silent.Count, SafeCardHolders = safe, NeedHelpCardHolders = help, CardHoldersNotResponded = silent };
        }

        /// <summary>
        /// Keeps a notification for the cardholders (MissingNotification hands it out) and prints
        /// the push message the real service would send, as the data the app's messaging service
        /// reads: "default" = {Title, Alert, Badge, Sound, EnableLiveUpdates, Data}.
        /// </summary>
        private static void Notify(ServiceState s, List<int> to, string subject, string body, int badge, Emergency e)
        {
            var detail = new NotificationDetail { MessageId = s.Notifications.Select(n => n.Detail.MessageId).DefaultIfEmpty(0).Max() + 1, Subject = subject, Body = body, MessageDate = Time(DateTime.UtcNow) };
            var data = new Dictionary<string, string> { ["MessageId"] = detail.MessageId.ToString(CultureInfo.InvariantCulture) };
            if (e != null)
            {
                data["EcGuid"] = e.EcGuid.ToString();
                data["EmcType"] = ((int)e.Type).ToString(CultureInfo.InvariantCulture);
                data["BldgId"] = e.BuildingId.ToString(CultureInfo.InvariantCulture);
                data["IsDrill"] = e.IsDrill ? "1" : "0";
                data["EnableLiveUpdates"] = e.EnableLiveUpdates.ToString(CultureInfo.InvariantCulture);
            }
            string push = JsonConvert.SerializeObject(new { Title = subject, Alert = body, Badge = badge, Sound = "default", EnableLiveUpdates = e?.EnableLiveUpdates ?? 0, Data = data });
            s.Notifications.Add(new Notice { Detail = detail, To = to, Push = push });
            string names = string.Join(", ", to.Select(s.FindCardholder).Where(c => c != null).Select(c => c.EmailId));
            Console.WriteLine($"PUSH to {names}: default={push}");
        }
    }
}
