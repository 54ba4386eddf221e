/*
 * Collects a user's email and mobile number, with a country dial code picked from a searchable
 * dropdown, and sends them to a validation service before registration goes on. OnCreate looks up
 * the views. Initialize then loads the country list, restores any values passed in on the intent
 * and wires the input handlers, and InitializeSearchComponent binds that list to the dropdown.
 * Text and checkbox handlers keep the Continue button enabled only while IsValidateInput passes.
 * Continue either opens the terms screen with the form carried on the intent, or runs
 * ValidateUser, which writes results to the "MkMobileStorage" SimpleStorage group and then moves
 * on or shows an error in the message view.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.View;
using alraVo.Common.Common;
using quabeRa.Adapters;
using quabeRa.Base;
using quabeRa.BleHelper;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using SearchView = AndroidX.AppCompat.Widget.SearchView;

namespace quabeRa.Activities
{
    /// <summary>
    /// Portrait only, and orientation changes are handled in place, so the activity is not
    /// recreated and the typed values and dropdown state stay as they are.
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.Orientation, Exported = false, ScreenOrientation = ScreenOrientation.Portrait)]
    public class ValidateUserActivity : BaseActionBarActivity, SearchView.IOnQueryTextListener
    {
        #region Variable declaration
        string _email = string.Empty;
        string _phone = string.Empty;
        string _ccode = string.Empty;
        string _cflag = string.Empty;
        string _message = string.Empty;
        /// <summary>
        /// Phone length read from the "PhoneNumlength" intent extra. It replaces phoneNumLength
        /// only when a dial code and a flag arrive on the same intent.
        /// </summary>
        int _phonelength = 10;
        /// <summary>
        /// Mirrors the terms checkbox, kept in step by SetCheckBoxDrawable, and is passed under
        /// "IsChecked" when the terms screen is opened.
        /// </summary>
        bool _IsChecked = true;
        /// <summary>
        /// UpdateTime disposes this timer and sets it back to null once the remaining wait reaches
        /// zero whole minutes.
        /// </summary>
        System.Threading.Timer _failedAttemptTimer;
        ImageView _popUPIcon;
        private string popUpMsg;
        /// <summary>
        /// Time of the last failed registration, read from storage in OnResume. UpdateTime counts a
        /// 15-minute window from it.
        /// </summary>
        DateTime _failedRegisterTime;
        /// <summary>
        /// Set to the current time whenever ValidateUser accepts a user. Because it is static,
        /// every instance sees the same value.
        /// </summary>
        public static DateTime _successRegisterTime;
        /// <summary>
        /// Matches 4 to 15 digits and nothing else, so dashes must be stripped from the phone text
        /// before it is tested.
        /// </summary>
        Regex PhoneRegEx = new Regex(@"^\d{4,15}$");

        //Email Variabes
        EditText _edittxtEmail;

        //Mobile Number Variables
        EditText _edittxtPhone;
        TextView _txtMessage;
        /// <summary>
        /// Initialize declares a local variable with this same name, and the Continue handler reads
        /// that local, not this field.
        /// </summary>
        bool IsAgreeMentReviewed;

        //Others
        CheckBox _chkTc;
        Button _btnContinue;

        //BackIcon
        private const int TimeInterval = 2000;
        /// <summary>
        /// Milliseconds of the last back press that showed the exit toast. It is zero until the
        /// first press.
        /// </summary>
        private long _backPressed;

        //Center Title
        TextView _toolbarTitle;
        ImageView _mainImageView;

        //Terms and condition
        TextView _txtTerms;

        //CountryCode
        TextView select_country_code;
        RelativeLayout _countryDropdown;

        //LayoutDesign
        LinearLayout _edittxtLayout;
        LinearLayout _emailLayout;
        LinearLayout _rLayoutToolbar;
        LinearLayout msgLayout;
        LinearLayout buttonLayout;
        LinearLayout _phoneLayout;
        LinearLayout lLayoutContainer;
        LinearLayout lLayoutDropdown;
        LinearLayout linearLayoutOutside;
        LinearLayout lLayoutMainImage;
        LinearLayout _linearEmail;
        LinearLayout _linearMobile;


        //SearchView
        List<CountryData> countrylist;
        List<CountryData> searchItems;
        SearchView searchView;

        /// <summary>
        /// Dial code of the selected country. Because it is static, it is shared across instances;
        /// it is sent with the validation request and stored on success.
        /// </summary>
        static string CountryDialCode;
        /// <summary>
        /// Maximum digit count for the selected country. SetPhoneNumberLength adds two to it for
        /// the dashes when it builds the input filter.
        /// </summary>
        static int phoneNumLength = 10;
        int CountryId;
        TextView _txtcountryCode;
        TextView _imageflag;
        RelativeLayout messagelayout;
        EditText searchEditText;
        LinearLayout rlBackground;
        ListView countryListView;
        LinearLayout dropdown;
        /// <summary>
        /// SearchData replaces this adapter's list on every query, so a position reported by the
        /// ListView indexes the filtered list, not countrylist.
        /// </summary>
        private CountryCodeListViewAdapter countryCodeAdapter { get; set; }
        TextView _textEmail;
        TextView _textMobile;
        #endregion

        /// <summary>
        /// Length of the phone text just before an edit, recorded in BeforeTextChanged.
        /// AfterTextChanged compares it with the new length to tell typing from deleting.
        /// </summary>
        int length_before;
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);

                SetContentView(Resource.Layout.ValidateUser);

                // SimpleStorage needs a context before any group is read or written. Initialize
                // both reads and writes the storage group, so this call must come first.
                SimpleStorage.SetContext(Android.App.Application.Context);

                //Email Enter Option
                _edittxtEmail = FindViewById<EditText>(Resource.Id.edittxtEmail);

                _textEmail = FindViewById<TextView>(Resource.Id.textEmail);
                _textMobile = FindViewById<TextView>(Resource.Id.textMobile);
                //EmailLayout
                _edittxtLayout = FindViewById<LinearLayout>(Resource.Id.edittxtLayout);
                _emailLayout = FindViewById<LinearLayout>(Resource.Id.emailLayout);
                _rLayoutToolbar = FindViewById<LinearLayout>(Resource.Id.LayoutToolbar);
                _linearEmail = FindViewById<LinearLayout>(Resource.Id.lLayoutEmail);
                _linearMobile = FindViewById<LinearLayout>(Resource.Id.lLayoutMobile);

                // Asks for the email keyboard variant. Focus is cleared here and on the phone
                // field so that neither input starts out focused.
                _edittxtEmail.InputType = Android.Text.InputTypes.TextVariationEmailAddress;
                _edittxtEmail.ClearFocus();

                //Phone Number
                _edittxtPhone = FindViewById<EditText>(Resource.Id.edittxtMobileNumber);
                _edittxtPhone.ClearFocus();
                _txtMessage = FindViewById<TextView>(Resource.Id.txtMessage);

                //Buttons and checkbox
                _btnContinue = FindViewById<Button>(Resource.Id.btnContinue);

                _txtTerms = FindViewById<TextView>(Resource.Id.txtTerms);
                _popUPIcon = FindViewById<ImageView>(Resource.Id.popUpError);

                //ImageView
                lLayoutMainImage = FindViewById<LinearLayout>(Resource.Id.lLayoutMainImage);
                _mainImageView = FindViewById<ImageView>(Resource.Id.imgTCHeader);

                //CountryCode
                _countryDropdown = FindViewById<RelativeLayout>(Resource.Id.countryCodeDropdown);
                _txtcountryCode = FindViewById<TextView>(Resource.Id.txtcountryCode);
                _imageflag = FindViewById<TextView>(Resource.Id.image_flag_name);

                //Layout
                _phoneLayout = FindViewById<LinearLayout>(Resource.Id.phoneNumberLayout);
                msgLayout = FindViewById<LinearLayout>(Resource.Id.msgLayout);
                buttonLayout = FindViewById<LinearLayout>(Resource.Id.buttonLayout);
                rlBackground = FindViewById<LinearLayout>(Resource.Id.rlBackground);
                linearLayoutOutside = FindViewById<LinearLayout>(Resource.Id.linearLayoutOutside);
                lLayoutContainer = FindViewById<LinearLayout>(Resource.Id.lLayoutContainer);
                lLayoutDropdown = FindViewById<LinearLayout>(Resource.Id.lLayoutDropdown);
                messagelayout = FindViewById<RelativeLayout>(Resource.Id.messagelayout);

                _chkTc = FindViewById<CheckBox>(Resource.Id.chkTc);
                // Created with an empty list so it exists before InitializeSearchComponent hands
                // it the loaded country list and before SearchData touches it.
                countryCodeAdapter = new CountryCodeListViewAdapter(this, new List<CountryData>());

                //Center Title
                _toolbarTitle = FindViewById<TextView>(Resource.Id.toolbar_title);

                countryListView = FindViewById<ListView>(Resource.Id.countryListView);
                searchView = FindViewById<SearchView>(Resource.Id.searchView);
                dropdown = FindViewById<LinearLayout>(Resource.Id.dropdown);
                select_country_code = FindViewById<TextView>(Resource.Id.selected_country_code);
                // These three calls must stay in this order. Initialize loads countrylist and
                // wires the handlers. InitializeSearchComponent binds that list and sets
                // searchEditText. DismissCountryCodeDropdown clears searchEditText, so running it
                // any earlier would hit a null field and the error would only be logged.
                Initialize();
                InitializeSearchComponent();
                DismissCountryCodeDropdown();

                //EnterpriseHelper Settings
                EnterpriseHelper.SetBackgroundResource(_mainImageView, Android.App.Application.Context, EnterpriseHelper.LogoMainDict);
                SetViewTypeFace();
                rlBackground.Click += rlBackground_Click;
                // Tapping the country area toggles the dropdown, based on whether the dropdown is
                // currently shown.
                _countryDropdown.Click += (_, __) =>
                {
                    try
                    {
                        if (!dropdown.IsShown)
                        {
                            ShowCountryCodeDropdown();
                        }
                        else
                        {
                            DismissCountryCodeDropdown();
                        }
                    }
                    catch (Exception ex)
                    {
                        DroidUtilities.LogAnalytics("ValidateUserActivity : OnCreate", ex.Message, LogType.Exception);
                    }
                };
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("ValidateUserActivity : OnCreate", ex.Message, LogType.Exception);
            }
        }
        /// <summary>
        /// Requests the soft keyboard for whichever view holds focus when the call is made, using
        /// the implicit flag. Any exception goes only to the debug log.
        /// </summary>
        public void ShowKeyboard()
        {
            try
            {
                var view = CurrentFocus;
                Android.Views.InputMethods.InputMethodManager manager = (Android.Views.InputMethods.InputMethodManager)Android.App.Application.Context.GetSystemService(Context.InputMethodService);
                manager.ShowSoftInput(view, Android.Views.InputMethods.ShowFlags.Implicit);
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("UnlatchDoorFragment", "---ShowKeyboard---" + ex.Message);
            }

        }
        /// <summary>
        /// Hides the keyboard through the focused view's window token, and does nothing when no
        /// view has focus.
        /// </summary>
        public void DismissKeyboard()
        {
            try
            {
                var view = CurrentFocus;
                if (view != null)
                {
                    Android.Views.InputMethods.InputMethodManager manager = (Android.Views.InputMethods.InputMethodManager)Android.App.Application.Context.GetSystemService(Context.InputMethodService);
                    manager.HideSoftInputFromWindow(view.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);

                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("DismissKeyboard", ex.Message, LogType.Exception);
            }

        }
        #region EventHandlers
        protected override void OnResume()
        {
            base.OnResume();
            SimpleStorage.SetContext(Android.App.Application.Context);
            _edittxtEmail.ClearFocus();
            _edittxtPhone.ClearFocus();
            // With no stored value the default is DateTime.MinValue, which is far enough in the
            // past that the test fails. Example: a failure at 10:00 and a resume at 10:10 gives
            // 10:10 < 10:15, so the message is shown. This code only ever shows the message, never
            // hides it.
            _failedRegisterTime = SimpleStorage.EditGroup("MkMobileStorage").Get<DateTime>("FailedRegisterTime", DateTime.MinValue);
            if (DateTime.Now < _failedRegisterTime.AddMinutes(15))
            {
                _txtMessage.Visibility = ViewStates.Visible;
            }
        }


        protected override void OnDestroy()
        {
            // Closes the dropdown and hides the keyboard before the activity is torn down. OnStop
            // does the same, so the dropdown is never open when the screen returns.
            DismissCountryCodeDropdown();
            base.OnDestroy();         
        }
        protected override void OnStop()
        {
            base.OnStop();
            DismissCountryCodeDropdown();
        }
        public override void OnBackPressed()
        {
            // A second press within TimeInterval leaves the screen. Example: a first press at
            // 50,000 ms finds 0 + 2000 not greater than 50,000, so it shows the toast and stores
            // 50,000. A press at 51,200 finds 52,000 > 51,200 and goes back; a press at 53,000
            // would show the toast again.
            if (_backPressed + TimeInterval > Java.Lang.JavaSystem.CurrentTimeMillis())
            {
                base.OnBackPressed();
                return;
            }
            else
            {
                Toast.MakeText(this, "Tap back again to exit", ToastLength.Short).Show();
            }
            DismissCountryCodeDropdown();
            _backPressed = Java.Lang.JavaSystem.CurrentTimeMillis();
        }
        /// <summary>
        /// Runs on every change to the search text and always returns true, marking the change as
        /// handled here.
        /// </summary>
        public bool OnQueryTextChange(string newText)
        {
            try
            {
                SearchData(newText);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("validateUserActivity:OnqueryTextChange", ex.Message, LogType.Exception);
            }
            return true;
        }

        /// <summary>
        /// Filters on the UI thread. An empty query puts back the full list as the same object, not
        /// a copy. Any other query keeps countries whose CountryName contains it, ignoring case, so
        /// "uni" matches a name containing "Uni". A null countrylist is first replaced with an
        /// empty list, so the filter yields an empty result instead of failing.
        /// </summary>
        public void SearchData(string newText)
        {
            RunOnUiThread(() =>
            {
                try
                {
                    if (countrylist == null) { countrylist = new List<CountryData>(); }
                    if (string.IsNullOrEmpty(newText))
                    {
                        searchItems = countrylist;
                    }

                    else
                    {
                        searchItems = countrylist?.FindAll(x => x.CountryName.Contains(newText, StringComparison.OrdinalIgnoreCase));
                    }

                    // The adapter only gets a list that is not null, and NotifyDataSetChanged
                    // makes the ListView redraw from it.
                    if (searchItems != null && countryCodeAdapter != null)
                    {
                        countryCodeAdapter._countriesList = searchItems;
                        countryCodeAdapter.NotifyDataSetChanged();
                    }
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("ValidateUserACtivity: SearchData", ex.Message, LogType.Exception);
                }
            });
        }
        /// <summary>
        /// Opens the dropdown and hides the message, error and button sections so the list has
        /// room. Focus moves off both inputs onto the search view, and the keyboard is hidden.
        /// </summary>
        private void ShowCountryCodeDropdown()
        {
            try
            {
                RunOnUiThread(() =>
                {
                    _edittxtPhone.ClearFocus();
                    searchView.ClearFocus();
                    _edittxtEmail.ClearFocus();
                    searchView.FocusableInTouchMode = true;
                    searchView.RequestFocusFromTouch();
                    DismissKeyboard();
                    dropdown.Visibility = ViewStates.Visible;
                    msgLayout.Visibility = ViewStates.Gone;
                    messagelayout.Visibility = ViewStates.Gone;
                    buttonLayout.Visibility = ViewStates.Gone;
                    LinearLayout.LayoutParams lLayoutMsgList = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                    // Margins scale with screen height in pixels. On a 1920 px screen, 0.02816 ×
                    // 1920 = 54.07 becomes a 54 px bottom margin, and 0.00178 × 1920 = 3.4 becomes
                    // a 3 px top margin.
                    lLayoutMsgList.BottomMargin = (int)(0.02816 * Resources.DisplayMetrics.HeightPixels);
                    lLayoutMsgList.TopMargin = (int)(0.00178 * Resources.DisplayMetrics.HeightPixels);
                    lLayoutDropdown.RequestLayout();
                    lLayoutDropdown.LayoutParameters = lLayoutMsgList;
                });
            }
            catch (Exception ex)
            {

                DroidUtilities.LogAnalytics("ValidateUserActivity : ShowCountryCodeDropdown", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Reverses ShowCountryCodeDropdown: the dropdown is hidden and the other sections come
        /// back. Clearing the search text is reported by the SearchView to OnQueryTextChange with
        /// an empty query, which restores the full list for the next time the dropdown opens.
        /// </summary>
        private void DismissCountryCodeDropdown()
        {
            RunOnUiThread(() =>
            {
                try
                {
                    DismissKeyboard();
                    dropdown.Visibility = ViewStates.Gone;
                    msgLayout.Visibility = ViewStates.Visible;
                    messagelayout.Visibility = ViewStates.Visible;
                    buttonLayout.Visibility = ViewStates.Visible;
                    searchEditText.Text = "";
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("ValidateUserActivity : DismissCountryCodeDropdown", ex.Message, LogType.Exception);
                }
            });
        }
        /// <summary>
        /// Dial code, flag and id are read from the adapter's current list at the tapped position,
        /// so a tap in a filtered list picks the country that was shown there.
        /// </summary>
        private void CountryListView_ItemClick(object sender, AdapterView.ItemClickEventArgs args)
        {
            try
            {
                _edittxtEmail.ClearFocus();
                _txtcountryCode.Text = countryCodeAdapter._countriesList[args.Position].CountryDialCode;
                _imageflag.Text = countryCodeAdapter._countriesList[args.Position].CountryFlag;
                CountryDialCode = _txtcountryCode.Text;
                CountryId = countryCodeAdapter._countriesList[args.Position].CountryId;
                // The maximum length is looked up in the full list by matching flag text. If no
                // country matches, or the value does not parse, TryParse sets phoneNumLength to 0,
                // and SetPhoneNumberLength then keeps the previous filter.
                int.TryParse(countrylist?.Find(x => x?.CountryFlag == _imageflag.Text)?.CountryMobileMaxLength, out phoneNumLength);
                SetPhoneNumberLength();
                // The phone field is emptied and focused so that a number is entered for the newly
                // chosen code.
                _edittxtPhone.Text = string.Empty;
                _edittxtPhone.RequestFocus();
                DismissCountryCodeDropdown();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("CountryListView_ItemClick", ex.Message, LogType.Exception);
            }
        }

        /// <summary>
        /// Tapping the background closes the dropdown and takes focus off both fields.
        /// </summary>
        void rlBackground_Click(object sender, EventArgs e)
        {
            DismissCountryCodeDropdown();
            _edittxtEmail.ClearFocus();
            _edittxtPhone.ClearFocus();
        }
        #endregion
        //Methods
        private void InitializeSearchComponent()
        {
            // Styles the SearchView's inner text field, registers this activity as its query
            // listener, and attaches the adapter and the item-click handler to the country list.
            try
            {
                // Reaches the SearchView's inner EditText through its framework id.
                // DismissCountryCodeDropdown later uses this same reference to clear the query.
                searchEditText = (EditText)searchView.FindViewById(Resource.Id.search_src_text);
                searchEditText.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.colorBlack)));
                searchEditText.SetHintTextColor(new Android.Graphics.Color(ContextCompat.GetColor(this, Resource.Color.colorBlack)));
                searchEditText.SetTextSize(Android.Util.ComplexUnitType.Dip, 12.0f);
                DroidUtilities.OverrideFonts(this, FontNameEnum.Regular, searchEditText);
                searchView.SetOnQueryTextListener(this);
                // The adapter gets whatever Initialize left in countrylist, which is null when the
                // country request did not return a list.
                countryCodeAdapter._countriesList = countrylist;
                countryListView.Adapter = countryCodeAdapter;
                countryListView.ItemClick += CountryListView_ItemClick;
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("OnCLick", ex.Message, LogType.Exception);
            }
        }
        /// <summary>
        /// Sets default country values, loads the country list, restores form state from the
        /// intent, and attaches every input and button handler. Everything sits in one try block,
        /// so an exception part way through skips the handlers that come after it.
        /// </summary>
        private void Initialize()
        {
            try
            {
                _edittxtEmail.Focusable = false;
                _edittxtPhone.FocusableInTouchMode = true;
                _edittxtEmail.FocusableInTouchMode = true;
                _edittxtEmail.SetTextIsSelectable(true);
                // Default dial code "+1" with its flag text, country id and a ten-digit length.
                // Intent extras below can replace these. The length 10 is also written to storage.
                _imageflag.Text = "🇺🇸";
                _txtcountryCode.Text = CountryDialCode = "+1";
                CountryId = 2;
                phoneNumLength = 10;
                SimpleStorage.EditGroup("MkMobileStorage").Put<int>("PhoneNumberLength", 10);
                  // The Continue handler below captures this local, read from storage when
                  // Initialize runs. A later change to the stored flag has no effect until
                  // Initialize runs again.
                  bool IsAgreeMentReviewed = SimpleStorage.EditGroup("MkMobileStorage").Get<bool>("IsAgreeMentReviewed", false);

                // Fetches the country list. If the result is null, a retry toast is shown and
                // countrylist stays as it was. If it stays null, the dropdown is empty and
                // minimum-length lookups give 0.
                alraVo.Common.Common.CountryInfoResponse countryinfo = ServiceHelper.CountryInfo(this);

                if (countryinfo == null)
                {
                    Android.Widget.Toast.MakeText(this, "The request did not go through. Please try again.", ToastLength.Short).Show();
                }
                if (countryinfo != null && countryinfo.CountriesList != null)
                {
                    countrylist = countryinfo.CountriesList;
                }
                // These extras use the same keys this activity puts on the intent when it opens
                // the terms screen, so the form comes back filled in when those extras are
                // present.
                _email = Intent.GetStringExtra("Email");
            _phone = Intent.GetStringExtra("Phone");
            _ccode = Intent.GetStringExtra("CCode");
            _cflag = Intent.GetStringExtra("CFlag");
            _message = Intent.GetStringExtra("Message");
            _phonelength = Intent.GetIntExtra("PhoneNumlength", 10);
            _IsChecked = Intent.GetBooleanExtra("IsChecked", false);
            _edittxtEmail.Text = (_email != null ? _email : string.Empty);
                // Restores the dashed display format. "5551234567" is longer than 6 characters, so
                // Insert(3) gives "555-1234567" and Insert(7) gives "555-123-4567". "12345" gets
                // one dash only: "123-45".
                _edittxtPhone.Text = !string.IsNullOrEmpty(_phone) ? (_phone.Length > 6 ? _phone.Insert(3, "-").Insert(7, "-") : _phone.Insert(3, "-")) : string.Empty;
                _chkTc.Checked = _IsChecked;
                SetCheckBoxDrawable();
                // Country values from the intent are applied only when both code and flag are
                // present. CountryId falls back to the value already set when its extra is
                // missing.
                if (_ccode != null && _cflag != null)
                {
                    _imageflag.Text = _cflag;
                    _txtcountryCode.Text = CountryDialCode = _ccode;
                    phoneNumLength = _phonelength;
                    CountryId = Intent.GetIntExtra("CountryId", CountryId);
                }
                // A "Message" extra replays a server error on this screen, with the same
                // highlighting ValidateUser uses.
                if (_message != null)
                {
                    checkValidation(_message);
                }
                SetPhoneNumberLength();
                // Dashes are removed before checking because PhoneRegEx accepts digits only.
                ToggleButtonEnable(_edittxtEmail.Text, _edittxtPhone.Text.Replace("-", ""));
                linearLayoutOutside.Click += LinearLayoutOutside_Click;
                // The error icon, shown when the network check fails, opens an alert that explains
                // the connection problem.
                _popUPIcon.Click += (object sender, EventArgs e) =>
                {
                    try
                    {
                        popUpMsg = "Network connection unavailable. Please ensure your phone is connected to the Internet either via Wi-Fi or mobile data.";
                        DroidUtilities.ShowAlertBox(this, EnterpriseHelper.GetTextForCurrentEnterprise(this, Resource.String.networkMessage), popUpMsg);
                    }
                    catch (Exception ex)
                    {
                        DroidUtilities.LogAnalytics("ValidateUserACtivity: Initialize", ex.Message, LogType.Exception);
                    }
                };

             // After the checkbox drawable and _IsChecked are updated, the Continue button state
             // is worked out again.
             _chkTc.Click += (object sender, EventArgs e) =>
            {
                try
                {
                    SetCheckBoxDrawable();
                    ToggleButtonEnable(_edittxtEmail.Text, _edittxtPhone.Text.Replace("-", ""));

                }

                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("ValidateUserACtivity: Initialize", ex.Message, LogType.Exception);
                }
            };



            _btnContinue.Click += (object sender, EventArgs e) =>
            {
                // When the agreement has been reviewed, the current input is validated here.
                // Otherwise the form is handed to the terms screen.
                if (IsAgreeMentReviewed)
                {
                    RemoveErrorMessage();
                    PlatformEncryptionKeyHelper.Instance.DeleteKey();
                    // ValidateUser is not awaited. It runs on this UI thread up to its first
                    // await, and RunOnUiThread runs at once on the UI thread, so with no network
                    // the message is already set when the check below reads it.
                    ValidateUser(_edittxtEmail.Text.ToLower().Trim(), _edittxtPhone.Text.Replace("-", ""));
                    // The error icon is shown only when there is still no connection and the
                    // message contains that phrase. In every other case it is hidden.
                    if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected() && _txtMessage.Text.Contains("Network connection unavailable."))
                    {
                        _popUPIcon.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        _popUPIcon.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    DismissKeyboard();
                    var intent = new Intent(this, typeof(TermsAndConditionsActivity));
                    // NewTask with ClearTask clears the existing task so the terms screen starts
                    // on its own. Finish also closes this activity.
                    intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                    intent.PutExtra("Email", _edittxtEmail.Text.Trim());
                    intent.PutExtra("Phone", _edittxtPhone.Text.Replace("-", ""));
                    intent.PutExtra("IsChecked", _IsChecked);
                    intent.PutExtra("CCode", _txtcountryCode.Text.Trim());
                    intent.PutExtra("CFlag", _imageflag.Text.Trim());
                    // The current maximum length and id travel with the form so they can be
                    // restored together with the code and flag.
                    intent.PutExtra("PhoneNumlength", phoneNumLength);
                    intent.PutExtra("CountryId", CountryId);
                    StartActivity(intent);
                    Finish();
                }
            };
          
            // BeforeTextChanged records length_before, which AfterTextChanged needs in order to
            // format only while the text grows.
            _edittxtPhone.AfterTextChanged += _edittxtPhone_AfterTextChanged;  
            _edittxtPhone.BeforeTextChanged += _edittxtPhone_BeforeTextChanged;
            _edittxtPhone.FocusChange += _edittxtPhone_FocusChange;


            _edittxtEmail.AfterTextChanged += _edittxtEmail_AfterTextChanged;
            _edittxtEmail.Click += _edittxtEmail_Click;
            _edittxtEmail.FocusChange += _edittxtEmail_FocusChange;
        }
        catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("ValidateUserACtivity: Initialize", ex.Message, LogType.Exception);

            }
        }
        private void _edittxtPhone_BeforeTextChanged(object sender, TextChangedEventArgs e)
        {
            // e.Text holds the text as it was before this edit, so its length is the length before
            // the change.
            length_before = e.Text.Count();
        }
        /// <summary>
        /// A tap in the outer form area closes the dropdown only if it is open, and takes focus off
        /// both inputs.
        /// </summary>
        private void LinearLayoutOutside_Click(object sender, EventArgs e)
        {
            if (dropdown.IsShown)
            {
                DismissCountryCodeDropdown();
                _edittxtEmail.ClearFocus();
                _edittxtPhone.ClearFocus();
            }
        }

        private void _edittxtEmail_Touch(object sender, View.TouchEventArgs e)
        {
            if (dropdown.IsShown)
            {
                DismissCountryCodeDropdown();
            }
        }

        /// <summary>
        /// Closes an open dropdown and swaps the email backgrounds between focused and unfocused
        /// styles.
        /// </summary>
        private void _edittxtEmail_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (dropdown.IsShown)
            {
                DismissCountryCodeDropdown();
            }
            if (_edittxtEmail.IsFocused)
            {
                _emailLayout.SetBackgroundResource(Resource.Drawable.shape_square_white);
                _edittxtLayout.SetBackgroundResource(Resource.Drawable.shape_square_white_focus);
            }
            else
            {
                _emailLayout.SetBackgroundResource(Resource.Drawable.shape_square_wihite);
                _edittxtLayout.SetBackgroundResource(Resource.Drawable.roundtext);
            }
        }
        /// <summary>
        /// Moves focus from the phone field to the email field, shows the keyboard, closes the
        /// dropdown and puts the cursor at the end of the text.
        /// </summary>
        private void _edittxtEmail_Click(object sender, EventArgs e)
        {
            _edittxtPhone.ClearFocus();
            ShowKeyboard();
            if (!_edittxtEmail.IsFocused)
            {
                _edittxtEmail.RequestFocusFromTouch();
            }
            if (dropdown.IsShown)
            {
                DismissCountryCodeDropdown();
            }

            _edittxtEmail.SetSelection(_edittxtEmail.Text.Length);
        }
        /// <summary>
        /// Runs when focus is gained and also when it is lost. Backgrounds follow the focus state,
        /// but the keyboard request and the cursor move happen in both cases.
        /// </summary>
        private void _edittxtPhone_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (_edittxtPhone.IsFocused)
            {
                _phoneLayout.SetBackgroundResource(Resource.Drawable.shape_square_white);
                _countryDropdown.SetBackgroundResource(Resource.Drawable.shape_square_white_focus);
            }
            else
            {
                _phoneLayout.SetBackgroundResource(Resource.Drawable.shape_square_wihite);
                _countryDropdown.SetBackgroundResource(Resource.Drawable.roundtext);
            }
            ShowKeyboard();
            if (dropdown.IsShown)
            {
                DismissCountryCodeDropdown();
            }
            _edittxtPhone.SetSelection(_edittxtPhone.Text.Length);
        }
        /// <summary>
        /// Picks the tick drawable or the selector drawable from the checked state and copies that
        /// state into _IsChecked, which goes on the intent at Continue.
        /// </summary>
        public void SetCheckBoxDrawable()
        {
            try
            {
                if (_chkTc.Checked)
                {
                    _chkTc.SetButtonDrawable(Resource.Drawable.tickicon);
                    _IsChecked = true;
                }
                else
                {
                    _chkTc.SetButtonDrawable(Resource.Drawable.my_checkbox_selector);
                    _IsChecked = false;
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("ValidateUserACtivity: SetCheckBoxDrawable", ex.Message, LogType.Exception);

            }
        }
        /// <summary>
        /// The filter allows the digits plus two dashes. For a length of 10 that is 12 characters,
        /// exactly "555-123-4567". A length of zero is skipped, which leaves the current filter in
        /// place. SetFilters replaces any filters already on the field.
        /// </summary>
        void SetPhoneNumberLength()
        {
            try
            {
                if (phoneNumLength != 0)
                {
                    _edittxtPhone.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(phoneNumLength + 2) });
                }

            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("ValidateUserACtivity: SetPhoneNumberLength", ex.Message, LogType.Exception);
            }
        }
        /// <summary>
        /// Any change to the email text works out the Continue button state again, using the phone
        /// digits without dashes.
        /// </summary>
        private void _edittxtEmail_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            ToggleButtonEnable(_edittxtEmail.Text, _edittxtPhone.Text.Replace("-", ""));
        }

        private void _edittxtPhone_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            // Dashes are added only when the text grew, so deleting never puts a dash back. Typing
            // a third digit into "55" gives "555", and then "555-" is appended. Pasting "5551"
            // finds a digit at index 3, so "555-1" is produced. Index 7 is handled the same way
            // for the second dash.
            if (length_before < e.Editable.Length())
            {
                if (e.Editable.Length() == 3 || e.Editable.Length() == 7)
                    e.Editable.Append("-");
                if (e.Editable.Length() > 3 && Char.IsDigit(e.Editable.CharAt(3)))
                    e.Editable.Insert(3, "-");
                if (e.Editable.Length() > 7 && Char.IsDigit(e.Editable.CharAt(7)))
                    e.Editable.Insert(7, "-");

            }

            // Each edit made above raises the text events again; in that nested pass the dash is
            // already at 3 or 7, so nothing more is inserted. The cursor then goes to the end.
            int length = _edittxtPhone.Text.Length;
            _edittxtPhone.SetSelection(length);
            ToggleButtonEnable(_edittxtEmail.Text, _edittxtPhone.Text.Replace("-", ""));
        }
        /// <summary>
        /// Sizes the layouts and text from screen size in a single pass, then applies the app
        /// fonts.
        /// </summary>
        private void SetViewTypeFace()
        {
            try
            {
                //Region First getscreen widht and height 
                int screen_height = (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density);
                int screen_width = (int)(Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density);
                // Height and width are in dp, and the average weights height four to one. A
                // 1080×1920 screen at density 3 gives 360×640 dp and an average of (2560 + 360) /
                // 5 = 584. Input text is then 0.0228 × 584 = 13.3, cast down to 13.
                int screen_avg = (screen_height * 4 + screen_width) / 5;

                // Title size follows height alone: 0.021794 × 640 = 13.9, truncated to 13.
                _toolbarTitle.TextSize = (float)(int)(0.021794 * screen_height);

                LinearLayout.LayoutParams llayoutContainer = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
                llayoutContainer.Gravity = GravityFlags.CenterVertical;
                lLayoutContainer.RequestLayout();
                lLayoutContainer.LayoutParameters = llayoutContainer;

                _mainImageView.RequestLayout();
                // The header image is a square whose side is 12.8% of the pixel height, for
                // example 245 px on a 1920 px screen.
                LinearLayout.LayoutParams llayoutMainImage = new LinearLayout.LayoutParams((int)(0.128 * Resources.DisplayMetrics.HeightPixels), (int)(0.128 * Resources.DisplayMetrics.HeightPixels));
                llayoutMainImage.TopMargin = (int)(0.02 * Resources.DisplayMetrics.HeightPixels);
                lLayoutMainImage.RequestLayout();
                lLayoutMainImage.LayoutParameters = llayoutMainImage;
                //Edittext Email

                LinearLayout.LayoutParams lLayoutEmail = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                // Side margins are 4.444% of the pixel width, about 47 px on each side at 1080 px.
                lLayoutEmail.LeftMargin = (int)(0.04444 * Resources.DisplayMetrics.WidthPixels);
                lLayoutEmail.RightMargin = (int)(0.04444 * Resources.DisplayMetrics.WidthPixels);
                linearLayoutOutside.RequestLayout();
                linearLayoutOutside.LayoutParameters = lLayoutEmail;

                _edittxtEmail.RequestLayout();
                _edittxtEmail.LayoutParameters.Height = (int)(0.07 * Resources.DisplayMetrics.HeightPixels);
                _edittxtEmail.SetTextSize(ComplexUnitType.Sp, (int)(0.0228 * screen_avg));

                //Email
                LinearLayout.LayoutParams lLayoutEmailtext = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                lLayoutEmailtext.TopMargin = (int)(0.0461 * Resources.DisplayMetrics.HeightPixels);
                lLayoutEmailtext.BottomMargin = (int)(0.01 * Resources.DisplayMetrics.HeightPixels);
                _linearEmail.RequestLayout();
                _linearEmail.LayoutParameters = lLayoutEmailtext;
                _textEmail.TextSize = (float)(int)(0.01923 * screen_height);
                //Mobile
                LinearLayout.LayoutParams lLayoutMobiletext = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                lLayoutMobiletext.TopMargin = (int)(0.0307 * Resources.DisplayMetrics.HeightPixels);
                lLayoutMobiletext.BottomMargin = (int)(0.0102 * Resources.DisplayMetrics.HeightPixels);
                _linearMobile.RequestLayout();
                _linearMobile.LayoutParameters = lLayoutMobiletext;
                _textMobile.TextSize = (float)(int)(0.01923 * screen_height);

                //Edittext Layout
                LinearLayout.LayoutParams toolbarLayoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                toolbarLayoutParams.TopMargin = (int)(0.0307 * Resources.DisplayMetrics.HeightPixels);
                _rLayoutToolbar.RequestLayout();
                _rLayoutToolbar.LayoutParameters = toolbarLayoutParams;

                LinearLayout.LayoutParams lLayPhoneNumber = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, (int)(0.061 * Resources.DisplayMetrics.HeightPixels));
                _phoneLayout.RequestLayout();
                _phoneLayout.LayoutParameters = lLayPhoneNumber;

                RelativeLayout.LayoutParams llayoutCountryFlag = new RelativeLayout.LayoutParams((int)(0.07 * Resources.DisplayMetrics.HeightPixels), (int)(0.07 * Resources.DisplayMetrics.HeightPixels));

                _countryDropdown.RequestLayout();

                LinearLayout.LayoutParams lLayoutEmailbottoLayout = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, (int)(0.0615 * Resources.DisplayMetrics.HeightPixels));
                _emailLayout.RequestLayout();
                _emailLayout.LayoutParameters = lLayoutEmailbottoLayout;


                //Message
                LinearLayout.LayoutParams lLayoutMsgList = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                lLayoutMsgList.TopMargin = (int)(0.04225 * Resources.DisplayMetrics.HeightPixels);
                msgLayout.RequestLayout();
                msgLayout.LayoutParameters = lLayoutMsgList;
                //Buttons
                LinearLayout.LayoutParams lLayoutButton = new LinearLayout.LayoutParams((int)(0.9111 * Resources.DisplayMetrics.WidthPixels), (int)(0.0615 * Resources.DisplayMetrics.HeightPixels));
                lLayoutButton.TopMargin = (int)(0.03873 * Resources.DisplayMetrics.HeightPixels);
                buttonLayout.RequestLayout();
                buttonLayout.LayoutParameters = lLayoutButton;
                //Font Size
                _edittxtPhone.TextSize = (float)(int)(0.0228 * screen_avg);
                select_country_code.TextSize = (float)(int)(0.0228 * screen_avg);
                _txtcountryCode.TextSize = (float)(int)(0.0228 * screen_avg);
                _txtMessage.TextSize = (float)(int)(0.02112 * screen_avg);
                _chkTc.SetTextSize(ComplexUnitType.Dip, (int)(0.0211 * screen_avg));
                _txtTerms.SetTextSize(ComplexUnitType.Dip, (int)(0.0211 * screen_avg));
                _btnContinue.TextSize = (float)(int)(0.01794 * screen_height);

                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Medium, _edittxtEmail);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Medium, _txtcountryCode);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Medium, _edittxtPhone);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Book, _txtMessage);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Medium, _chkTc);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Medium, _btnContinue);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Medium, select_country_code);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Medium, _toolbarTitle);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Medium, _textEmail);
                DroidUtilities.OverrideFontsToAvenir(this, AvenirFontSize.Medium, _textMobile);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("Validate User : SetViewTypeFace", ex.Message, LogType.Exception);
            }
        }

        private bool IsValidateInput(string email, string phone)
        {

            bool isLengthValid = false;
            // The minimum length comes from the country whose flag text matches the shown flag. If
            // no country matches or the value does not parse, the minimum is 0 and only
            // PhoneRegEx's 4 to 15 digits apply.
            int.TryParse(countrylist?.Find(x => x?.CountryFlag == _imageflag.Text)?.CountryMobileMinLength, out int length);
            // Both fields must be non-empty, the email must match Android's email pattern, and the
            // phone must be all digits. Example: with a minimum of 10, "5551234" fails and
            // "5551234567" passes.
            if (email.Length > 0 && phone.Length > 0 && Patterns.EmailAddress.Matcher(email).Matches() && PhoneRegEx.IsMatch(phone) && (phone.Length >= length))
            {
                isLengthValid = true;
            }
            return isLengthValid;
        }
        /// <summary>
        /// Checks connectivity, calls the validation service on a background task, and then either
        /// stores the validated settings and opens the next screen, or shows the service's message
        /// with the matching fields highlighted.
        /// </summary>
        private async Task ValidateUser(string email, string phone)
        {
            try
            {
                phone = phone.Replace("-", "");
                // The stored dial code and length are reset first and written again only on
                // success. After any failed attempt they hold an empty code and 10.
                SimpleStorage.EditGroup("MkMobileStorage").Put<string>("CountryDialCode", string.Empty);
                SimpleStorage.EditGroup("MkMobileStorage").Put<int>("PhoneNumberLength", 10);

                // With no network, the failure message and icon are shown without a loading dialog
                // or a request.
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    RunOnUiThread(() =>
                    {
                        _txtMessage.Text = GetString(Resource.String.network_validatuser_failure);
                        _popUPIcon.Visibility = ViewStates.Visible;
                    });
                    return;
                }

                RunOnUiThread(() =>
                {
                    // Shows a loading dialog with a 10-second timeout. The unreachable-site path,
                    // the task body and the outer catch each hide it.
                    DroidUtilities.ShowLoading(this, System.TimeSpan.FromSeconds(10), null);
                });
                   if (!await ApplicationStartup.objNetworkHelper.IsSiteReachable())
                {
                    RunOnUiThread(() =>
                    {
                        _txtMessage.Text = GetString(Resource.String.network_validatuser_failure);
                        _popUPIcon.Visibility = ViewStates.Visible;
                    });
                    DroidUtilities.HideCurrentDialog(this);
                    return;
                }

                // The number is stored and IsValidated is set to false before the request, so a
                // failure leaves the user marked as not validated.
                SimpleStorage.EditGroup("MkMobileStorage").Put<string>("MobileNumber", phone);
                SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsValidated", false);
                   // The service call runs on a background task, and each view update inside it
                   // goes through RunOnUiThread.
                   await Task.Factory.StartNew(() =>
                 {
                     try
                     {
                         var response = ServiceHelper.ValidateUser(Android.App.Application.Context, new Galdarix.Ble.DataContracts.ValidateUserRequest { EmailId = email, CountryCode = CountryDialCode, MobileNumber = phone });
                         DroidUtilities.HideCurrentDialog(this);

                         // A null response means the call produced nothing, and only a retry toast
                         // is shown.
                         if (response == null)
                         {
                             RunOnUiThread(() =>
                             {
                                 Toast.MakeText(this, "Please Retry", ToastLength.Short).Show();
                             });
                         }
                         else if (response.IsSuccess)
                         {
                             // Success also needs a data object whose user type is not None. Any
                             // other successful response shows the returned user type as the
                             // reason registration cannot go on.
                             if (response.Data != null && response.Data.UserType != Galdarix.Ble.DataContracts.UserType.None)
                             {
                                 SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsValidated", true);
                                 // The failed-attempt count is reset to zero once a user is
                                 // accepted.
                                 SimpleStorage.EditGroup("MkMobileStorage").Put<int>("FailedRegisterCount", 0);
                                 // The enterprise stored for later screens depends on whether the
                                 // email contains the domain read from the app manifest.
                                 if (!email.Contains(DroidUtilities.GetIrvineDomainFromManifest(Android.App.Application.Context)))
                                     SimpleStorage.EditGroup("MkMobileStorage").Put<int>("CurrentEnterprise", (int)EnterpriseType.Manhattan);
                                 else SimpleStorage.EditGroup("MkMobileStorage").Put<int>("CurrentEnterprise", (int)EnterpriseType.Irvine);
                                 _successRegisterTime = DateTime.Now;
                                 SimpleStorage.EditGroup("MkMobileStorage").Put<DateTime>("SuccesloginTime", DateTime.Now);
                                 SimpleStorage.EditGroup("MkMobileStorage").Put<bool>("IsDualPin", response.Data.IsDualPinSubscribed);
                                 // Country settings are stored only here, so the next activity
                                 // sees the selection that was actually validated.
                                 SimpleStorage.EditGroup("MkMobileStorage").Put<string>("CountryDialCode", CountryDialCode);
                                 SimpleStorage.EditGroup("MkMobileStorage").Put<int>("PhoneNumberLength", phoneNumLength);
                                 SimpleStorage.EditGroup("MkMobileStorage").Put<int>("CountryId", CountryId);
                                 DroidUtilities.StartActivity(this, typeof(RegisterAuthorizerActivity));
                             }
                             else
                             {
                                 RunOnUiThread(() =>
                                 {
                                     _txtMessage.Text = "Can not register. User Type :" + response.Data?.UserType.ToString();
                                 });
                             }
                         }
                         else if(!response.IsSuccess)
                         {
                             // Failure messages are sorted by substring, ignoring case: email
                             // errors, phone errors, and everything else, which is shown against
                             // the email field.
                             if (response.Message.Contains("Invalid email ID", StringComparison.InvariantCultureIgnoreCase))
                             {
                                 RunOnUiThread(() =>
                                 {
                                     try
                                     {
                                         string address = "help@desks.example";
                                         response.Message = response.Message + " or " + address;
                                         SpannableString spannableString = new SpannableString(response.Message);
                                         MyClickableSpan clickableSpan = new MyClickableSpan();
                                         // The clickable span opens a chooser for any app that
                                         // handles message/rfc822 sends, addressed to the appended
                                         // support address.
                                         Intent emailIntent = new Intent(Intent.ActionSend);
                                         emailIntent.SetType("message/rfc822");
                                         emailIntent.PutExtra(Intent.ExtraEmail, new String[] { address });
                                         try
                                         {
                                             clickableSpan.Click += v =>
                                             {
                                                 StartActivity(Intent.CreateChooser(emailIntent, "Contact Client Services Team"));
                                             };
                                         }
                                         catch (ActivityNotFoundException ex)
                                         {
                                             Toast.MakeText(this, "There is no email client installed.", ToastLength.Short).Show();
                                             DroidUtilities.LogAnalytics("ValidateUser", ex.Message, LogType.Exception);
                                         }

                                         spannableString.SetSpan(clickableSpan, 98, 116, SpanTypes.ExclusiveExclusive);
                                         _txtMessage.TextFormatted = spannableString;
                                         // LinkMovementMethod is needed for the TextView to pass
                                         // taps to the clickable span.
                                         _txtMessage.MovementMethod = new LinkMovementMethod();
                                         _edittxtLayout.SetBackgroundResource(Resource.Drawable.edittxt_red_outline);
                                         _emailLayout.SetBackgroundResource(Resource.Drawable.shape_outline_red);
                                         _textEmail.SetTextColor(global::Android.Graphics.Color.Red);
                                         _txtMessage.SetTextColor(global::Android.Graphics.Color.Red);
                                     }
                                     catch (Exception ex)
                                     {
                                         DroidUtilities.LogAnalytics("ValidateUser", ex.Message, LogType.Exception);
                                     }
                                 });
                             }
                             else if (response.Message.Contains("invalid phone number", StringComparison.InvariantCultureIgnoreCase))
                             {
                                 RunOnUiThread(() =>
                                 {
                                     try
                                     {
                                         // Phone errors outline the country box and the phone row
                                         // in red and show the server message as plain text.
                                         _countryDropdown.SetBackgroundResource(Resource.Drawable.edittxt_red_outline);
                                         _phoneLayout.SetBackgroundResource(Resource.Drawable.shape_outline_red);
                                         _txtMessage.Text = response.Message;
                                     }
                                     catch (Exception ex)
                                     {
                                         DroidUtilities.LogAnalytics("ValidateUser", ex.Message, LogType.Exception);
                                     }
                                 });
                             }
                             else
                             {
								 RunOnUiThread(() =>
								 {
									 _edittxtLayout.SetBackgroundResource(Resource.Drawable.edittxt_red_outline);
									 _emailLayout.SetBackgroundResource(Resource.Drawable.shape_outline_red);
									 _textEmail.SetTextColor(global::Android.Graphics.Color.Red);
									 _txtMessage.Text = response.Message;
									 _txtMessage.SetTextColor(global::Android.Graphics.Color.Red);
								 });
							 }
						 } 
					 }
                     catch (Exception ex)
                     {
                         // Errors inside the task are handled here, so the awaited task finishes
                         // normally and the outer catch does not see them.
                         DroidUtilities.HideCurrentDialog(this);
                         DroidUtilities.LogAnalytics("ValidateUser : Inside Task", ex.Message, LogType.Exception);
                     }
                 });
            }
            catch (Exception ex)
            {
                DroidUtilities.HideCurrentDialog(this);
                DroidUtilities.LogAnalytics("ValidateUser", ex.Message, LogType.Exception);
                Android.Util.Log.Debug("ValidateUserActivity", "Exception:" + ex.Message);
            }
         }
        /// <summary>
        /// Shows a server message that was passed in on the intent, using the same three-way
        /// substring match and highlighting as ValidateUser. Initialize calls it on the UI thread,
        /// so each RunOnUiThread block runs at once.
        /// </summary>
        void checkValidation(string _message)
        {
            if (_message.Contains("Invalid email ID", StringComparison.InvariantCultureIgnoreCase))
            {
                RunOnUiThread(() =>
                {
                    try
                    {
                        string address = "help@desks.example";
                        _message = _message + " or " + address;
                        SpannableString spannableString = new SpannableString(_message);
                        MyClickableSpan clickableSpan = new MyClickableSpan();
                        Intent emailIntent = new Intent(Intent.ActionSend);
                        emailIntent.SetType("message/rfc822");
                        emailIntent.PutExtra(Intent.ExtraEmail, new String[] { address });
                        try
                        {
                            clickableSpan.Click += v =>
                            {
                                StartActivity(Intent.CreateChooser(emailIntent, "Contact Client Services Team"));
                            };
                        }
                        catch (ActivityNotFoundException ex)
                        {
                            Toast.MakeText(this, "There is no email client installed.", ToastLength.Short).Show();
                            DroidUtilities.LogAnalytics("ValidateUser", ex.Message, LogType.Exception);
                        }

                        spannableString.SetSpan(clickableSpan, 98, 116, SpanTypes.ExclusiveExclusive);
                        _txtMessage.TextFormatted = spannableString;
                        _txtMessage.MovementMethod = new LinkMovementMethod();
                        _edittxtLayout.SetBackgroundResource(Resource.Drawable.edittxt_red_outline);
                        _emailLayout.SetBackgroundResource(Resource.Drawable.shape_outline_red);
                        _textEmail.SetTextColor(global::Android.Graphics.Color.Red);
                        _txtMessage.SetTextColor(global::Android.Graphics.Color.Red);
                    }
                    catch (Exception ex)
                    {
                        DroidUtilities.LogAnalytics("ValidateUser", ex.Message, LogType.Exception);
                    }
                });
            }
            else if (_message.Contains("invalid phone number", StringComparison.InvariantCultureIgnoreCase))
            {
                RunOnUiThread(() =>
                {

                    try
                    {
                        _countryDropdown.SetBackgroundResource(Resource.Drawable.edittxt_red_outline);
                        _phoneLayout.SetBackgroundResource(Resource.Drawable.shape_outline_red);
                        _txtMessage.Text = _message; }
                    catch (Exception ex)
                    {
                        DroidUtilities.LogAnalytics("ValidateUser", ex.Message, LogType.Exception);
                    }
                });
            }
            else
            {
                RunOnUiThread(() =>
                {
                    _edittxtLayout.SetBackgroundResource(Resource.Drawable.edittxt_red_outline);
                    _emailLayout.SetBackgroundResource(Resource.Drawable.shape_outline_red);
                    _textEmail.SetTextColor(global::Android.Graphics.Color.Red);
                    _txtMessage.Text = _message;
                    _txtMessage.SetTextColor(global::Android.Graphics.Color.Red);
                });
            }
        }
        private void UpdateTime(object state)
        {
            // Time left in the 15-minute window after _failedRegisterTime. The state argument
            // gives this method the shape of a timer callback.
            TimeSpan waitTime = _failedRegisterTime.AddMinutes(15).Subtract(DateTime.Now);
            // Minutes is the minutes part of the time span, not its total. Failing at 10:00 and
            // checking at 10:07:30 leaves 7:30, so the text reads "7 minutes" and every input is
            // disabled. A negative wait gives negative minutes, which matches neither branch.
            if (waitTime.Minutes > 0)
            {
                RunOnUiThread(() =>
                {
                    _txtMessage.Text = $"Registration will be available in {(waitTime.Minutes > 0 ? waitTime.Minutes : 1)} {(waitTime.Minutes > 1 ? "minutes" : "minute")}. Please try again.";
                    _btnContinue.SetBackgroundResource(Resource.Drawable.roundbutton_gray);
                    _btnContinue.Enabled = false;
                    _btnContinue.Clickable = false;
                    _txtTerms.Enabled = false;
                    _edittxtEmail.Enabled = false;
                    _edittxtPhone.Enabled = false;
                });
            }
            // Under one minute left, for example at 10:14:20, the fields are enabled again.
            // Continue comes back only when the input validates and the checkbox is ticked.
            if (waitTime.Minutes == 0)
            {
                RunOnUiThread(() =>
                {
                    EnterpriseHelper.Text(_txtMessage, Android.App.Application.Context, Resource.String.network_registeWir_failure);
                    _txtTerms.Enabled = true;
                    _edittxtEmail.Enabled = true;
                    _edittxtPhone.Enabled = true;

                    if (IsValidateInput(_edittxtEmail.Text, _edittxtPhone.Text) && _chkTc.Checked)
                    {
                        _btnContinue.Enabled = true;
                        _btnContinue.Clickable = true;
                        _btnContinue.SetBackgroundResource(Resource.Drawable.roundbutton_purple);
                    }
                });
                // The timer is released once the wait is over so the callback stops running.
                if (_failedAttemptTimer != null)
                {
                    _failedAttemptTimer.Dispose();
                    _failedAttemptTimer = null;
                }
            }
        }
        /// <summary>
        /// Puts the default backgrounds back on the email and phone areas before a new attempt.
        /// Text colours are left unchanged.
        /// </summary>
        private void RemoveErrorMessage()
        {
            RunOnUiThread(() =>
            {
                try
                {
                    _edittxtLayout.SetBackgroundResource(Resource.Drawable.roundtext);
                    _emailLayout.SetBackgroundResource(Resource.Drawable.shape_square_wihite);
                    _phoneLayout.SetBackgroundResource(Resource.Drawable.shape_square_wihite);
                    _countryDropdown.SetBackgroundResource(Resource.Drawable.roundtext);
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("ValidateUserACtivity: RemoveErrorMesssage", ex.Message, LogType.Exception);
                }
            });
        }
        /// <summary>
        /// The button state depends only on IsValidateInput. The checkbox is not part of this
        /// decision.
        /// </summary>
        private void ToggleButtonEnable(string email, string phone)
        {
            if (IsValidateInput(email, phone))
            {
                EnableContinueButton();
            }
            else
            {
                DisableContinueButton();
            }
        }

        /// <summary>
        /// Disabled and not clickable, shown with the gray style.
        /// </summary>
        private void DisableContinueButton()
        {
            _btnContinue.Enabled = false;
            _btnContinue.Clickable = false;
            _btnContinue.SetBackgroundResource(Resource.Drawable.roundbutton_gray);
        }

        /// <summary>
        /// Enabled and clickable, shown with the purple style.
        /// </summary>
        private void EnableContinueButton()
        {
            _btnContinue.Enabled = true;
            _btnContinue.Clickable = true;
            _btnContinue.SetBackgroundResource(Resource.Drawable.roundbutton_purple);
        }
        /// <summary>
        /// Lets a lambda handle a span tap: OnClick passes the tapped view to Click if a handler
        /// has been attached, and does nothing otherwise.
        /// </summary>
        private class MyClickableSpan : ClickableSpan
        {
            public Action<View> Click;
            public override void OnClick(View widget)
            {
                if (Click != null)
                {
                    Click(widget);
                }
            }
        }
        /// <summary>
        /// Returning false leaves the submit action to the SearchView's default handling. Filtering
        /// already happens as the text changes.
        /// </summary>
        public bool OnQueryTextSubmit(string newText)
        {
            return false;
        }
    }
}
