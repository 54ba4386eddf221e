/*
 * Shows a building screen whose door-control row opens a door-details screen chosen by the
 * building id, and whose back icon shows the building list. Each navigation replaces the content
 * of content_frame through ParentFragmentManager and adds the transaction to the back stack. The
 * view also hides the footer and sets toolbar icon 3.
 */
using Android.Content;
using Android.Graphics.Drawables;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Widget;
using alraVo.Common;
using quabeRa.Activities;
using PerpetualEngine.Storage;
using System;

using static Android.Widget.AdapterView;

namespace quabeRa.Fragments
{
    public class OnBuildingSelectionFragment : AndroidX.Fragment.App.Fragment
    {
        /// <summary>
        /// Only the int constructor sets this. The parameterless constructor leaves it at 0, which
        /// falls to the default case, so tapping the door row then does nothing.
        /// </summary>
        private readonly int buildingId;

        private RelativeLayout realtiveLayoutControlDoor;

        public override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public OnBuildingSelectionFragment() { }
        /// <summary>
        /// The id is kept in a field and not in arguments, so it is not carried over if the system
        /// recreates the fragment.
        /// </summary>
        public OnBuildingSelectionFragment(int buildingId)
        {
            this.buildingId = buildingId;

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.DemoBuilding_Fragment, container, false);
            // Only ids 1, 2 and 3 navigate. Id 1 is passed on to DoorDetailsFragment, while 2 and
            // 3 open screens that take no id.
            realtiveLayoutControlDoor = view.FindViewById<RelativeLayout>(Resource.Id.rltLDoorControl);
            realtiveLayoutControlDoor.Click += (a, b) =>
            {
                switch (buildingId)
                {
                    case 1:
                        var doorDetailsFragment = new DoorDetailsFragment(buildingId);

                        // The back-stack name "DemoBuildingFragment" is also used by the back icon
                        // below, so two different entries can share it.
                        ParentFragmentManager.BeginTransaction()
                    .Replace(Resource.Id.content_frame, doorDetailsFragment)
                    .AddToBackStack("DemoBuildingFragment").Commit();
                        break;
                    case 2:
                        var doorDetailsFragment2 = new DoorDetailsFragment2();

                       ParentFragmentManager.BeginTransaction()
                    .Replace(Resource.Id.content_frame, doorDetailsFragment2)
                    .AddToBackStack("DemoBuildingFragment2").Commit();
                        break;
                    case 3:
                        var doorDetailsFragment3 = new DoorDetailsFragment3();
                        ParentFragmentManager.BeginTransaction()
                    .Replace(Resource.Id.content_frame, doorDetailsFragment3)
                    .AddToBackStack("DemoBuildingFragment3").Commit();
                        break;
                    default:
                        break;
                }
            };

            ImageView ivBack = view.FindViewById<ImageView>(Resource.Id.ivBack);
            // The back icon pushes a new DemoBuildingFragment instead of popping the back stack,
            // so each tap adds another stack entry.
            ivBack.Click += (a, b) =>
            {
                var demoBuilding = new DemoBuildingFragment();
                ParentFragmentManager.BeginTransaction()
            .Replace(Resource.Id.content_frame, demoBuilding)
            .AddToBackStack("DemoBuildingFragment").Commit();
            };
            // The storage context and toolbar state are set after the listeners are attached; the
            // listeners run only on a later click, so this order does not affect them.
            SimpleStorage.SetContext(Android.App.Application.Context);
            MainActivity.SetIconToolbar(3);

            MainActivity.Footervisibility(false);

            return view;
        }
    }
}
