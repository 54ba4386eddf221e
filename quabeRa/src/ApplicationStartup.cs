using System;
using Android.App;
using Android.Runtime;
using AndroidX.Lifecycle;
using alraVo.Common;
using alraVo.Common.Mock;
using quabeRa.Helper;
using quabeRa.Helper.Concrete;
using quabeRa.Helper.Interface;
using quabeRa.Helper.Mock;
using quabeRa.Model;
using PerpetualEngine.Storage;
using Unity;


namespace quabeRa
{
    [Application]
    public class ApplicationStartup : Application, ILifecycleObserver
    {
        /// <summary>
        /// These static helpers are shared across the whole app. They stay null until RegisterUnity
        /// has resolved them in OnCreate.
        /// </summary>
        public static alraVo.Common.Interfaces.IServiceManager objServiceManager;
        public static alraVo.Common.Interfaces.IEmergencyManager objEmergencyManager;
        public static INetworkHelper objNetworkHelper;
        public static IMainActivityHelper objMainActivity;
        public static ILiveUpdateFraagmentHelper objLiveUpdateFraagmentHelper;
        public static IBLEHelper bLEHelper;
        public static IHomeFragmentHelper objHomeFragmentHelper;
        public static ISplashActivityHelper objSplashActivityHelper;
        public static IContactFragmentHelper objContactFragmentHelper;
        public static IAlertSentActivity objAlertSentActivity;
        public static IEmergencyHelper objEmergencyHelper;
        public static IUnlatchDoorFragmentHelper objUnlatchDoorFragmentHelper;
        public static IImportantDocumentActivityHelper objImportantDocumentActivityHelper;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is shown in the foreground.
        /// </summary>
        /// <value><c>true</c> if this instance is shown in the foreground; otherwise, <c>false</c>.</value>
        public static bool IsApplicationInTheForeground { get; private set; }

