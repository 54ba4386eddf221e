/*
 * Shows the signed-in user's stored name, email, phone number and profile picture, and lets them
 * open the phone-update screen, the PIN-change screen, or set a new picture from the camera or
 * gallery. OnCreateView reads the values from the SimpleStorage group Constant.MkMobileStorage,
 * fills the views, wires the click handlers and loads any saved picture. A picture choice goes
 * through a dialog and a permission check, then StartCam or OpenGallery launches an activity with
 * request code 1 or 2, and OnActivityResult routes the result to CaptureImage or SelectImage.
 * Those store the picture path under "FilePath", set the filePath field and then upload it via
 * PostProfileImage on a background thread. The static App._dir, App._file and App.bitmap carry the
 * camera file between launching the camera and handling its result.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Database;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Java.IO;
using Java.Nio.Channels;
using Galdarix.Ble.DataContracts;
using Galdarix.Ble.DataContracts.Request;
using Newtonsoft.Json;
using quabeRa.Model;
using PerpetualEngine.Storage;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using quabeRa.Helper;
using Net = Android.Net;
using quabeRa.Activities;
using Google.Android.Material.Tabs;
using alraVo.Common;

namespace quabeRa.Fragments
{
    public class EditProfileFragment : AndroidX.Fragment.App.Fragment
    {

        #region Private Variables

        /// <summary>
        /// Back stack entry name used when the PIN-change fragment is pushed in InitializeEvent.
        /// </summary>
        readonly string changePin = "Change PIN";

        TextView txtEditProfileName;
        TextView txtEditProfileEmail;
        TextView txtEditInfo;
        TextView txtPhoneNumber;
        TextView txtPhoneNo;
        TextView txtUpdateNumber;
        TextView txtPin;
        TextView txtResetPin;
        TextView TestSession;

        ImageView imgProfileImage;
        ImageView imgEditProfile;


        /// <summary>
        /// Path of the most recently captured or picked image; CaptureImage and SelectImage assign
        /// it before starting PostProfileImage, which reads it on a background thread.
        /// </summary>
        string filePath = string.Empty;
        /// <summary>
        /// Held with its dashes removed; OnCreateView re-inserts them only for display.
        /// </summary>
        string mobileNumber;

        string firstName;
        string lastName;
        string email;

        private LinearLayout accessBannerLayout;

        #endregion

        /// <summary>
        /// Static, so it outlives this fragment instance; both navigation handlers set it to true
        /// and nothing here sets it back to false.
        /// </summary>
        public static bool IsFromEditProfileFragment;
        /// <summary>
        /// imageFile, bitmap and b are cached by LoadImage and only filled while null, so a later
        /// LoadImage call on the same instance reuses them even if "FilePath" has changed; b is the
        /// circle-cropped version that is displayed.
        /// </summary>
        public Java.IO.File imageFile;
        public Bitmap bitmap;
        public Bitmap b;

        /// <summary>
        /// Null while the fragment is not attached to an activity.
        /// </summary>
        ContentResolver ContentResolver => Activity?.ContentResolver;
        #region Public override functions 
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated with attachToRoot false so the fragment manager adds the view itself; the
            // view is returned even if setup below throws, in which case it is only partly filled.
            View view = inflater.Inflate(Resource.Layout.EditProfileLayout, container, false);
            try
            {
                ((MainActivity)Activity)._textview.Text = "Profile";
                MainActivity.SetIconToolbar(2);
                MainActivity.SetLightBg(true);
                MainActivity.Footervisibility(false);
                MainActivity.Toolbarcolor(false);
                HasOptionsMenu = true;

                // Storage needs a context before the EditGroup reads below.
                SimpleStorage.SetContext(Application.Context);

                firstName = SimpleStorage.EditGroup(Constant.MkMobileStorage).Get<string>("UserFirstName", string.Empty);
                lastName = SimpleStorage.EditGroup(Constant.MkMobileStorage).Get<string>("UserLastName", string.Empty);
                email = SimpleStorage.EditGroup(Constant.MkMobileStorage).Get<string>("EmailId", string.Empty);
                mobileNumber = SimpleStorage.EditGroup(Constant.MkMobileStorage).Get<string>("MobileNumber", string.Empty);
                var countryCode = SimpleStorage.EditGroup(Constant.MkMobileStorage).Get<string>(Constant.CountryDialCode, string.Empty);

                // The number may be stored already formatted with dashes, so they are removed
                // before being re-inserted at fixed positions.
                mobileNumber = mobileNumber.Replace("-", "");

                // An empty stored dial code falls back to a fixed default.
                if(string.IsNullOrEmpty(countryCode))
                {
                    countryCode = "+91";
                }

                txtEditProfileName = view.FindViewById<TextView>(Resource.Id.txtEditProfileName);
                txtEditProfileName.Text = string.Format("{0} {1}",firstName,lastName);

                txtEditProfileEmail = view.FindViewById<TextView>(Resource.Id.txtEditProfileEmail);
                txtEditProfileEmail.Text = email;
                txtEditInfo = view.FindViewById<TextView>(Resource.Id.txtEditInfo);
                txtPhoneNumber = view.FindViewById<TextView>(Resource.Id.txtPhoneNumber);
                accessBannerLayout = view.FindViewById<LinearLayout>(Resource.Id.accessBannerLayout);
                TestSession = view.FindViewById<TextView>(Resource.Id.TestSession);

                txtPhoneNo = view.FindViewById<TextView>(Resource.Id.txtPhoneNo);
                // Inserts dashes after the third and sixth digits of the dash-stripped number,
                // e.g. "5551234567" shows as "555-123-4567" (the second Insert index 7 counts the
                // first dash). A stored number shorter than 6 digits is shown without dashes.
                txtPhoneNo.Text = countryCode + " " + (mobileNumber.Length >= 6 ? mobileNumber.Insert(3, Constant.HYPEN).Insert(7, Constant.HYPEN) : mobileNumber);
                txtUpdateNumber = view.FindViewById<TextView>(Resource.Id.txtUpdateNumber);
                txtPin = view.FindViewById<TextView>(Resource.Id.txtPin);
                txtResetPin = view.FindViewById<TextView>(Resource.Id.txtResetPin);
                imgProfileImage = view.FindViewById<ImageView>(Resource.Id.imgProfileImage);
                imgEditProfile = view.FindViewById<ImageView>(Resource.Id.imgEditProfile);
                imgEditProfile.Visibility = ViewStates.Gone;

                // These three calls need the views found above: fonts and handlers go on those
                // views, and LoadImage draws into imgProfileImage.
                SetViewTypeface();
                InitializeEvent();
                LoadImage();

                // When the previous screen was the forgot-PIN flow, a confirmation banner is shown
                // and hidden 2000 ms later by a runnable posted to the main looper, since views
                // may only be changed on the UI thread.
                if (((MainActivity)Activity).GetPreviousFragmentName().Equals("forgotPin"))
                {
                    TestSession.Text = "New PIN set successfully";
                    accessBannerLayout.Visibility = ViewStates.Visible;
                    new Handler(Looper.MainLooper).PostDelayed(new Java.Lang.Runnable(() =>
                    {
                        accessBannerLayout.Visibility = ViewStates.Gone;
                    }), 2000);
                }

                DroidUtilities.ShowEditParkingProfile();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("EditProfileFragmentOnCreate", ex.Message, LogType.Exception);
            }

            return view;
        }

        private void InitializeEvent()
        {
            // The HasOnClickListeners checks keep a second handler from being added to a view that
            // already has one.
            if (!txtUpdateNumber.HasOnClickListeners)
            {
                txtUpdateNumber.Click += (sender, e) =>
                {
                    IsFromEditProfileFragment = true;
                    DroidUtilities.StartActivity(Application.Context, typeof(UpdatePhoneActivity));
                };
            }
            if (!txtResetPin.HasOnClickListeners)
            {
                txtResetPin.Click += (sender, e) =>
                {
                    IsFromEditProfileFragment = true;
                    // Replaces the content of FrameContainer and adds the change to the back stack
                    // so Back returns here; CommitAllowingStateLoss commits even after the
                    // activity state has been saved.
                    ParentFragmentManager.BeginTransaction().Replace(Resource.Id.FrameContainer, new CurrentPinFragment()).AddToBackStack(changePin).CommitAllowingStateLoss();
                };
            }
            imgEditProfile.Click += ImgEditProfile_Click;
        }

        private void ImgEditProfile_Click(object sender, EventArgs e)
        {
            ShowSwitchprofilePopup(Application.Context);
        }

        /// <summary>
        /// Builds the picture-source dialog; the builder and inflater use Activity, while context
        /// is used only to look up the enterprise-specific message text.
        /// </summary>
        void ShowSwitchprofilePopup(Context context)
        {
            AlertDialog custumDialog;
            try
            {
                AlertDialog.Builder alert = new AlertDialog.Builder(Activity);
                View custumView = LayoutInflater.From(Activity).Inflate(Resource.Layout.CustomDialogLayout, null);
                alert.SetView(custumView);
                TextView mesageText = custumView.FindViewById<TextView>(Resource.Id.CustumDialogMessage);
                Button takePhotoButton = custumView.FindViewById<Button>(Resource.Id.BTNtakePhoto);
                Button uploadImgButton = custumView.FindViewById<Button>(Resource.Id.BTNuploadImg);
                DroidUtilities.OverrideFonts(Application.Context, FontNameEnum.Regular, mesageText);
                DroidUtilities.OverrideFonts(Application.Context, FontNameEnum.Regular, takePhotoButton);
                DroidUtilities.OverrideFonts(Application.Context, FontNameEnum.Regular, uploadImgButton);
                custumDialog = alert.Create();
                // The button with id BTNtakePhoto is labelled and wired for the gallery, and
                // BTNuploadImg for the camera, matching the handlers below.
                takePhotoButton.Text = "Upload from Gallery";
                uploadImgButton.Text = "Capture Image";
                takePhotoButton.Click += delegate 
                { 
                    UploadFromGallery(custumDialog); 
                };
                uploadImgButton.Click += delegate 
                {
                    CaptureImageClick(custumDialog); 
                };
                mesageText.Text = EnterpriseHelper.GetTextForCurrentEnterprise(context, Resource.String.txtPhotoUploadFromGallerry);
                custumDialog.Show();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("UpdateLatestVersion", ex.Message, LogType.Exception);
            }

        }

        /// <summary>
        /// Both outcomes dismiss the dialog; the camera starts only when isPermisionGranted comes
        /// back true.
        /// </summary>
        private void CaptureImageClick(AlertDialog alertDialog)
        {
            try
            {
                bool isPermisionGranted = false;

                var permissions = new List<string>();
                permissions.Add(Android.Manifest.Permission.Camera);
                permissions.Add(Android.Manifest.Permission.WriteExternalStorage);

                // ShowPermissionPopup reports through the ref argument whether the permissions are
                // granted; the request code identifies this request to the permission result.
                PermissionHelper.ShowPermissionPopup(Activity, PermissionRequestCode.EDITPROFILECAPTUREIMAGE, permissions, ref isPermisionGranted, this);

                if (isPermisionGranted)
                {
                    StartCam();

                    alertDialog?.Dismiss();
                }
                else
                {
                    alertDialog?.Dismiss();
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("StartinCam", ex.Message, LogType.Exception);
            }

        }

        /// <summary>
        /// Asks for the same two permissions as the camera path, then opens the picker only when
        /// they are granted; the dialog is dismissed either way.
        /// </summary>
        private void UploadFromGallery(AlertDialog alertDialog)
        {
            try
            {
                bool isPermisionGranted = false;
                var permissions = new List<string>();
                permissions.Add(Android.Manifest.Permission.Camera);
                permissions.Add(Android.Manifest.Permission.WriteExternalStorage);

                PermissionHelper.ShowPermissionPopup(Activity, PermissionRequestCode.EDITPROFILEUPLOADFROMGALLERY, permissions, ref isPermisionGranted, this);

                if (isPermisionGranted)
                {
                    OpenGallery();
                    alertDialog?.Dismiss();
                }
                else
                {
                    alertDialog?.Dismiss();
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("UploadFromGallery", ex.Message, LogType.Exception);
            }

        }

        public void StartCam()
        {
            try
            {
                // Sets App._dir, which both this method and SelectImage's copy step use as the
                // target folder.
                CreateDirectoryForImages();

                Intent intent = new Intent(MediaStore.ActionImageCapture);
                // A GUID in the name gives each capture a new file; it is kept in static App._file
                // so CaptureImage can find it when the camera returns.
                App._file = new Java.IO.File(App._dir, string.Format("myProilePhoto_{0}.jpg", System.Guid.NewGuid()));
                Android.Net.Uri uri = quabeRa.Helper.DroidUtilities.GetUri(Activity, App._file);
                // If no shareable URI can be made for the file, the camera is silently not
                // started.
                if (uri == null)
                    return;
                intent.PutExtra(MediaStore.ExtraOutput, uri);               
                // Request code 1 is handled by case 1 in OnActivityResult.
                StartActivityForResult(intent, 1);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("StartCam", ex.Message, LogType.Exception);
            }
           
        }

        /// <summary>
        /// Runs on a thread-pool thread, so it calls the service synchronously; it reads the user
        /// fields from storage and the image bytes from filePath.
        /// </summary>
        private void PostProfileImage()
        {
            try
            {
                var fistName = SimpleStorage.EditGroup(Constant.MkMobileStorage).Get<string>("UserFirstName", string.Empty);
                var lastName = SimpleStorage.EditGroup(Constant.MkMobileStorage).Get<string>("UserLastName", string.Empty);
                var buildingNo = SimpleStorage.EditGroup(Constant.MkMobileStorage).Get<string>("BuildingNumber", string.Empty);

                byte[] imageBytes = null;
                // An empty or missing filePath makes ReadAllBytes throw, which is caught and
                // logged, so nothing is sent.
                imageBytes = System.IO.File.ReadAllBytes(filePath);

                UploadProfileImageRequest profile = new UploadProfileImageRequest()
                {
                    BuildingNumber = buildingNo,
                    FirstName = fistName,
                    LastName = lastName,
                    ProfileImage = System.Convert.ToBase64String(imageBytes),
                };

                ServiceResponse<bool> result = ServiceHelper.PostProfileImage(Application.Context, profile);
                // The outcome is only read into a local; the user sees no success or failure
                // message from this method.
                if (result != null)
                {
                    var t = result.IsSuccess;
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("PostProfileImage", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Shows the picture saved under "FilePath" if that path is non-empty and the file still
        /// exists; otherwise the view keeps its layout image.
        /// </summary>
        public void LoadImage()
        {
            try
            {
                // This local shadows the filePath field, so loading does not change the path that
                // PostProfileImage uploads.
                string filePath = SimpleStorage.EditGroup(Constant.MkMobileStorage).Get<string>("FilePath", string.Empty);
                if (!string.IsNullOrEmpty(filePath) && System.IO.File.Exists(filePath))
                {
                    if (imageFile == null)
                        imageFile = new Java.IO.File(filePath);
                    if (bitmap == null)
                        bitmap = BitmapFactory.DecodeFile(imageFile.AbsolutePath);

                    if (b == null)
                    {
                        b = DroidUtilities.GetCircleBitmap(bitmap);
                    }
                    if (imgProfileImage != null)
                        imgProfileImage.SetImageBitmap(b);
                }
            }
            catch (Exception ex)
            {
                Log.Debug(nameof(EditProfileFragment), "---LoadImage---" + ex.Message);
            }
        }

        /// <summary>
        /// Opens a chooser for any image type; request code 2 is handled by case 2 in
        /// OnActivityResult.
        /// </summary>
        public void OpenGallery()
        {
            Intent intent = new Intent();
            intent.SetType("image/*");
            intent.SetAction(Intent.ActionGetContent);
            StartActivityForResult(Intent.CreateChooser(intent, "Select photo"), 2);
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            try
            {
                // Case 1 does not read resultCode, while case 2 passes it on so SelectImage can
                // ignore anything but Result.Ok.
                base.OnActivityResult(requestCode, resultCode, data);
                switch (requestCode)
                {
                    case 1:
                        CaptureImage();
                        // The upload starts after CaptureImage has set filePath, so the background
                        // thread sees the new path.
                        Task.Run(() =>
                        {
                            PostProfileImage();
                        });
                        break;
                    case 2:
                        SelectImage((Result)resultCode, data);
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Debug(nameof(EditProfileFragment), "---OnActivityResult---" + ex.Message);
            }
            finally
            {
                // A garbage collection is forced after every result, successful or not, and after
                // any logged exception.
                System.GC.Collect();
            }
        }

        private void CaptureImage()
        {
            Intent mediaScanIntent = new Intent("android.intent.action.MEDIA_SCANNER_SCAN_FILE");
            Net.Uri contentUri = Net.Uri.FromFile(App._file);
            mediaScanIntent.SetData(contentUri);
            // LoadAndResizeBitmap gets the image view's height as its width argument and the
            // screen height as its height argument.
            int heightPixels = Resources.DisplayMetrics.HeightPixels;
            int width = imgProfileImage.Height;
            filePath = App._file.Path;
            App.bitmap = BitmapHelpers.LoadAndResizeBitmap(filePath, width, heightPixels);
            if (App.bitmap != null)
            {
                imgProfileImage.SetImageBitmap(DroidUtilities.GetCircleBitmap(App.bitmap));
                // The path is saved only when a bitmap was decoded, so LoadImage can restore the
                // picture on later visits.
                SimpleStorage.EditGroup(Constant.MkMobileStorage).Put("FilePath", filePath);
                // App.bitmap is cleared once its circle-cropped copy is on screen.
                App.bitmap = null;
            }
        }
        /// <summary>
        /// Places the folder under the app's external Pictures directory. Java's File.delete only
        /// removes an empty directory, so for a non-empty one the delete does nothing and Mkdirs
        /// leaves the existing folder in place.
        /// </summary>
        private void CreateDirectoryForImages()
        {
            try
            {
                App._dir = new Java.IO.File(Application.Context.GetExternalFilesDir(Android.OS.Environment.DirectoryPictures), "GaldarixPresence");
                if (!App._dir.Exists())
                {
                    App._dir.Mkdirs();
                }
                else
                {
                    App._dir.Delete();
                    App._dir.Mkdirs();
                }
            }
            catch (Exception ex)
            {
                Log.Debug("Error", ex.Message);
            }
        }

        /// <summary>
        /// Decodes the picked image, corrects its rotation from the file at the resolved path,
        /// shows it circle-cropped, saves the path and uploads it. Any result other than Result.Ok
        /// is ignored.
        /// </summary>
        private void SelectImage(Result resultCode, Intent data)
        {
            if (resultCode == Result.Ok)
            {
                // ImageDecoder is an API level 28 class and decodes the full-size image through
                // the content resolver.
                Bitmap bitmap = ImageDecoder.DecodeBitmap(ImageDecoder.CreateSource(ContentResolver, data.Data));
                if (bitmap != null)
                {
                    //Set original Image
                    string currentPath = GetPathToImage(data.Data);
                    // The field is assigned even when the resolved path is empty, but storing,
                    // display and upload happen only for a non-blank path.
                    filePath = currentPath;
                    bitmap = BitmapHelpersDemo.RotateImage(currentPath, bitmap);
                    if (!String.IsNullOrWhiteSpace(currentPath))
                    {
                        // For copying image to GaldarixPresence folder
                        Java.IO.File file2 = new Java.IO.File(App._dir, string.Format("myPhoto_{0}.jpg", System.Guid.NewGuid()));
                        Java.IO.File file = new Java.IO.File(currentPath);
                        CopyFile(file, file2);
                        SimpleStorage.EditGroup(Constant.MkMobileStorage).Put("FilePath", filePath);
                        imgProfileImage.SetImageBitmap(DroidUtilities.GetCircleBitmap(bitmap));
                        Task.Run(() =>
                        {
                            PostProfileImage();
                        });

                    }

                }
            }
        }

        /// <summary>
        /// Copies the whole source file through NIO channels, starting at position 0 and using the
        /// source size as the count. A missing source returns without creating the target, and I/O
        /// errors are only logged.
        /// </summary>
        private void CopyFile(Java.IO.File sourceFile, Java.IO.File destFile)
        {
            try
            {
                if (!sourceFile.Exists())
                {
                    return;
                }
                using (var source = new FileInputStream(sourceFile))
                using (var destination = new FileOutputStream(destFile))
                using (var sourceChannel = source.Channel)
                using (var dstChannel = destination.Channel)
                {
                    if (dstChannel != null && sourceChannel != null)
                    {
                        dstChannel.TransferFrom(sourceChannel, 0, sourceChannel.Size());
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Debug(nameof(EditProfileFragment), "---CopyFile---" + ex.Message);
            }
        }

        /// <summary>
        /// Resolves a picker URI to a file path in two queries. The first reads column 0 of the
        /// URI's first row as a document id and keeps the text after its last colon, e.g.
        /// "image:42" gives "42". The second looks up that _id in the external MediaStore images
        /// and returns its Data column. It returns null when the second cursor is null.
        /// </summary>
        string GetPathToImage(Net.Uri uri)
        {
            string path = "";
            using (var docIdCursor = Activity.ContentResolver.Query(uri, null, null, null, null))
            {
                docIdCursor.MoveToFirst();
                string docId = docIdCursor.GetString(0);
                path = docId.Substring(docId.LastIndexOf(":") + 1);
            }
            string image_path = null;
            string selection = "_id =? ";
            using (ICursor cursor = ContentResolver.Query(MediaStore.Images.Media.ExternalContentUri, null, selection, new string[] { path }, null))
            {
                // A null cursor returns the still-null image_path, which SelectImage treats as
                // blank.
                if (cursor == null) return image_path;
                var columnIndex = cursor.GetColumnIndexOrThrow(MediaStore.Images.Media.InterfaceConsts.Data);
                cursor.MoveToFirst();
                image_path = cursor.GetString(columnIndex);
            }
            return image_path;
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Applies the Avenir weights to every text view here and to MainActivity's toolbar title,
        /// so it must run after all the FindViewById calls in OnCreateView.
        /// </summary>
        private void SetViewTypeface()
        {
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, txtEditProfileName);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Roman, txtEditProfileEmail);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, txtEditInfo);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Roman, txtPhoneNumber);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, txtPhoneNo);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, txtUpdateNumber);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Roman, txtPin);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, txtResetPin);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Heavy, ((MainActivity)Activity)._textview);
            DroidUtilities.OverrideFontsToAvenir(Application.Context, AvenirFontSize.Medium, TestSession);
        }

        #endregion
    }
}
