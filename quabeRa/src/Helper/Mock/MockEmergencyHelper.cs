/*
 * Demo emergency helper. PostEmergencyMessage turns the stored EmergencyList into EmergencyTypes
 * and passes them to ServiceHelper. Approve and Resolve each post a delayed main-thread callback
 * that acts only for non-IC users. It updates the stored EmergencyDetails and shows a popup whose
 * button opens ActiveShooterActivity on approval or MainActivity on resolution. Both delays come
 * from demo constants.
 */
using System;
using System.Collections.Generic;
using Android.Util;
using Galdarix.Ble.DataContracts;
using Java.Lang;
using alraVo.Common;
using quabeRa.Activities;
using quabeRa.Adapters;
using quabeRa.Base;
using quabeRa.Helper.Interface;
using quabeRa.Model;
using PerpetualEngine.Storage;
using Android.OS;
using quabeRa.Fragments;

namespace quabeRa.Helper.Mock
{
    public class MockEmergencyHelper : IEmergencyHelper
    {
        public ServiceResponse<EmergencyMessageResponse> PostEmergencyMessage(EmergencyMessageRequest emergencyMessageRequest)
        {
            // The empty-list default covers a missing key. The null check still guards against a
            // stored null.
            List<EmergencyItems> emergencyItems = SimpleStorage.EditGroup("MkMobileStorage").Get("EmergencyList", new List<EmergencyItems>());
            List<EmergencyTypes> emergencyTypes = new List<EmergencyTypes>();
            if (emergencyItems != null)
            {
                foreach (EmergencyItems item in emergencyItems)
                {
                    // Copies fields one to one: EmergencyName becomes EmergencyType,
                    // EmergencyTypeId stays the same, and Message becomes EmergencyTypeMessage.
                    EmergencyTypes emergencyType = new EmergencyTypes { EmergencyType = item.EmergencyName, EmergencyTypeId = item.EmergencyTypeId, EmergencyTypeMessage = item.Message };
                    emergencyTypes.Add(emergencyType);
                }
            }
            return ServiceHelper.PostEmergencyMessage(Android.App.Application.Context, emergencyMessageRequest, emergencyTypes);
        }
        public void ApproveEmergencyForCH()
        {
            new Handler(Looper.MainLooper).PostDelayed(new Runnable(() => 
            {
                try
                {
                    // The storage context is set inside the callback, before any read, because the
                    // callback runs later, outside the caller's flow.
                    SimpleStorage.SetContext(Android.App.Application.Context);
                    var isIC = SimpleStorage.EditGroup("MkMobileStorage").Get("IsIC", false);
                    if (!isIC)//for visitor card holder onApprove
                    {
                        // Missing stored details skip the popup.
                        var emergencyDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails", null);
                        if (emergencyDetails == null)
                            return;
                        var emergencyName = DroidUtilities.GetEmergencyName(emergencyDetails.EmergencyType);
                        var message = $"{DroidUtilities.GetEmergencyName(emergencyDetails.EmergencyType)} {"emegency has been initiated for your building"}";
                        if (emergencyDetails != null)
                        {
                            // Marks the stored emergency with status 2 and writes it back before
                            // the popup appears.
                            emergencyDetails.EmergencyStatus = 2;
                            SimpleStorage.EditGroup("MkMobileStorage").Put<EmergencyDetails>("EmergencyDetails", emergencyDetails);
                        }
                        // When the user taps the popup, onClick opens ActiveShooterActivity.
                        DroidUtilities.ShowAlertBox(ApplicationState.CurrentActivity, emergencyName, message, onClick);
                    }
                }
                catch (Java.Lang.Exception ex)
                {
                    DroidUtilities.LogAnalytics("ApproveEmergencyForCH", ex.Message, LogType.Exception);
                }
            }), alraVo.Common.Constants.DemoEmergencyAutoApprovePopup);
        }
        /// <summary>
        /// Both popup callbacks start an activity from whichever activity ApplicationState marks as
        /// current, and return true.
        /// </summary>
        private bool onClick()
        {
            DroidUtilities.StartActivity(ApplicationState.CurrentActivity, typeof(ActiveShooterActivity));
            return true;
        }

        private bool StartMainActivity()
        {
            DroidUtilities.StartActivity(ApplicationState.CurrentActivity, typeof(MainActivity));
            return true;
        }
        public void ResolveEmergencyForCH()
        {
            new Handler(Looper.MainLooper).PostDelayed(new Runnable(() => 
            {
                try
                {
                    SimpleStorage.SetContext(Android.App.Application.Context);
                    var isIC = SimpleStorage.EditGroup("MkMobileStorage").Get("IsIC", false);
                    if (!isIC)
                    {
                        var emergencyDetails = SimpleStorage.EditGroup("MkMobileStorage").Get<EmergencyDetails>("EmergencyDetails", null);
                        // With no stored details the name and message fall back to empty, but the
                        // popup below is shown only when details exist.
                        var emergencyName = emergencyDetails != null ? DroidUtilities.GetEmergencyName(emergencyDetails.EmergencyType) : string.Empty;
                        var message = emergencyDetails != null ? DroidUtilities.GetEmergencyResolvedMessage(emergencyDetails.EmergencyType) : string.Empty;

                        // Clears the live-updates message cache so no stale data is shown after
                        // resolution.
                        if (LiveUpdatesFragment.messageListData != null)
                            LiveUpdatesFragment.messageListData = null;

                        if (LiveUpdatesFragment.getDataTimer != null)
                        {
                            // Change(-1, -1) turns off both the due time and the period before the
                            // reference is dropped, so no pending tick fires again.
                            LiveUpdatesFragment.getDataTimer.Change(-1, -1);//fix rapid timer multiple
                            LiveUpdatesFragment.getDataTimer = null;
                        }
                        #region DemoMode
                        if (emergencyDetails != null)
                        {
                            // The resolved status is stored, ActiveShooterActivity is flagged and
                            // VirtualRoomResponse is emptied, all before the popup sends the user
                            // to MainActivity.
                            emergencyDetails.EmergencyStatus = (int)EmergencyStatus.Resolved;
                            SimpleStorage.EditGroup("MkMobileStorage").Put<EmergencyDetails>("EmergencyDetails", emergencyDetails);
                            ActiveShooterActivity.IsEmergencyResolved = true;
                            SimpleStorage.EditGroup("MkMobileStorage").Put("VirtualRoomResponse", string.Empty);
                            DroidUtilities.ShowAlertBox(ApplicationState.CurrentActivity, emergencyName, message, StartMainActivity);
                        }
                        #endregion
                    }
                }
                catch (Java.Lang.Exception ex)
                {
                    DroidUtilities.LogAnalytics("ResolveEmergencyForCH", ex.Message, LogType.Exception);
                }
            }), alraVo.Common.Constants.DemoEmergencyAutoResolvePopup);
        }
        /// <summary>
        /// Ignores its argument and grants live updates in every case.
        /// </summary>
        public bool EmergencyLiveUpdatesPermission(int emergencyEnableForCardHolder)
        {
            return true;
        }
    }
}
