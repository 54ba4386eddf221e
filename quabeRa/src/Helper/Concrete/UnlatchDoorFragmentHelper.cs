namespace quabeRa.Helper.Concrete
{
    using System;
    using quabeRa.Fragments;
    using quabeRa.Helper.Interface;
    using quabeRa.Model;

    public class UnlatchDoorFragmentHelper : IUnlatchDoorFragmentHelper
    {
        /// <summary>
        /// On resume the remote unlock screen checks location services and restarts the location
        /// updates that fill its door lists, then shows the tab that was open.
        /// </summary>
        public void UnlatchDoorOnResume(UnlatchDoorFragment unlatchDoorFragment)
        {
            try
            {
                unlatchDoorFragment.GetSetLocation();
                unlatchDoorFragment.SelectTabOnResume();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("UnlatchDoorOnResume", ex.Message, LogType.Exception);
            }
        }
    }
}
