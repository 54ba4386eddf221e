/*
 * Contract for home-screen work; most members take the HomeFragment they act on, and
 * SetReaderTileClick's fragment defaults to null.
 */
using quabeRa.Fragments;

namespace quabeRa.Helper.Interface
{
    public interface IHomeFragmentHelper
    {
        void UpdateUiAsPerBtState(HomeFragment homeFragment);
        void SetReaderTileClick(HomeFragment homeFragment = null);
        void OpenMyGaldarix(string token);
        void StopDemoTimer();
        void ShowLocationPopup(Android.App.AlertDialog alertDialog, HomeFragment homeFragment);
    }
}
