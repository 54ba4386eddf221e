using System;
using System.Linq;
using Xunit;

namespace quabeRa.Tests
{
    /// <summary>
    /// The app from its launcher through registration, as a user walks it.
    /// </summary>
    [Collection("Phone")]
    public class OnboardingTests
    {
        private const string Suspended = "Your account is no longer active, please contact your authorizer for more information.";

        [Fact]
        public void AppStartsAtTheFirstOnboardingScreen()
        {
            using (var phone = new Phone())
            {
                Assert.Contains("== ValidateUserActivity", phone.FirstScreen);
                Assert.Contains("[edittxtEmail] EditText", phone.FirstScreen);
                Assert.Contains("[btnContinue] Button \"Continue\" (disabled)", phone.FirstScreen);
            }
        }

        [Fact]
        public void NewPhoneRegistersWithTheMailedPinAndReachesTheDoors()
        {
            using (var phone = new Phone())
            {
                var home = phone.Onboard(Phone.Employee, Phone.EmployeePhone);

                Assert.Contains("== MainActivity", home);
                Assert.Contains("fragments: HomeFragment", home);
                Assert.Contains("Emergency Communication (EMC)", phone.Do("start RegisterationSuccessActivity"));
                lock (phone.State.Sync)
                {
                    var user = phone.State.FindByEmail(Phone.Employee);
                    Assert.NotNull(user.PKOC);
                    Assert.Equal("1234", user.Pin);
                    Assert.NotNull(user.ReaderRefreshTime);
                }
            }
        }

        [Fact]
        public void ValidationShowsWhyAnEmailOrPhoneIsRefused()
        {
            using (var phone = new Phone())
            {
                // An unknown e-mail, after the licence and the terms (read to their ends).
                phone.Do("type edittxtEmail nobody@example.com");
                Assert.Contains("[btnContinue] Button \"Continue\" (disabled)", phone.Do("type edittxtMobileNumber 20655"));
                phone.Do("type edittxtMobileNumber " + Phone.EmployeePhone);
                phone.Do("check chkTc");
                var eula = phone.Do("tap btnContinue");
                Assert.Contains("[chkterms] CheckBox [ ] \"I agree\" (disabled)", eula);
                phone.Do("scroll web_view_terms_and_condition");
                phone.Do("check chkterms");
                phone.Do("tap btn_Agree");
                phone.Do("scroll webview");
                phone.Do("check IsAgree");
                phone.Do("tap btnContinue");
                var unknown = phone.Do("wait 1000");
                Assert.Contains("== ValidateUserActivity", unknown);
                Assert.Contains("[txtMessage] TextView \"Invalid email ID.", unknown);

                // The known e-mail with another number, then with the right number of another
                // country picked from the list.
                phone.Do("type edittxtEmail " + Phone.Employee);
                phone.Do("type edittxtMobileNumber 2065550199");
                Assert.Contains("[txtMessage] TextView \"The phone number you entered does not match our records.\"", phone.Do("tap btnContinue"));
                phone.Do("tap countryCodeDropdown");
                var india = phone.Do("type search_src_text Ind");
                Assert.Contains("[CountryName] TextView \"India\"", india);
                Assert.DoesNotContain("United States", india);
                var picked = phone.Do("tap countryListView 0");
                Assert.Contains("[txtcountryCode] TextView \"+91\"", picked);
                phone.Do("type edittxtMobileNumber " + Phone.EmployeePhone);
                Assert.Contains("does not match our records", phone.Do("tap btnContinue"));

                // A suspended account.
                phone.Do("type edittxtEmail pat.kim@example.com");
                phone.Do("tap countryCodeDropdown");
                phone.Do("tap countryListView 0");
                phone.Do("type edittxtMobileNumber 2065550103");
                var suspended = phone.Do("tap btnContinue");
                Assert.Contains("[txtMessage] TextView \"" + Suspended + "\"", suspended);
                Assert.Contains("== ValidateUserActivity", suspended);

                lock (phone.State.Sync)
                {
                    Assert.Null(phone.State.FindByEmail(Phone.Employee).TempPin);
                    Assert.Null(phone.State.FindByEmail("pat.kim@example.com").TempPin);
                }
            }
        }

