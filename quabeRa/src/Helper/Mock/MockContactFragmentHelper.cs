/*
 * Mock contact step: it only disables the fragment's e-mail field and asks for no permission.
 */
using quabeRa.Fragments;
using quabeRa.Helper.Interface;

namespace quabeRa.Helper.Mock
{
    public class MockContactFragmentHelper : IContactFragmentHelper
    {
        public void GetSetContactPermission(ContactFragment contactFragment)
        {
            contactFragment._txtEMail.Enabled = false;
        }
    }
}
