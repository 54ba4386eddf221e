/*
 * Shows the action section for one tool (emergency resolution or building lockdown) and keeps
 * every other section hidden. The tool is stored in the fragment's arguments bundle as an int, so
 * a copy built with the parameterless constructor during re-creation still gets it back in
 * OnCreateView. OnCreateView looks up the controls first, then attaches handlers, then sets which
 * section is visible.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using quabeRa.Model;

namespace quabeRa.Fragments
{
    public class ToolActionMessagesFragment : AndroidX.Fragment.App.Fragment
    {
        private RelativeLayout rlBuildingLockdown, rlEmergencyResolution;
        private Button btnUnlockAllDoors, btnLockAllDoors, btnResolveEmergency;
        private Tools toolType;
        /// <summary>
        /// Key under which the tool type is saved in Arguments.
        /// </summary>
        private const string ToolTypeKey = "tool_type";

        /// <summary>
        /// Parameterless constructor used when the fragment is re-instantiated
        /// </summary>
        public ToolActionMessagesFragment()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="toolType"></param>
        public ToolActionMessagesFragment(Tools toolType)
        {
            // The value is kept both in the field and in Arguments; only the Arguments copy
            // outlives re-creation.
            this.toolType = toolType;
            Bundle args = new Bundle();
            args.PutInt(ToolTypeKey, (int)toolType);
            Arguments = args;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The value in Arguments replaces the field; without the key, the field keeps whatever
            // value it already has.
            if (Arguments != null && Arguments.ContainsKey(ToolTypeKey))
                toolType = (Tools)Arguments.GetInt(ToolTypeKey);
            View view = inflater.Inflate(Resource.Layout.tools_action_message_fragment, container, false);
            // The order matters, because BindEvent and ShowHideSection use the fields that
            // InitializeControls assigns.
            InitializeControls(view);
            BindEvent();
            ShowHideSection();
            return view;
        }

        #region Methods
        /// <summary>
        /// Method to initialize all controls
        /// </summary>
        /// <param name="view"></param>
        private void InitializeControls(View view)
        {
            rlBuildingLockdown = view.FindViewById<RelativeLayout>(Resource.Id.rl_building_lockdown);
            rlEmergencyResolution = view.FindViewById<RelativeLayout>(Resource.Id.rl_emergency_resolution);
            btnUnlockAllDoors = view.FindViewById<Button>(Resource.Id.btn_unlock_all_doors);
            btnLockAllDoors = view.FindViewById<Button>(Resource.Id.btn_lock_all_doors);
            btnResolveEmergency = view.FindViewById<Button>(Resource.Id.btn_resolve_emergency);
        }

        /// <summary>
        /// Method to bind event
        /// </summary>
        private void BindEvent()
        {
            btnUnlockAllDoors.Click += (sender, eventArgs) => { };
            btnLockAllDoors.Click += (sender, eventArgs) => { };
            btnResolveEmergency.Click += (sender, eventArgs) => { };
        }

        private void ShowHideSection()
        {
            // Every section and button is hidden first, and the switch then shows only those for
            // the current tool; Invisible keeps their layout space, which Gone would not.
            this.btnUnlockAllDoors.Visibility = global::Android.Views.ViewStates.Invisible;
            this.rlBuildingLockdown.Visibility = global::Android.Views.ViewStates.Invisible;
            this.rlEmergencyResolution.Visibility = global::Android.Views.ViewStates.Invisible;
            this.btnLockAllDoors.Visibility = global::Android.Views.ViewStates.Invisible;
            this.btnResolveEmergency.Visibility = global::Android.Views.ViewStates.Invisible;

            switch (this.toolType)
            {
                // None and ViewImportantdocuments show nothing, so the view stays blank for those
                // tools.
                case Tools.None:
                    break;
                case Tools.EmergencyResolution:
                    rlEmergencyResolution.Visibility = ViewStates.Visible;
                    this.btnResolveEmergency.Visibility = global::Android.Views.ViewStates.Visible;
                    break;
                case Tools.BuildingLockDown:
                    this.rlBuildingLockdown.Visibility = global::Android.Views.ViewStates.Visible;
                    this.btnLockAllDoors.Visibility = global::Android.Views.ViewStates.Visible;
                    break;
                case Tools.ViewImportantdocuments:
                    break;
            }
        }
        #endregion
    }
}
