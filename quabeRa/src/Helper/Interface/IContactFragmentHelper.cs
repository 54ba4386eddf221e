/*
 * Contract with one member, which takes the ContactFragment whose contact permission it handles.
 */
using AndroidX.Fragment.App;
using Android.Content;
using AndroidX.AppCompat.App;
using quabeRa.Activities;
using quabeRa.Fragments;

namespace quabeRa.Helper.Interface
{
    public interface IContactFragmentHelper
    {
        void GetSetContactPermission(ContactFragment contactFragment);
    }
}
