/*
 * Lets the user pick a country from a searchable list and enter a new mobile number, then requests
 * an OTP for it. As digits are typed, dashes are inserted into the number, and the update button
 * is enabled only when the digits pass a regex and a per-country minimum length. OnCreateView
 * finds the views and then calls Initialize, which loads the country list and wires the handlers,
 * and after that calls InitializeSearchComponent. InitializeSearchComponent binds that list to the
 * adapter, so this order matters. On click, UpdateNumber checks the network and the site, sends
 * the OTP request on a background task, and on success saves values and swaps in
 * VerifyOTPFragment. The chosen dial code, the number and a success flag are kept in public
 * statics.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using Galdarix.Ble.DataContracts;
using alraVo.Common.Common;
using quabeRa.Activities;
using quabeRa.Adapters;
using quabeRa.Helper;
using quabeRa.Model;
using PerpetualEngine.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace quabeRa.Fragments
{
    /// <summary>
    /// Acts as the SearchView query listener, so every change to the search text refilters the
    /// country list through SearchData.
    /// </summary>
    public class UpdatePhoneFragment : AndroidX.Fragment.App.Fragment, AndroidX.AppCompat.Widget.SearchView.IOnQueryTextListener
    {
        private Android.Widget.Button _btnUpdatePhoneNumber;
        private TextView _txtRegisteredNo, _txtLeftStatus, _txtCenterStatus, _txtRightStatus;
        private LinearLayout _parentLayout, txtRegisteredNoLayout, _linearMobile, _mobileLayout, _buttonLayout;
        private RelativeLayout _rLayoutStatusBar;
        /// <summary>
        /// Set only after a successful OTP request, to the field text with its dashes still in
        /// place.
        /// </summary>
        public static string MobileNumber;
        private TextView _txtMessage, _textMobile;
        private ImageView _popUPIcon;
        private string popUpMsg;
        private LinearLayout dropdown, _phoneLayout, lLayoutDropdown;
        private AndroidX.AppCompat.Widget.SearchView searchView;
        /// <summary>
        /// Matches a string of 4 to 15 digits only, so it is always applied to the number after its
        /// dashes are removed.
        /// </summary>
        private Regex PhoneRegEx = new Regex(@"^\d{4,15}$");
        List<CountryData> countrylist;
        List<CountryData> searchItems;
        /// <summary>
        /// Becomes true only in the success branch of UpdateNumber, and nothing in this class sets
        /// it back to false.
        /// </summary>
        public static bool FromUpdatePhoneScreen = false;
        /// <summary>
        /// Starts as "+1" in Initialize, changes when a list item is picked, and is sent as
        /// DialingCode in the OTP request.
        /// </summary>
        public static string CountryDialCode;
        /// <summary>
        /// Holds the maximum digit count for the current country. It is static, so the value is
        /// shared by all instances, which is why Initialize resets it to 10.
        /// </summary>
        private static int phoneNumLength = 10;
        /// <summary>
        /// Holds 2 until the user picks a country, and is written to storage when the OTP request
        /// succeeds.
        /// </summary>
        int CountryId;
        private EditText _edittxtPhone;
        private TextView _imageflag;
        private RelativeLayout _countryDropdown;
        private TextView _txtcountryCode;
        private EditText searchEditText;
        /// <summary>
        /// Holds the text length seen just before each edit, so AfterTextChanged can tell typing
        /// from deleting.
        /// </summary>
        int length_before;
        private ListView countryListView;
        /// <summary>
        /// The adapter's _countriesList is replaced by either the full list or a filtered subset,
        /// and item clicks index into whichever one it currently holds.
        /// </summary>
        private CountryCodeListViewAdapter countryCodeAdapter { get; set; }

        #region[Override Methods]

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.update_phone, container, false);
            ((UpdatePhoneActivity)Activity)._textview.Text = "Update Number";
            UpdatePhoneActivity.SetToolbarIcon(2);
            _parentLayout = view.FindViewById<LinearLayout>(Resource.Id.parent_layout);
            _parentLayout.SetBackgroundResource(Resource.Color.appsample_background);
            txtRegisteredNoLayout = view.FindViewById<LinearLayout>(Resource.Id.txtRegisteredNo_Layout);
            _textMobile = view.FindViewById<TextView>(Resource.Id.txtMobileLayout);
            _linearMobile = view.FindViewById<LinearLayout>(Resource.Id.linearMobile);
            _mobileLayout = view.FindViewById<LinearLayout>(Resource.Id.crUserId_Layout);
            _mobileLayout.SetBackgroundResource(Resource.Drawable.rounded);
            _buttonLayout = view.FindViewById<LinearLayout>(Resource.Id.Button_Layout);
            _rLayoutStatusBar = view.FindViewById<RelativeLayout>(Resource.Id.rLayout_statusbar);
            _txtMessage = view.FindViewById<TextView>(Resource.Id.txtMessage);
            _popUPIcon = view.FindViewById<ImageView>(Resource.Id.popUpIcon);
            _txtRegisteredNo = view.FindViewById<TextView>(Resource.Id.txtRegisteredNo);
            _txtLeftStatus = view.FindViewById<TextView>(Resource.Id.txtLeftStatus);
            _txtCenterStatus = view.FindViewById<TextView>(Resource.Id.txtCenterStatus);
            _txtRightStatus = view.FindViewById<TextView>(Resource.Id.txtRightStatus);
            _btnUpdatePhoneNumber = view.FindViewById<Android.Widget.Button>(Resource.Id.btnForgotPassword);
            _phoneLayout = view.FindViewById<LinearLayout>(Resource.Id.phoneLayout);
            lLayoutDropdown = view.FindViewById<LinearLayout>(Resource.Id.lLayout_Dropdown);
            dropdown = view.FindViewById<LinearLayout>(Resource.Id.dropdown);
            _edittxtPhone = view.FindViewById<EditText>(Resource.Id.edittxt_phone);
            countryListView = view.FindViewById<ListView>(Resource.Id.countryCodeListView);
            countryCodeAdapter = new CountryCodeListViewAdapter(Android.App.Application.Context, new List<CountryData>());
            _imageflag = view.FindViewById<TextView>(Resource.Id.imageflag);
            _txtcountryCode = view.FindViewById<TextView>(Resource.Id.txtCountryCode);
            searchView = view.FindViewById<AndroidX.AppCompat.Widget.SearchView>(Resource.Id.searchView);
            _countryDropdown = view.FindViewById<RelativeLayout>(Resource.Id.countryDropdown);
            // Initialize fills countrylist, which InitializeSearchComponent then hands to the
            // adapter, so Initialize has to run first.
            Initialize();
            CountryId = 2;
            SetViewTypeFace();
            InitializeSearchComponent();

            return view;
        }

        private void InitializeSearchComponent()
        {
            try
            {
                // Reaches the SearchView's inner EditText through the AppCompat id
                // search_src_text, so its colour, size and font can be set directly.
                searchEditText = (EditText)searchView.FindViewById(Resource.Id.search_src_text);
                searchEditText.SetTextColor(new Color(ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.colorBlack)));
                searchEditText.SetHintTextColor(new Color(ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.colorBlack)));
                searchEditText.SetTextSize(ComplexUnitType.Dip, 12);
                DroidUtilities.OverrideFonts(Android.App.Application.Context, FontNameEnum.Regular, searchEditText);
                searchView.SetOnQueryTextListener(this);
                //Bind Country code to list
                countryCodeAdapter._countriesList = countrylist;
                countryListView.Adapter = countryCodeAdapter;
                countryListView.ItemClick += CountryListView_ItemClick;
            }
            catch(Exception ex)
            {
                DroidUtilities.LogAnalytics("OnCLick", ex.Message, LogType.Exception);
            }
           
        }

        private void CountryListView_ItemClick(object sender, AdapterView.ItemClickEventArgs args)
        {
            try
            {
                // The position refers to the adapter's current list, which may be a filtered
                // subset, so the values are read from the adapter and not from countrylist.
                _txtcountryCode.Text = countryCodeAdapter._countriesList[args.Position].CountryDialCode;
                _imageflag.Text = countryCodeAdapter._countriesList[args.Position].CountryFlag;
                CountryDialCode = _txtcountryCode.Text;
                CountryId = countryCodeAdapter._countriesList[args.Position].CountryId;
                // Looks up the maximum length in the full list by matching flag text. If the
                // country isn't found or the value isn't numeric, TryParse leaves phoneNumLength
                // at 0, and SetPhoneNumberLength then keeps the previous filter.
                int.TryParse(countrylist?.Find(x => x?.CountryFlag == _imageflag.Text)?.CountryMobileMaxLength, out phoneNumLength);
                SetPhoneNumberLength();
                // Setting the text fires AfterTextChanged, which calls ToggleButtonEnable with an
                // empty string and so disables the button until a new number is entered.
                _edittxtPhone.Text = string.Empty;
                _edittxtPhone.RequestFocus();
                DismissCountryCodeDropdown();
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("CountryListView_ItemClick", ex.Message, LogType.Exception);
            }
        }

        private void SetPhoneNumberLength()
        {
            try
            {
                // A length of 0 means no limit is known, and the existing filter stays as it was.
                if (phoneNumLength != 0)
                {
                    // The extra 2 leaves room for the two dashes the formatter inserts: a length
                    // of 10 allows 12 characters, as in 555-123-4567.
                    _edittxtPhone.SetFilters(new IInputFilter[]
                    {
                        new InputFilterLengthFilter(phoneNumLength+2)
                    });
                }
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("ValidateUserACtivity: SetPhoneNumberLength", ex.Message, LogType.Exception);
            }
        }

        private void ShowCountryCodeDropdown()
        {
            try
            {
                // Focus moves from the phone field to the search box. The phone field loses focus
                // before the dropdown is shown, because its FocusChange handler hides the dropdown
                // whenever it is visible.
                searchView.ClearFocus();
                searchView.FocusableInTouchMode = true;
                searchView.RequestFocusFromTouch();
                _edittxtPhone.ClearFocus();
                dropdown.Visibility = ViewStates.Visible;
                LinearLayout.LayoutParams LParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent,
                                                                                  ViewGroup.LayoutParams.WrapContent);
                // Margins are fractions of the screen height: at 1920 px the bottom margin is
                // (int)54.07 = 54 and the top margin is (int)3.42 = 3.
                LParams.BottomMargin = (int)(0.02816 * Resources.DisplayMetrics.HeightPixels);
                LParams.TopMargin = (int)(0.00178 * Resources.DisplayMetrics.HeightPixels);
                lLayoutDropdown.RequestLayout();
                lLayoutDropdown.LayoutParameters = LParams;
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("ValidateUserActivity : ShowCountryCodeDropdown", ex.Message, LogType.Exception);
            }
        }

        private void DismissCountryCodeDropdown()
        {
            try
            {
                dropdown.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("ValidateUserActivity : DismissCountryCodeDropdown", ex.Message, LogType.Exception);
            }
        }

        private void _edittxtPhone_BeforeTextChanged(object sender, TextChangedEventArgs e)
        {
            // e.Text holds the whole field content before the edit, not just the changed part.
            length_before = e.Text.Count();
        }

        private void _edittxtPhone_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            // Formatting runs only when the text grew, so backspacing over a dash is not undone by
            // a new dash being added at once.
            if (length_before < e.Editable.Length())
            {
                // Typing the third digit turns "555" into "555-". Changing the Editable here calls
                // the watchers again, and in that nested pass the length check and the digit tests
                // find nothing more to do.
                if (e.Editable.Length() == 3 || e.Editable.Length() == 7)
                {
                    e.Editable.Append("-");
                }
                // Covers text where a digit sits at index 3, for example after an edit in the
                // middle: "5551" becomes "555-1".
                if (e.Editable.Length() > 3 && Java.Lang.Character.IsDigit(e.Editable.CharAt(3)))
                {
                    e.Editable.Insert(3, "-");
                }
                // Does the same at index 7: "555-1234" has '4' at index 7 and becomes "555-123-4".
                if (e.Editable.Length() > 7 && Java.Lang.Character.IsDigit(e.Editable.CharAt(7)))
                {
                    e.Editable.Insert(7, "-");
                }
            }
            // Puts the cursor back at the end after dashes have been inserted.
            var position = _edittxtPhone.Text.Length;
            _edittxtPhone.SetSelection(position);
            // Validation always sees digits only, because the regex rejects dashes.
            ToggleButtonEnable(_edittxtPhone.Text.Replace("-", ""));
        }

        private void _edittxtPhone_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // The borders of the field and the country selector turn blue while the field has
            // focus and grey when it loses focus.
            if (_edittxtPhone.IsFocused)
            {
                _phoneLayout.SetBackgroundResource(Resource.Drawable.rounded);
                _countryDropdown.SetBackgroundResource(Resource.Drawable.rounded_left_blue);
            }
            else
            {
                _phoneLayout.SetBackgroundResource(Resource.Drawable.rounded_grey);
                _countryDropdown.SetBackgroundResource(Resource.Drawable.rounded_left_gray);
            }
            // Any change of focus on the phone field closes an open country dropdown.
            if (dropdown.IsShown)
            {
                DismissCountryCodeDropdown();
            }
            //Binds the cursor position to the end of the text
            _edittxtPhone.SetSelection(_edittxtPhone.Text.Length);
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        #endregion[Override Methods]

        #region[Private Methods]

        private void Initialize()
        {
            try
            {
                _txtRegisteredNo.Enabled = true; 
                // The flag, the "+1" dial code and a length of 10 are the defaults until the user
                // picks a country from the list.
                _imageflag.Text = "🇺🇸";
                _txtcountryCode.Text = CountryDialCode = "+1";
                phoneNumLength = 10;
                // The stored PhoneNumberLength (10 if missing) only decides whether a filter is
                // applied; the filter itself uses phoneNumLength, which gives 12 characters.
                if (SimpleStorage.EditGroup("MkMobileStorage").Get("PhoneNumberLength", 10) != 0)
                {
                    SetPhoneNumberLength();
                }
                // Sets the button state for whatever the field holds at start, which disables it
                // when the field is empty.
                ToggleButtonEnable(_edittxtPhone.Text.Replace("-", ""));
                // Tapping the country selector toggles the dropdown between shown and hidden.
                _countryDropdown.Click += (o, e) =>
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

                // The HasOnClickListeners check keeps a second Click handler from being attached
                // to the same button.
                if (!_btnUpdatePhoneNumber.HasOnClickListeners)
                {
                    _btnUpdatePhoneNumber.Click += (sender, e) =>
                    {
                        // The returned Task isn't awaited. UpdateNumber catches its own exceptions
                        // and hides the loading dialog in that case.
                        UpdateNumber();
                    };
                }

                if (!_popUPIcon.HasOnClickListeners)
                {
                    _popUPIcon.Click += (sender, e) =>
                    {
                        popUpMsg = this.GetString(Resource.String.global_no_internet);
                        DroidUtilities.ShowAlertBox(Activity, EnterpriseHelper.GetTextForCurrentEnterprise(Activity, Resource.String.NoInternetTitle), popUpMsg);
                    };
                }
                // Fetches the countries with a direct, non-async call while the view is being
                // created. If the response or its list is null, countrylist stays null.
                CountryInfoResponse countryInfoResponse = ServiceHelper.CountryInfo(Android.App.Application.Context);
                if (countryInfoResponse !=null && countryInfoResponse.CountriesList !=null)
                {
                    countrylist = countryInfoResponse.CountriesList;
                }
                // The text and focus handlers are attached last, after the defaults above have
                // been set.
                _edittxtPhone.AfterTextChanged += _edittxtPhone_AfterTextChanged;
                _edittxtPhone.BeforeTextChanged += _edittxtPhone_BeforeTextChanged;
                _edittxtPhone.FocusChange += _edittxtPhone_FocusChange;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The phone is valid when it is 4 to 15 digits and at least the selected country's minimum
        /// length. If the country isn't found, the minimum parses to 0 and only the regex applies.
        /// For example, "5551234567" with a minimum of 10 passes, and "555" fails the regex.
        /// </summary>
        private bool IsValidateInput(string phone)
        {
            bool IsValid = false;
            int phonelength;
            int.TryParse(countrylist?.Find(x => x?.CountryFlag == _imageflag.Text)?.CountryMobileMinLength, out phonelength);
            if (PhoneRegEx.IsMatch(phone) && phone.Length >= phonelength)
            {
                IsValid = true;
            }

            return IsValid;
        }

        private void ToggleButtonEnable(string mobileNumber)
        {
            if (IsValidateInput(mobileNumber))
            {
                EnableContinueButton();
            }
            else
            {
                DisableContinueButton();
            }
        }

        private void EnableContinueButton()
        {
            _btnUpdatePhoneNumber.Enabled = true;
            _btnUpdatePhoneNumber.Clickable = true;
            _btnUpdatePhoneNumber.SetBackgroundResource(Resource.Drawable.rounded_Button);
        }

        private void DisableContinueButton()
        {
            _btnUpdatePhoneNumber.Enabled = false;
            _btnUpdatePhoneNumber.Clickable = false;
            _btnUpdatePhoneNumber.SetBackgroundResource(Resource.Drawable.custom_button_disable);
        }

        private async Task UpdateNumber()
        {
            try
            {
                
                // The network check comes before the loading dialog is shown. Calling
                // HideCurrentDialog on this path simply runs with no dialog started.
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected())
                {
                    SetMessage(this.GetString(Resource.String.global_no_internet), true);
                    HideCurrentDialog();
                    return;
                }
                // Shows the loading indicator with a 10-second timeout while reachability and the
                // OTP request run.
                Activity.ShowLoading(TimeSpan.FromSeconds(10));

                // Being connected to a network is not enough; the site itself must answer, or the
                // same no-internet message is shown.
                var siteStatus = await ApplicationStartup.objNetworkHelper.IsSiteReachable();
                if (!siteStatus)
                {
                    SetMessage(this.GetString(Resource.String.global_no_internet), true);
                    HideCurrentDialog();
                    return;
                }


                // The SendOTP call blocks, so it runs off the UI thread; SetMessage marshals back
                // through RunOnUiThread, and the other view changes in this block are posted the same way.
                await Task.Factory.StartNew(() =>
                {
                    Activity.RunOnUiThread(() => _txtRegisteredNo.Enabled = true);
                    SendOTPRequest request = new SendOTPRequest()
                    {

                        DialingCode = CountryDialCode,
                        MobileNumber = _edittxtPhone.Text.Replace("-", "")
                    };

                    // Sends the digits without dashes, together with the dial code that is
                    // currently selected.
                    ServiceResponse<string> response = ServiceHelper.SendOTP(Android.App.Application.Context, request);
                    // The loading dialog is hidden before the response is looked at. A null
                    // response returns without showing any message.
                    HideCurrentDialog();
                    if (response == null)
                        return;

                    // No return follows this check, so the success or failure branches below still
                    // run and can replace this message.
                    if (DroidUtilities.IsSuspendedorDeactivatedUser(response))
                    {
                        SetMessage(!string.IsNullOrEmpty(response.Message) ? response.Message : "Your account is no longer active, please contact your authorizer for more information.", false);
                    }

                    if (response.IsSuccess)
                    {
                        // Sets the shared flag, the number with dashes, a FailedRegisterTime of
                        // DateTime.MinValue and the chosen CountryId before moving to the OTP
                        // screen.
                        FromUpdatePhoneScreen = true;
                        MobileNumber = _edittxtPhone.Text;
                        HideCurrentDialog();
                        SimpleStorage.SetContext(Activity);
                        SimpleStorage.EditGroup("MkMobileStorage").Put("FailedRegisterTime", DateTime.MinValue);
                        SimpleStorage.EditGroup("MkMobileStorage").Put("CountryId", CountryId);
                        // CommitAllowingStateLoss lets the replacement go through even if the
                        // activity has already saved its state. The entry is added to the back
                        // stack, so Back returns to this screen.
                        ParentFragmentManager.BeginTransaction().Replace(Resource.Id.frameScreenContainer, new VerifyOTPFragment()).AddToBackStack("Verify Otp").CommitAllowingStateLoss();

                    }
                    else if (!response.IsSuccess && response.Message == "Valid OTP already exists. Try again after 15 minutes.")
                    {
                        // Reached only when the server message equals that exact throttling text.
                        // A localized OTP-limit string is shown in its place, and both halves of
                        // the phone border are marked as errors.
                        HideCurrentDialog();
                        Activity.RunOnUiThread(() =>
                        {
                            _countryDropdown.SetBackgroundResource(Resource.Drawable.rounded_phone_error_left);
                            _phoneLayout.SetBackgroundResource(Resource.Drawable.rounded_phone_error_right);
                        });
                        SetMessage(this.GetString(Resource.String.Server_Error_maximum_OTP_limit), false);

                    }
                    else
                    {
                        HideCurrentDialog();
                        // Shows the server's own message when there is one, with red borders and
                        // red mobile text. Otherwise the generic server error is shown without
                        // changing the borders.
                        if (!string.IsNullOrEmpty(response.Message))
                        {
                            SetMessage(response.Message, false);
                            Activity.RunOnUiThread(() =>
                            {
                                _countryDropdown.SetBackgroundResource(Resource.Drawable.rounded_phone_error_left);
                                _phoneLayout.SetBackgroundResource(Resource.Drawable.rounded_phone_error_right);
                                _textMobile.SetTextColor(Color.Red);
                            });
                        }
                        else
                            SetMessage(this.GetString(Resource.String.global_server_error), false);
                        // _txtRegisteredNo is disabled on every other failure, and the next
                        // request enables it again.
                        Activity.RunOnUiThread(() => _txtRegisteredNo.Enabled = false);
                    }

                });
            }
            catch (Exception ex)
            {
                // Errors are only logged at debug level, and the loading dialog is dismissed.
                Log.Debug("UpdatePhoneFragment", "---UpdateNumber---" + ex.Message);
                HideCurrentDialog();
            }
            finally
            {
                // After any outcome, the popup icon stays visible only while the device is offline
                // and the message on screen is the no-internet text.
                if (!ApplicationStartup.objNetworkHelper.IsNetworkConnected() && _txtMessage.Text.Contains(this.GetString(Resource.String.global_no_internet)))
                {
                    _popUPIcon.Visibility = ViewStates.Visible;
                }
                else
                {
                    _popUPIcon.Visibility = ViewStates.Gone;
                }
            }
        }

        private void HideCurrentDialog()
        {
            // Delegates to the host activity, which owns the loading dialog started by
            // ShowLoading.
            Activity.HideCurrentDialog();
        }

        private void SetMessage(string message, bool isPopupIconVisible)
        {
            // All view changes are posted through RunOnUiThread, which lets the background OTP
            // task call this method directly.
            Activity.RunOnUiThread(() =>
            {
                try
                {
                    _txtMessage.Text = message;
                    _txtMessage.Visibility = ViewStates.Visible;
                    if (isPopupIconVisible)
                    {
                        _popUPIcon.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        _popUPIcon.Visibility = ViewStates.Gone;
                    }
                }
                catch (Exception ex)
                {
                    DroidUtilities.LogAnalytics("SetMessage", ex.Message, LogType.Exception);
                }
            });
        }

        /// <summary>
        /// This method to set screen variable measurement
        /// </summary>
        private void SetViewTypeFace()
        {
            try
            {
                // Converts the screen height and width from pixels to dp. For example, 1080x1920
                // px at density 3 gives 640 by 360 dp.
                int dens = (int)(Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density);
                int dens_width = (int)(Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density);
                // Weights height 4 to 1 against width: (4*640 + 360)/5 = 584 in the example above.
                int optimum_dens = (4 * dens + dens_width) / 5;
                //Registered Number Layout
                LinearLayout.LayoutParams crUserIdParams = new LinearLayout.LayoutParams((int)(Resources.DisplayMetrics.WidthPixels * 0.9111), //426
                                                                                            ViewGroup.LayoutParams.WrapContent);
                crUserIdParams.TopMargin = (int)(Resources.DisplayMetrics.HeightPixels * 0.0307); //15
                crUserIdParams.BottomMargin = (int)(Resources.DisplayMetrics.HeightPixels * 0.0205); //10
                crUserIdParams.LeftMargin = (int)(Resources.DisplayMetrics.WidthPixels * 0.0444); //20
                txtRegisteredNoLayout.RequestLayout();
                txtRegisteredNoLayout.LayoutParameters = crUserIdParams;
                // Text size follows the dp height: 0.0205 * 640 = 13.12, which truncates to 13.
                _txtRegisteredNo.TextSize = ((int)(0.0205 * dens));
                LinearLayout.LayoutParams moblinlayoutparam = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                moblinlayoutparam.BottomMargin = (int)(Resources.DisplayMetrics.HeightPixels * 0.0102); //5
                moblinlayoutparam.LeftMargin = (int)(Resources.DisplayMetrics.WidthPixels * 0.0444);
                _linearMobile.RequestLayout();
                _linearMobile.LayoutParameters = moblinlayoutparam;
                _textMobile.TextSize = ((int)(0.01923 * dens));

                //Relativelayout of Mobile number text
                LinearLayout.LayoutParams crUserId1Params = new LinearLayout.LayoutParams((int)(Resources.DisplayMetrics.WidthPixels * 0.9111), //426
                                                                                           ViewGroup.LayoutParams.WrapContent);
                crUserId1Params.LeftMargin = (int)(Resources.DisplayMetrics.WidthPixels * 0.0444); //20
                _mobileLayout.RequestLayout();
                _mobileLayout.LayoutParameters = crUserId1Params;
                //Edittext for Mobile Number
                _edittxtPhone.RequestLayout();
                // Changes the field's existing LayoutParameters in place rather than assigning new
                // ones; 0.07 * 1920 px gives a height of 134 px.
                _edittxtPhone.LayoutParameters.Height = (int)(Resources.DisplayMetrics.HeightPixels * 0.07);//35
                _edittxtPhone.LayoutParameters.Width = (int)(Resources.DisplayMetrics.WidthPixels * 0.9111);//427
                // Uses the blended density: 0.0228 * 584 = 13.3, which truncates to 13 sp.
                _edittxtPhone.SetTextSize(ComplexUnitType.Sp, (int)(0.0228 * optimum_dens));//12

                //Button Layout
                LinearLayout.LayoutParams ButtonLayoutParams = new LinearLayout.LayoutParams((int)(Resources.DisplayMetrics.WidthPixels * 0.9111), //426
                                                                                            (int)(Resources.DisplayMetrics.HeightPixels * 0.0615)); //40
                ButtonLayoutParams.LeftMargin = (int)(Resources.DisplayMetrics.WidthPixels * 0.0444); //20
                _buttonLayout.RequestLayout();
                _buttonLayout.LayoutParameters = ButtonLayoutParams;

                // The button text size scales with the dp height like the other labels: 0.01794 *
                // 640 truncates to 11.
                _btnUpdatePhoneNumber.TextSize = ((int)(0.01794 * dens));

                //Override Font
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Roman, _txtMessage);
                // Each view gets its Avenir weight: Heavy for the button, Medium for the phone
                // field and mobile label, and Book for the three status texts.
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, _edittxtPhone);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Heavy, _btnUpdatePhoneNumber);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Roman, _txtRegisteredNo);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Book, _txtLeftStatus);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Book, _txtCenterStatus);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Book, _txtRightStatus);
                DroidUtilities.OverrideFontsToAvenir(Activity, AvenirFontSize.Medium, _textMobile);
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("Update Phone : SetViewTypeFace", ex.Message, LogType.Exception);
            }
        }
        #endregion[Private Methods]

        #region[CountrylIST]
        /// <summary>
        /// Returning true marks the query change as handled by this listener.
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
        /// Returning false leaves a submitted query to the SearchView's default handling, since
        /// filtering already happens on each keystroke.
        /// </summary>
        public bool OnQueryTextSubmit(string newText)
        {
            return false;
        }

        public void SearchData(string newText)
        {
            try
            {
                // A null list is replaced by an empty one, so the filter and the adapter binding
                // below still have a list to work with.
                if (countrylist == null)
                {
                    countrylist = new List<CountryData>();
                }
                if (string.IsNullOrEmpty(newText))
                {
                    // An empty query restores the full list itself as the adapter's source.
                    searchItems = countrylist;
                }
                else
                {
                    // A case-insensitive substring match on the name: "ind" matches both "India"
                    // and "Indonesia".
                    searchItems = countrylist?.FindAll(x => x.CountryName.Contains(newText, StringComparison.OrdinalIgnoreCase));
                }
                if (searchItems != null && countryCodeAdapter != null)
                {
                    // The adapter now points at the filtered list, which is why item clicks read
                    // their values from the adapter and not from countrylist.
                    countryCodeAdapter._countriesList = searchItems;
                    countryCodeAdapter.NotifyDataSetChanged();
                }
                
            }
            catch (Exception ex)
            {
                DroidUtilities.LogAnalytics("ValidateUserACtivity: SearchData", ex.Message, LogType.Exception);
            }
        }
        #endregion[Country]
    }
}