        [Fact]
        public void ResendGivesANewPinAndThreeWrongPinsLockRegistration()
        {
            using (var phone = new Phone())
            {
                ToTemporaryPin(phone);
                string mailed = phone.TempPin(Phone.Employee);
                var resent = phone.Do("tap txtResendPin");
                Assert.Contains("[activity_regi_Error_TextView] TextView \"Please enter the code you received via email or SMS.\"", resent);
                string resentPin = phone.TempPin(Phone.Employee);
                Assert.NotEqual(mailed, resentPin);

                phone.Do("type activity_regi_tempPIN_EditText " + (resentPin == "000000" ? "111111" : "000000"));
                Assert.Contains("\"The temporary PIN you entered is not valid. You have 2 attempts left.\"", phone.Do("tap activity_regi_cont_Button"));
                Assert.Contains("You have 1 attempt left.", phone.Do("tap activity_regi_cont_Button"));
                var locked = phone.Do("tap activity_regi_cont_Button");
                Assert.Contains("[activity_regi_Error_TextView] TextView \"Too many failed attempts. Please try again in 15 minute(s).\"", locked);
                Assert.Contains("[activity_regi_cont_Button] Button \"Continue\" (disabled)", locked);
                Assert.Contains("[txtResendPin] TextView \"Resend PIN\" (disabled)", locked);
                phone.Do("start SplashActivity");
                var relaunched = phone.Do("wait 1500");
                Assert.Contains("== RegisterAuthorizerActivity", relaunched);
                Assert.Contains("Too many failed attempts.", relaunched);
                Assert.Contains("\"Are you sure you want to cancel the registration?\"", phone.Do("tap cancelTextView"));
                var startOver = phone.Do("tap customactivityindicator_right_btn");
                Assert.Contains("== ValidateUserActivity", startOver);
                Assert.DoesNotContain("dialog:", startOver);

                lock (phone.State.Sync)
                {
                    var user = phone.State.FindByEmail(Phone.Employee);
                    Assert.Null(user.TempPin);
                    Assert.False(user.Registered);
                }
            }
        }

        [Fact]
        public void PinScreenComesBackAfterRelaunchAndEndsWithTheSession()
        {
            using (var phone = new Phone())
            {
                ToTemporaryPin(phone);
                phone.Do("type activity_regi_tempPIN_EditText " + phone.TempPin(Phone.Employee));
                phone.Do("tap activity_regi_cont_Button");
                phone.Do("start SplashActivity");
                Assert.Contains("== PINConfirmationActivity", phone.Do("wait 1500"));

                phone.Do("type editTextPINConfirm 1234");
                phone.Do("type editTextConfirmPassword 1243");
                Assert.Contains("[messageTextView] TextView \"PINs do not match. Please try again.\"", phone.Do("tap LogInBtn"));

                // Suspended, then (restored) with an expired session.
                lock (phone.State.Sync)
                {
                    phone.State.FindByEmail(Phone.Employee).Suspended = true;
                }
                phone.Do("type editTextConfirmPassword 1234");
                Assert.Contains("[messageTextView] TextView \"" + Suspended + "\"", phone.Do("tap LogInBtn"));
                lock (phone.State.Sync)
                {
                    phone.State.FindByEmail(Phone.Employee).Suspended = false;
                    foreach (var session in phone.State.Sessions.Values)
                    {
                        session.Expires = DateTime.UtcNow.AddMinutes(-1);
                    }
                }
                var expired = phone.Do("tap LogInBtn");
                Assert.Contains("[dialogTitleMessage] TextView \"Session Expired\"", expired);
                var validate = phone.Do("tap btnPositive");
                Assert.Contains("== ValidateUserActivity", validate);
                phone.Do("start SplashActivity");
                Assert.Contains("== ValidateUserActivity", phone.Do("wait 1500"));

                lock (phone.State.Sync)
                {
                    Assert.Null(phone.State.FindByEmail(Phone.Employee).Pin);
                }
            }
        }

        [Fact]
        public void RegisteredPhoneStartsAtTheDoorsAndTheTutorialLeadsBackThere()
        {
            using (var phone = new Phone(Phone.Employee))
            {
                Assert.Contains("== MainActivity", phone.FirstScreen);

                var first = phone.Do("start TutorialActivity");
                Assert.Contains("[viewPager] ViewPager2 page 0", first);
                Assert.DoesNotContain("[llBack]", first);
                Assert.Contains("[viewPager] ViewPager2 page 1", phone.Do("tap imgNextColor"));
                Assert.Contains("[viewPager] ViewPager2 page 0", phone.Do("tap llBack"));
                phone.Do("tap llSkip");
                var last = phone.Do("tap llSkip");
                Assert.Contains("[viewPager] ViewPager2 page 2", last);
                Assert.Contains("[txtDone] TextView \"Done\"", last);
                Assert.Contains("[txtEndTutorial] TextView \"End tutorial\"", last);
                Assert.Contains("[viewPager] ViewPager2 page 1", phone.Do("tap llBack"));
                phone.Do("tap llSkip");
                var home = phone.Do("tap llDone");
                Assert.Contains("== MainActivity", home);
                Assert.Contains("fragments: HomeFragment", home);
            }
        }

        /// <summary>
        /// Validates the employee on a new phone (licence and terms accepted) up to the screen
        /// that asks for the mailed temporary PIN.
        /// </summary>
        private static void ToTemporaryPin(Phone phone)
        {
            phone.Do("type edittxtEmail " + Phone.Employee);
            phone.Do("type edittxtMobileNumber " + Phone.EmployeePhone);
            phone.Do("check chkTc");
            phone.Do("tap btnContinue");
            phone.Do("scroll web_view_terms_and_condition");
            phone.Do("check chkterms");
            phone.Do("tap btn_Agree");
            phone.Do("scroll webview");
            phone.Do("check IsAgree");
            phone.Do("tap btnContinue");
            Assert.Contains("== RegisterAuthorizerActivity", phone.Do("wait 2000"));
        }
    }
}
