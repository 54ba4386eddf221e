using quabeRa.Fragments;
using quabeRa.Helper.Interface;

namespace quabeRa.Helper.Mock
{
    /// <summary>
    /// Demo mode uses no location; it only shows the tab that was open.
    /// </summary>
    public class MockUnlatchDoorFragmentHelper : IUnlatchDoorFragmentHelper
    {
        public void UnlatchDoorOnResume(UnlatchDoorFragment unlatchDoorFragment)
        {
            unlatchDoorFragment.SelectTabOnResume();
        }
    }
}
