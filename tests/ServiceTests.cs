using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using alraVo.Common;
using alraVo.Common.Common;
using Galdarix.Ble.DataContracts;
using Microsoft.AspNetCore.Builder;
using StandIn.Server;
using Xunit;

namespace quabeRa.Tests
{
    /// <summary>
    /// Tests that send requests through the app's own service clients set the process-wide local
    /// server address, so they share one collection and run one at a time.
    /// </summary>
    [CollectionDefinition("Service", DisableParallelization = true)]
    public class ServiceCollection
    {
    }

    /// <summary>
    /// The app's service calls (ServiceManager, EmergencyManager) against the stand-in service,
    /// started fresh for each test on a free loopback port.
    /// </summary>
    [Collection("Service")]
    public class ServiceTests : IDisposable
    {
        private const string Employee = "sam.lee@example.com";
        private const string EmployeePhone = "2065550102";
        private const string Commander = "alex.morgan@example.com";
        private const string CommanderPhone = "2065550101";

        private readonly WebApplication app;
        private readonly ServiceState state;
        private readonly ServiceManager service = new ServiceManager();
        private readonly EmergencyManager emergencies = new EmergencyManager();

        public ServiceTests()
        {
            string url = "http://127.0.0.1:" + FreePort();
            (app, state) = ServerProgram.Start(url);
            Environment.SetEnvironmentVariable(Constants.LocalServerVariable, url);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(Constants.LocalServerVariable, null);
            app.StopAsync().GetAwaiter().GetResult();
            app.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private string TempPinOf(string email)
        {
            lock (state.Sync)
            {
                return state.FindByEmail(email).TempPin;
            }
        }

        /// <summary>
        /// ValidateUser then RegisterUser with the PIN the service sent; returns the security
        /// parameters of the registered phone.
        /// </summary>
        private SecurityParameters Register(string email, string phone)
        {
            var validated = service.ValidateUser(new ValidateUserRequest { EmailId = email, MobileNumber = phone });
            var registered = service.RegisterUser(new RegisterRequest { EmailId = email, MobileNumber = phone, TemporaryPin = TempPinOf(email) }, new SecurityParameters { SecurityToken = validated.Data.SecurityToken });
            return new SecurityParameters { SecurityToken = registered.Data.SecurityToken };
        }

        [Fact]
        public void Onboarding_gives_the_users_readers_with_todays_key()
        {
            var validated = service.ValidateUser(new ValidateUserRequest { EmailId = Employee, MobileNumber = EmployeePhone });
            Assert.True(validated.IsSuccess, validated.Message);
            Assert.Equal(UserType.Employee, validated.Data.UserType);
            var preRegistration = new SecurityParameters { SecurityToken = validated.Data.SecurityToken };

            var resent = service.GenerateTempPin(new GenerateTempPinRequest { EmailId = Employee, MobileNumber = EmployeePhone }, preRegistration);
            Assert.True(resent.IsSuccess, resent.Message);

            var registered = service.RegisterUser(new RegisterRequest { EmailId = Employee, MobileNumber = EmployeePhone, TemporaryPin = TempPinOf(Employee), UserType = UserType.Employee.ToString() }, preRegistration);
            Assert.True(registered.IsSuccess, registered.Message);
            Assert.Equal("Sam", registered.Data.CardholderDetails.FirstName);
            Assert.True(Guid.TryParse(registered.Data.VirtualCard, out _));
            var phone = new SecurityParameters { SecurityToken = registered.Data.SecurityToken };

            Assert.True(service.SetNewPin(phone, "4321").IsSuccess);

            var readers = service.GetAuthorizedReaders(new AuthorizedReadersRequest(), phone);
            Assert.True(readers.IsSuccess, readers.Message);
            Assert.Equal(new[] { 101, 102, 103, 104 }, readers.Data.AuthorizedReadersList.Where(r => r.IsAssigned).Select(r => r.ReaderId).OrderBy(id => id));
            Assert.Equal(new[] { 105 }, readers.Data.AuthorizedReadersList.Where(r => !r.IsAssigned).Select(r => r.ReaderId));
            Assert.Equal(registered.Data.VirtualCard, readers.Data.CardDetails.VirtualCard);
            foreach (var reader in readers.Data.AuthorizedReadersList)
            {
                var today = reader.ValidKeys.Single(k => k.ValidDate.Date == DateTime.UtcNow.Date);
                Assert.Equal(16, CardEncryption.ConvertKeyGuidToByteArray(today.BleKey).Length);
            }
        }

        [Fact]
        public void A_wrong_or_expired_temporary_pin_is_refused()
        {
            var validated = service.ValidateUser(new ValidateUserRequest { EmailId = Employee, MobileNumber = EmployeePhone });
            var preRegistration = new SecurityParameters { SecurityToken = validated.Data.SecurityToken };
            string wrongPin = TempPinOf(Employee) == "000000" ? "111111" : "000000";

            var wrong = service.RegisterUser(new RegisterRequest { EmailId = Employee, MobileNumber = EmployeePhone, TemporaryPin = wrongPin }, preRegistration);
            Assert.False(wrong.IsSuccess);
            Assert.Contains("Please enter correct PIN.", wrong.Message);

            lock (state.Sync)
            {
                state.FindByEmail(Employee).TempPinExpires = DateTime.UtcNow.AddMinutes(-1);
            }
            var expired = service.RegisterUser(new RegisterRequest { EmailId = Employee, MobileNumber = EmployeePhone, TemporaryPin = TempPinOf(Employee) }, preRegistration);
            Assert.False(expired.IsSuccess);
            Assert.Contains("The temporary PIN you entered has expired", expired.Message);
        }

        [Fact]
        public void An_unknown_token_is_invalid_and_an_old_one_expired()
        {
            var unknown = service.GetCardholder(new SecurityParameters { SecurityToken = "not-a-token" });
            Assert.Equal(TokenStatus.Invalid, unknown.TokenStatus);
            Assert.Equal("Invalid Security Token provided in HTTP header.", unknown.Message);

            var phone = Register(Employee, EmployeePhone);
            Assert.True(service.GetCardholder(phone).IsSuccess);
            lock (state.Sync)
            {
                state.Sessions[phone.SecurityToken].Expires = DateTime.UtcNow.AddMinutes(-1);
            }
            Assert.Equal(TokenStatus.Expired, service.GetCardholder(phone).TokenStatus);
        }

        [Fact]
        public void An_employees_emergency_waits_for_the_commanders_approval()
        {
            var employee = Register(Employee, EmployeePhone);
            var commander = Register(Commander, CommanderPhone);

            var raised = emergencies.Emergency(new EmergencyRequest { BuildingId = 1, EmergencyType = EmergencyType.ActiveShooter, EmergencyStatus = EmergencyStatus.Created, AdditionalInfo = "Shots heard in the lobby" }, employee);
            Assert.True(raised.IsSuccess, raised.Message);
            Assert.Equal(EmergencyStatus.Initiated, raised.Data.Status);
            Assert.True(raised.Data.IsIcApprovalRequired);

            var approved = emergencies.Emergency(new EmergencyRequest { EcGuid = new Guid(raised.Data.EcGuid), BuildingId = 1, EmergencyType = EmergencyType.ActiveShooter, EmergencyStatus = EmergencyStatus.Resolving }, commander);
            Assert.True(approved.IsSuccess, approved.Message);
            Assert.Equal(EmergencyStatus.Approved, approved.Data.Status);

            var seen = emergencies.GetEmergencyReportInfo(employee, "EmergencyReportInfo?EcGuid=" + raised.Data.EcGuid + "&UtcTime=");
            Assert.True(seen.IsSuccess, seen.Message);
            Assert.Equal(EmergencyStatus.ActiveShooterMode, seen.Data.EmergencyStatus);
        }

        [Fact]
        public void A_bad_request_means_not_authorized_and_a_server_error_no_reply()
        {
            int port = FreePort();
            var status = HttpStatusCode.BadRequest;
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                listener.Start();
                Task.Run(() =>
                {
                    while (listener.IsListening)
                    {
                        try
                        {
                            var context = listener.GetContext();
                            context.Response.StatusCode = (int)status;
                            context.Response.Close();
                        }
                        catch (HttpListenerException)
                        {
                            return;
                        }
                    }
                });
                Environment.SetEnvironmentVariable(Constants.LocalServerVariable, $"http://127.0.0.1:{port}");

                var bodiless = service.GetCardholder(new SecurityParameters { SecurityToken = "any" });
                var withBody = service.ValidateUser(new ValidateUserRequest { EmailId = Employee, MobileNumber = EmployeePhone });
                Assert.Equal(TokenStatus.TokenInvalid, bodiless.TokenStatus);
                Assert.Equal("You are not authorized to use the app on this device", bodiless.Message);
                Assert.Equal(TokenStatus.TokenInvalid, withBody.TokenStatus);
                Assert.Equal("You are not authorized to use the app on this device", withBody.Message);

                status = HttpStatusCode.InternalServerError;
                Assert.Null(service.GetCardholder(new SecurityParameters { SecurityToken = "any" }));
                Assert.Null(service.ValidateUser(new ValidateUserRequest { EmailId = Employee, MobileNumber = EmployeePhone }));
                listener.Stop();
            }
        }
    }
}
