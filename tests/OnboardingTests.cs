using Xunit;

namespace quabeRa.Tests
{
    /// <summary>
    /// The app from its launcher through registration, as a user walks it.
    /// </summary>
    [Collection("Phone")]
    public class OnboardingTests
    {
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
                lock (phone.State.Sync)
                {
                    Assert.NotNull(phone.State.FindByEmail(Phone.Employee).PKOC);
                }
            }
        }
    }
}
