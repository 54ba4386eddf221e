/*
 * Contract whose one member runs resume work for the given UnlatchDoorFragment.
 */
using quabeRa.Fragments;

namespace quabeRa.Helper.Interface
{
    public interface IUnlatchDoorFragmentHelper
    {
        void UnlatchDoorOnResume(UnlatchDoorFragment unlatchDoorFragment);
    }
}