        public static PermissionsSimpleStorage PermissionsSimpleStorage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is home screen in front.
        /// </summary>
        /// <value><c>true</c> if this instance is home screen in front; otherwise, <c>false</c>.</value>
        public static bool IsHomeScreenInFront { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is show location popup.
        /// </summary>
        /// <value><c>true</c> if this instance is show location popup; otherwise, <c>false</c>.</value>
        public static bool IsShowLocationPopup { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is prompt shown in session.
        /// </summary>
        /// <value><c>true</c> if this instance is prompt shown in session; otherwise, <c>false</c>.</value>
        public static bool IsPromptShownInSession { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is show Actvity Recognition popup.
        /// </summary>
        /// <value><c>true</c> if this instance is show activity recognition popup; otherwise, <c>false</c>.</value>
        public static bool IsShowActivityRecognitionPopup { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is emergnecy screen in front.
        /// </summary>
        /// <value><c>true</c> if this instance is emergnecy screen in front; otherwise, <c>false</c>.</value>
        public static bool IsEmergnecyScreenInFront { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is show pop up.
        /// </summary>
        /// <value><c>true</c> if this instance is show pop up; otherwise, <c>false</c>.</value>
        public static bool IsShowPopUp { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is suspendedor deactivated.
        /// </summary>
        /// <value><c>true</c> if this instance is suspendedor deactivated; otherwise, <c>false</c>.</value>
        public static bool IsSuspendedorDeactivated { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the PIN popup is to be shown.
        /// </summary>
        /// <value><c>true</c> if the PIN popup is to be shown; otherwise, <c>false</c>.</value>
        public static bool ShowPINPopup { get; set; }

        /// <summary>
        /// Xamarin.Android needs this constructor to wrap the Java-side application object through
        /// its JNI handle.
        /// </summary>
        public ApplicationStartup(IntPtr handle, JniHandleOwnership ownerShip) : base(handle, ownerShip)
        {
        }

        public void OnAppBackgrounded()
        {

        }

        public override void OnCreate()
        {
            try
            {
                base.OnCreate();
                RegisterUnity();
                // RegisterUnity runs before the observer is added, so the helper fields are filled
                // before the first Started callback can use them.
                ProcessLifecycleOwner.Get().Lifecycle.AddObserver(this);
            }
            catch (Exception e)
            {
                // Exceptions are only logged, not rethrown, so the app keeps starting even if
                // registration failed and some helper fields are still null.
                DroidUtilities.LogAnalytics("ApplicationStartup:OnCreate", e.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// ProcessLifecycleOwner sends OnStop once the last activity of the process has stopped. A
        /// single activity changing does not trigger it.
        /// </summary>
        [Lifecycle.Event.OnStop]
        [Java.Interop.Export]
        public void Stopped()
        {
            try
            {
                IsApplicationInTheForeground = false;
                // These per-session flags are cleared here so the next foreground session starts
                // with none of them set.
                IsPromptShownInSession = false;
                IsHomeScreenInFront = false;
                IsEmergnecyScreenInFront = false;
                DroidUtilities.ScanServiceStopOnBackground();
                // The session count goes up on each move to the background, not on each start. A
                // session is counted only when it ends.
                UpdateSessionCount();
                DroidUtilities.LogAnalytics("ApplicationStartup:Stopped", IsApplicationInTheForeground.ToString(), LogType.Info);
            }
            catch (Exception e)
            {
                DroidUtilities.LogAnalytics("ApplicationStartup:Stopped", e.Message, LogType.Info);
            }
        }

        [Lifecycle.Event.OnStart]
        [Java.Interop.Export]
        public void Started()
        {
            IsApplicationInTheForeground = true;
            IsShowActivityRecognitionPopup = true;
            // Storage is read and scanning started on a thread-pool thread, so the main thread is
            // not blocked while the process comes to the foreground.
            System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    // The storage context must be set before EditGroup reads any value.
                    SimpleStorage.SetContext(this);
                    var mIsValidated = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsValidated", false);
                    var mIsRegisterd = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsRegistered", false);

                    // Both flags default to false when missing, so scanning only starts for a user
                    // who is both registered and validated.
                    if (!mIsValidated || !mIsRegisterd)
                    {
                        return;
                    }
                    DroidUtilities.SacnServiceStartOnAppLaunch();
                    DroidUtilities.LogAnalytics("ApplicationStartup:Started", IsApplicationInTheForeground.ToString(), LogType.Info);
                }
                catch (Exception e)
                {
                    DroidUtilities.LogAnalytics("ApplicationStartup:Stopped", e.Message, LogType.Info);
                }
            });
        }

        public void UpdateSessionCount()
        {
            try
            {
                var isValidated = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsValidated", false);
                var isRegistered = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsRegistered", false);

                if (!isValidated || !isRegistered)
                {
                    return;
                }

                SimpleStorage.SetContext(Android.App.Application.Context);
                var lastAppSessionCount = SimpleStorage.EditGroup("MkMobileStorage").Get<int>("AppSessionCount", 0);
                // This is a read, increment and write. A missing key reads as 0, so the first
                // counted session stores 1, and a stored 4 becomes 5.
                lastAppSessionCount++;
                SimpleStorage.EditGroup("MkMobileStorage").Put<int>("AppSessionCount", lastAppSessionCount);
            }
            catch (Exception e)
            {
                DroidUtilities.LogAnalytics("ApplicationStartup:UpdateSessionCount", e.Message, LogType.Info);
            }
        }


        /// <summary>
        /// Gets or sets the container.
        /// </summary>
        /// <value>The container.</value>
        public static Unity.UnityContainer Container { get; set; }

        /// <summary>
        /// Registers the unity.
        /// </summary>
        void RegisterUnity()
        {
            try
            {
                // A new container is created on every call, replacing any earlier one.
                Container = new Unity.UnityContainer();
                ActualAppDIResolve();
            }
            catch (Exception e)
            {
                DroidUtilities.LogAnalytics("RegisterUnity", e.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Concrete classes are resolved directly without being registered first. Unity builds each
        /// one through its constructor, so every field gets its own instance.
        /// </summary>
        private static void ActualAppDIResolve()
        {
            //Actual Resolve
            objServiceManager = Container.Resolve<ServiceManager>();
            objEmergencyManager = Container.Resolve<EmergencyManager>();
            objNetworkHelper = Container.Resolve<NetworkHelper>();
            objMainActivity = Container.Resolve<MainActivityHelper>();
            objLiveUpdateFraagmentHelper = Container.Resolve<LiveUpdateFragmentHelper>();
            bLEHelper = Container.Resolve<BLEHelper>();
            objHomeFragmentHelper = Container.Resolve<HomeFragmentHelper>();
            objSplashActivityHelper = Container.Resolve<SplashActivityHelper>();
            objContactFragmentHelper = Container.Resolve<ContactFragmentHelper > ();
            objAlertSentActivity = Container.Resolve<AlertSentActivityHelper > ();
            objEmergencyHelper = Container.Resolve<EmergencyHelper >();
            objUnlatchDoorFragmentHelper = Container.Resolve<UnlatchDoorFragmentHelper > ();
            objImportantDocumentActivityHelper = Container.Resolve<ImportantDocumentActivityHelper > ();
        }

        /// <summary>
        /// Fills the same fields as ActualAppDIResolve, but with the Mock implementations.
        /// </summary>
        private static void DemoDIResolve()
        {
            objServiceManager = Container.Resolve<MockServiceManager>();
            objEmergencyManager = Container.Resolve<MockEmergencyManager>();
            objNetworkHelper = Container.Resolve<MockNetworkHelper>();
            objMainActivity = Container.Resolve<MockMainActivityHelper>();
            objLiveUpdateFraagmentHelper = Container.Resolve<MockLiveUpdateFragmentHelper>();
            bLEHelper = Container.Resolve<MockBLEHelper>();
            objHomeFragmentHelper = Container.Resolve<MockHomeFragmentHelper>();
            objSplashActivityHelper = Container.Resolve<MockSplashActivityHelper>();
            objContactFragmentHelper = Container.Resolve<MockContactFragmentHelper>();
            objAlertSentActivity = Container.Resolve<MockAlertSentActivityHelper>();
            objEmergencyHelper = Container.Resolve<MockEmergencyHelper>();
            objUnlatchDoorFragmentHelper = Container.Resolve<MockUnlatchDoorFragmentHelper>();
            objImportantDocumentActivityHelper = Container.Resolve<MockImportantDocumentActivityHelper>();
        }
    }
}
