#pragma warning disable 1591

namespace quabeRa {
	
	
	public partial class Resource {
		
		public class String {
			
			public const int abc_action_bar_home_description = 2131820639;
			
			public const int abc_action_bar_up_description = 2131820640;
			
			public const int abc_action_menu_overflow_description = 2131820641;
			
			public const int abc_action_mode_done = 2131820642;
			
			public const int abc_activitychooserview_choose_application = 2131820644;
			
			public const int abc_activity_chooser_view_see_all = 2131820643;
			
			public const int abc_capital_off = 2131820645;
			
			public const int abc_capital_on = 2131820646;
			
			public const int abc_menu_alt_shortcut_label = 2131820647;
			
			public const int abc_menu_ctrl_shortcut_label = 2131820648;
			
			public const int abc_menu_delete_shortcut_label = 2131820649;
			
			public const int abc_menu_enter_shortcut_label = 2131820650;
			
			public const int abc_menu_function_shortcut_label = 2131820651;
			
			public const int abc_menu_meta_shortcut_label = 2131820652;
			
			public const int abc_menu_shift_shortcut_label = 2131820653;
			
			public const int abc_menu_space_shortcut_label = 2131820654;
			
			public const int abc_menu_sym_shortcut_label = 2131820655;
			
			public const int abc_prepend_shortcut_label = 2131820656;
			
			public const int abc_search_hint = 2131820657;
			
			public const int abc_searchview_description_clear = 2131820658;
			
			public const int abc_searchview_description_query = 2131820659;
			
			public const int abc_searchview_description_search = 2131820660;
			
			public const int abc_searchview_description_submit = 2131820661;
			
			public const int abc_searchview_description_voice = 2131820662;
			
			public const int abc_shareactionprovider_share_with = 2131820663;
			
			public const int abc_shareactionprovider_share_with_application = 2131820664;
			
			public const int abc_toolbar_collapse_description = 2131820665;
			
			public const int AboutPage = 2131820544;
			
			public const int acceptTC = 2131820666;
			
			public const int accessible_doors = 2131820668;
			
			public const int accessible_doors_desc = 2131820669;
			
			public const int accessible_doors_reg = 2131820670;
			
			public const int access_denie = 2131820667;
			
			public const int action_settings = 2131820671;
			
			public const int activate_kastlealerts = 2131820672;
			
			public const int active_on_another_device = 2131820673;
			
			public const int active_on_another_device_dual = 2131820674;
			
			public const int active_shooter_alert = 2131820675;
			
			public const int active_shooter_inprogress = 2131820676;
			
			public const int ActivityRecognitionMessage = 2131820545;
			
			public const int addFavourites = 2131820677;
			
			public const int add_doors = 2131820678;
			
			public const int added = 2131820679;
			
			public const int AdvancedSettings = 2131820546;
			
			public const int agree = 2131820680;
			
			public const int agree_text = 2131820681;
			
			public const int agree_text_TORRAVIO = 2131820682;
			
			public const int Alert = 2131820547;
			
			public const int alertError = 2131820683;
			
			public const int alertMessage = 2131820684;
			
			public const int AlertSent = 2131820548;
			
			public const int alert_cancel = 2131820685;
			
			public const int alert_canceled_network = 2131820686;
			
			public const int alert_point_1 = 2131820687;
			
			public const int alert_point_2 = 2131820688;
			
			public const int alert_sent = 2131820689;
			
			public const int alert_sent_in = 2131820690;
			
			public const int all_buildings = 2131820691;
			
			public const int all_done = 2131820692;
			
			public const int all_done_torravio = 2131820693;
			
			public const int all_floor = 2131820694;
			
			public const int allspaces = 2131820695;
			
			public const int Appactivation = 2131820549;
			
			public const int appUpdated = 2131820696;
			
			public const int ApplicationName = 2131820550;
			
			public const int ApplicationName_torravio = 2131820551;
			
			public const int app_description = 2131820697;
			
			public const int appbar_scrolling_view_behavior = 2131820698;
			
			public const int as_alert_initited = 2131820699;
			
			public const int authrizerTxtMsg = 2131820700;
			
			public const int available = 2131820702;
			
			public const int avail_elevators_text = 2131820701;
			
			public const int BackgroundLocationMsg = 2131820554;
			
			public const int begin_tutorial = 2131820703;
			
			public const int bld_unlock_state_msg = 2131820704;
			
			public const int ble_not_supported = 2131820705;
			
			public const int BluetoothMessage = 2131820555;
			
			public const int bluetooth_off = 2131820706;
			
			public const int bluetooth_offElev = 2131820707;
			
			public const int bluetooth_turned = 2131820708;
			
			public const int bottom_sheet_behavior = 2131820709;
			
			public const int bottomsheet_action_expand_halfway = 2131820710;
			
			public const int BT_Registration_Failed = 2131820552;
			
			public const int BT_Restart = 2131820553;
			
			public const int building = 2131820711;
			
			public const int building_name = 2131820712;
			
			public const int call_911 = 2131820713;
			
			public const int call_authorities = 2131820714;
			
			public const int call_elevator = 2131820715;
			
			public const int call_us = 2131820716;
			
			public const int CameraPermissionMsg = 2131820556;
			
			public const int cancel = 2131820717;
			
			public const int cancelVerification = 2131820718;
			
			public const int cancelalertregistration = 2131820719;
			
			public const int CardHolderTxtMsg = 2131820557;
			
			public const int cardholder_directory = 2131820720;
			
			public const int change_pin = 2131820721;
			
			public const int character_counter_content_description = 2131820722;
			
			public const int character_counter_overflowed_content_description = 2131820723;
			
			public const int character_counter_pattern = 2131820724;
			
			public const int check_for_updates = 2131820725;
			
			public const int check_your_email = 2131820726;
			
			public const int chip_text = 2131820727;
			
			public const int choose_building = 2131820728;
			
			public const int clear_text_end_icon_content_description = 2131820729;
			
			public const int client_service_team = 2131820730;
			
			public const int clluser = 2131820731;
			
			public const int close = 2131820732;
			
			public const int code_expired_retry = 2131820733;
			
			public const int code_not_matched_remaining = 2131820734;
			
			public const int code_sent_via_text = 2131820735;
			
			public const int common_google_play_services_enable_button = 2131820736;
			
			public const int common_google_play_services_enable_text = 2131820737;
			
			public const int common_google_play_services_enable_title = 2131820738;
			
			public const int common_google_play_services_install_button = 2131820739;
			
			public const int common_google_play_services_install_text = 2131820740;
			
			public const int common_google_play_services_install_title = 2131820741;
			
			public const int common_google_play_services_notification_channel_name = 2131820742;
			
			public const int common_google_play_services_notification_ticker = 2131820743;
			
			public const int common_google_play_services_unknown_issue = 2131820744;
			
			public const int common_google_play_services_unsupported_text = 2131820745;
			
			public const int common_google_play_services_update_button = 2131820746;
			
			public const int common_google_play_services_update_text = 2131820747;
			
			public const int common_google_play_services_update_title = 2131820748;
			
			public const int common_google_play_services_updating_text = 2131820749;
			
			public const int common_google_play_services_wear_update_text = 2131820750;
			
			public const int common_open_on_phone = 2131820751;
			
			public const int common_signin_button_text = 2131820752;
			
			public const int common_signin_button_text_long = 2131820753;
			
			public const int confirm = 2131820754;
			
			public const int confirm_device_credential_password = 2131820755;
			
			public const int confirm_new_pin = 2131820756;
			
			public const int contact_client_svc_team = 2131820757;
			
			public const int contact_galdarix = 2131820758;
			
			public const int contact_via_email = 2131820759;
			
			public const int contact_via_phone = 2131820760;
			
			public const int contact_via_phone_button_text = 2131820761;
			
			public const int copy = 2131820762;
			
			public const int copy_toast_msg = 2131820763;
			
			public const int correctAlertPin = 2131820764;
			
			public const int correctTempPIN = 2131820765;
			
			public const int covid19 = 2131820766;
			
			public const int covidquestionnaire = 2131820767;
			
			public const int current_floor = 2131820768;
			
			public const int current_pin = 2131820769;
			
			public const int default_error_msg = 2131820770;
			
			public const int default_web_client_id = 2131820771;
			
			public const int dest_select_non_dispatch = 2131820772;
			
			public const int destination_floor = 2131820773;
			
			public const int Details = 2131820558;
			
			public const int disagree = 2131820774;
			
			public const int do_not_switch_off = 2131820775;
			
			public const int do_not_turn_off = 2131820776;
			
			public const int done = 2131820777;
			
			public const int dont_close_app = 2131820778;
			
			public const int DoorPermission = 2131820559;
			
			public const int door_access = 2131820779;
			
			public const int door_out_of_range = 2131820780;
			
			public const int doors_description = 2131820781;
			
			public const int doors_description_torravio = 2131820782;
			
			public const int doors_will_simply = 2131820783;
			
			public const int drag = 2131820784;
			
			public const int drawer_close = 2131820785;
			
			public const int drawer_open = 2131820786;
			
			public const int edit_info = 2131820787;
			
			public const int edit_parking = 2131820788;
			
			public const int elevat_alt_text = 2131820789;
			
			public const int elevator_button_on = 2131820790;
			
			public const int elevator_help = 2131820791;
			
			public const int elevator_out_of_range = 2131820792;
			
			public const int elevator_pref = 2131820793;
			
			public const int email_Address = 2131820794;
			
			public const int emergency_already_initiated = 2131820795;
			
			public const int EmergencyMode = 2131820560;
			
			public const int EmergencyResolved = 2131820561;
			
			public const int EnableDisableHandsFree = 2131820562;
			
			public const int end_tutorial = 2131820796;
			
			public const int enterCorrectPin_count = 2131820797;
			
			public const int enterSixDigitNew = 2131820798;
			
			public const int enterSixDigitTemp = 2131820799;
			
			public const int enterTempPin = 2131820800;
			
			public const int enter_4_digit_code = 2131820801;
			
			public const int enter_Second_pin = 2131820802;
			
			public const int enter_alert = 2131820803;
			
			public const int enter_alert_pin = 2131820804;
			
			public const int enter_code = 2131820805;
			
			public const int enter_company = 2131820806;
			
			public const int enter_correct_PIN = 2131820807;
			
			public const int enter_digit_pin = 2131820808;
			
			public const int enter_newNumber_forTempPin = 2131820809;
			
			public const int enter_new_pin = 2131820810;
			
			public const int enter_phone = 2131820811;
			
			public const int enter_phone_number = 2131820812;
			
			public const int enter_pin = 2131820813;
			
			public const int enter_pin_cancel_alert = 2131820814;
			
			public const int enter_tendigit_phone = 2131820815;
			
			public const int enterphone_number = 2131820816;
			
			public const int EntranceMain = 2131820563;
			
			public const int errorNewPIN = 2131820817;
			
			public const int errorPIN = 2131820818;
			
			public const int errorTempNewPIN = 2131820819;
			
			public const int errorTempPIN = 2131820820;
			
			public const int errorTime = 2131820821;
			
			public const int errorWorkDays = 2131820822;
			
			public const int error_icon_content_description = 2131820823;
			
			public const int exit_text = 2131820824;
			
			public const int exit_text2 = 2131820825;
			
			public const int exit_text2_torravio = 2131820826;
			
			public const int exit_text_torravio = 2131820827;
			
			public const int exiting_will_stop = 2131820828;
			
			public const int exiting_will_stop2 = 2131820829;
			
			public const int expand_button_title = 2131820830;
			
			public const int exposed_dropdown_menu_content_description = 2131820831;
			
			public const int fab_transformation_scrim_behavior = 2131820832;
			
			public const int fab_transformation_sheet_behavior = 2131820833;
			
			public const int fallback_menu_item_copy_link = 2131820834;
			
			public const int fallback_menu_item_open_in_browser = 2131820835;
			
			public const int fallback_menu_item_share_link = 2131820836;
			
			public const int far = 2131820837;
			
			public const int fav = 2131820838;
			
			public const int fcm_fallback_notification_channel_label = 2131820839;
			
			public const int filter = 2131820840;
			
			public const int filter_view_http_galdarix = 2131820841;
			
			public const int fingerprint_description = 2131820842;
			
			public const int fingerprint_dialog_touch_sensor = 2131820843;
			
			public const int fingerprint_error_hw_not_available = 2131820844;
			
			public const int fingerprint_error_hw_not_present = 2131820845;
			
			public const int fingerprint_error_lockout = 2131820846;
			
			public const int fingerprint_error_no_fingerprints = 2131820847;
			
			public const int fingerprint_error_user_canceled = 2131820848;
			
			public const int fingerprint_hint = 2131820849;
			
			public const int fingerprint_not_recognized = 2131820850;
			
			public const int fingerprint_success = 2131820851;
			
			public const int finish = 2131820852;
			
			public const int firebase_database_url = 2131820853;
			
			public const int floor = 2131820854;
			
			public const int forgot_description = 2131820855;
			
			public const int forgot_pin = 2131820856;
			
			public const int Fri = 2131820564;
			
			public const int gcm_defaultSenderId = 2131820857;
			
			public const int generic_error_no_device_credential = 2131820858;
			
			public const int generic_error_no_keyguard = 2131820859;
			
			public const int generic_error_user_canceled = 2131820860;
			
			public const int get_close_to_unlock = 2131820861;
			
			public const int glimpse = 2131820862;
			
			public const int go_back = 2131820863;
			
			public const int google_api_key = 2131820864;
			
			public const int google_app_id = 2131820865;
			
			public const int google_crash_reporting_api_key = 2131820866;
			
			public const int google_storage_bucket = 2131820867;
			
			public const int Glimpse_Title_Text = 2131820565;
			
			public const int hands_free = 2131820868;
			
			public const int hands_free_access_enable = 2131820869;
			
			public const int hide_bottom_view_on_scroll_behavior = 2131820870;
			
			public const int how_to = 2131820871;
			
			public const int i_am_safe = 2131820872;
			
			public const int i_have_read_and_agree = 2131820873;
			
			public const int i_have_read_and_agree_terms_condition = 2131820874;
			
			public const int i_need_help = 2131820875;
			
			public const int IA1 = 2131820566;
			
			public const int IA2 = 2131820567;
			
			public const int IA3 = 2131820568;
			
			public const int IA4 = 2131820569;
			
			public const int IA5 = 2131820570;
			
			public const int IA6 = 2131820571;
			
			public const int IA7 = 2131820572;
			
			public const int icon_content_description = 2131820876;
			
			public const int if_there_are = 2131820877;
			
			public const int if_your_elevators = 2131820878;
			
			public const int image_not_post = 2131820879;
			
			public const int ImpDocuments = 2131820580;
			
			public const int Intime = 2131820581;
			
			public const int IQ1 = 2131820573;
			
			public const int IQ2 = 2131820574;
			
			public const int IQ3 = 2131820575;
			
			public const int IQ4 = 2131820576;
			
			public const int IQ5 = 2131820577;
			
			public const int IQ6 = 2131820578;
			
			public const int IQ7 = 2131820579;
			
			public const int item_description = 2131820880;
			
			public const int item_price = 2131820881;
			
			public const int item_title = 2131820882;
			
			public const int item_view_role_description = 2131820883;
			
			public const int just_choos_your = 2131820884;
			
			public const int galdarix_alert = 2131820885;
			
			public const int galdarix_email_id = 2131820886;
			
			public const int galdarix_nonble_homescreen_message1 = 2131820887;
			
			public const int galdarix_nonble_homescreen_message2 = 2131820888;
			
			public const int galdarix_services_text = 2131820889;
			
			public const int galdarix_services_text_torravio = 2131820890;
			
			public const int kastlepresence = 2131820891;
			
			public const int kastlepresence_torravio = 2131820892;
			
			public const int KA1 = 2131820582;
			
			public const int KA2 = 2131820583;
			
			public const int KA3 = 2131820584;
			
			public const int KA4 = 2131820585;
			
			public const int KA5 = 2131820586;
			
			public const int KA6 = 2131820587;
			
			public const int KA7 = 2131820588;
			
			public const int KQ1 = 2131820589;
			
			public const int KQ2 = 2131820590;
			
			public const int KQ3 = 2131820591;
			
			public const int KQ4 = 2131820592;
			
			public const int KQ5 = 2131820593;
			
			public const int KQ6 = 2131820594;
			
			public const int KQ7 = 2131820595;
			
			public const int lable_access_message = 2131820893;
			
			public const int lable_header_access = 2131820894;
			
			public const int lable_header_no_access = 2131820895;
			
			public const int lable_no_access_message = 2131820896;
			
			public const int last_updatd_on = 2131820897;
			
			public const int Last_updated = 2131820596;
			
			public const int library_name = 2131820898;
			
			public const int LiveUpdates = 2131820597;
			
			public const int liveupdates = 2131820899;
			
			public const int lobby = 2131820900;
			
			public const int LocationMsgFor12 = 2131820598;
			
			public const int LocationMsgForQ = 2131820599;
			
			public const int LocationMsgLessThanQ = 2131820600;
			
			public const int loc_send = 2131820901;
			
			public const int login_to_mykastle = 2131820902;
			
			public const int logout = 2131820903;
			
			public const int low_power_mode = 2131820904;
			
			public const int mail_us = 2131820905;
			
			public const int Mon = 2131820601;
			
			public const int material_clock_display_divider = 2131820906;
			
			public const int material_clock_toggle_content_description = 2131820907;
			
			public const int material_hour_selection = 2131820908;
			
			public const int material_hour_suffix = 2131820909;
			
			public const int material_minute_selection = 2131820910;
			
			public const int material_minute_suffix = 2131820911;
			
			public const int material_motion_easing_accelerated = 2131820912;
			
			public const int material_motion_easing_decelerated = 2131820913;
			
			public const int material_motion_easing_emphasized = 2131820914;
			
			public const int material_motion_easing_linear = 2131820915;
			
			public const int material_motion_easing_standard = 2131820916;
			
			public const int material_slider_range_end = 2131820917;
			
			public const int material_slider_range_start = 2131820918;
			
			public const int material_timepicker_am = 2131820919;
			
			public const int material_timepicker_clock_mode_description = 2131820920;
			
			public const int material_timepicker_hour = 2131820921;
			
			public const int material_timepicker_minute = 2131820922;
			
			public const int material_timepicker_pm = 2131820923;
			
			public const int material_timepicker_select_time = 2131820924;
			
			public const int material_timepicker_text_input_mode_description = 2131820925;
			
			public const int mrng_notifications = 2131820926;
			
			public const int mssguser = 2131820927;
			
			public const int mtrl_badge_numberless_content_description = 2131820928;
			
			public const int mtrl_chip_close_icon_content_description = 2131820929;
			
			public const int mtrl_exceed_max_badge_number_content_description = 2131820930;
			
			public const int mtrl_exceed_max_badge_number_suffix = 2131820931;
			
			public const int mtrl_picker_a11y_next_month = 2131820932;
			
			public const int mtrl_picker_a11y_prev_month = 2131820933;
			
			public const int mtrl_picker_announce_current_selection = 2131820934;
			
			public const int mtrl_picker_cancel = 2131820935;
			
			public const int mtrl_picker_confirm = 2131820936;
			
			public const int mtrl_picker_date_header_selected = 2131820937;
			
			public const int mtrl_picker_date_header_title = 2131820938;
			
			public const int mtrl_picker_date_header_unselected = 2131820939;
			
			public const int mtrl_picker_day_of_week_column_header = 2131820940;
			
			public const int mtrl_picker_invalid_format = 2131820941;
			
			public const int mtrl_picker_invalid_format_example = 2131820942;
			
			public const int mtrl_picker_invalid_format_use = 2131820943;
			
			public const int mtrl_picker_invalid_range = 2131820944;
			
			public const int mtrl_picker_navigate_to_year_description = 2131820945;
			
			public const int mtrl_picker_out_of_range = 2131820946;
			
			public const int mtrl_picker_range_header_only_end_selected = 2131820947;
			
			public const int mtrl_picker_range_header_only_start_selected = 2131820948;
			
			public const int mtrl_picker_range_header_selected = 2131820949;
			
			public const int mtrl_picker_range_header_title = 2131820950;
			
			public const int mtrl_picker_range_header_unselected = 2131820951;
			
			public const int mtrl_picker_save = 2131820952;
			
			public const int mtrl_picker_text_input_date_hint = 2131820953;
			
			public const int mtrl_picker_text_input_date_range_end_hint = 2131820954;
			
			public const int mtrl_picker_text_input_date_range_start_hint = 2131820955;
			
			public const int mtrl_picker_text_input_day_abbr = 2131820956;
			
			public const int mtrl_picker_text_input_month_abbr = 2131820957;
			
			public const int mtrl_picker_text_input_year_abbr = 2131820958;
			
			public const int mtrl_picker_toggle_to_calendar_input_mode = 2131820959;
			
			public const int mtrl_picker_toggle_to_day_selection = 2131820960;
			
			public const int mtrl_picker_toggle_to_text_input_mode = 2131820961;
			
			public const int mtrl_picker_toggle_to_year_selection = 2131820962;
			
			public const int myGaldarix_app = 2131820963;
			
			public const int nav_app_bar_navigate_up_description = 2131820964;
			
			public const int nav_app_bar_open_drawer_description = 2131820965;
			
			public const int near = 2131820966;
			
			public const int near_range_reader = 2131820967;
			
			public const int need_alert_pin = 2131820968;
			
			public const int need_elevator_help = 2131820969;
			
			public const int need_help = 2131820970;
			
			public const int network_conn_for_glimpse = 2131820971;
			
			public const int network_conn_unavailable = 2131820972;
			
			public const int network_connection_unavailable = 2131820973;
			
			public const int new_code = 2131820974;
			
			public const int new_fingerprint_enrolled_description = 2131820975;
			
			public const int new_temp_ping = 2131820976;
			
			public const int new_temp_ping_dual = 2131820977;
			
			public const int new_temporary_pin = 2131820978;
			
			public const int new_version_kp = 2131820979;
			
			public const int new_version_kp_torravio = 2131820980;
			
			public const int NoFloorAvailable = 2131820602;
			
			public const int NonDestinationStep1 = 2131820603;
			
			public const int NonDestinationStep2 = 2131820604;
			
			public const int NonDestinationStep3 = 2131820605;
			
			public const int NonDestinationStep4 = 2131820606;
			
			public const int NonDestinationStep5 = 2131820607;
			
			public const int no_email_client_installed = 2131820981;
			
			public const int no_space_available = 2131820982;
			
			public const int normal = 2131820983;
			
			public const int not_authorized_msg = 2131820984;
			
			public const int not_set = 2131820985;
			
			public const int notification_text = 2131820986;
			
			public const int notifications = 2131820987;
			
			public const int NotificationMsg = 2131820609;
			
			public const int NotResponded = 2131820608;
			
			public const int now_you_are_ready = 2131820988;
			
			public const int occupancy = 2131820989;
			
			public const int OccupantsStatus = 2131820610;
			
			public const int office_floor = 2131820990;
			
			public const int ok = 2131820991;
			
			public const int ok_got_it = 2131820992;
			
			public const int okay = 2131820993;
			
			public const int on_locationsvc_for_hand_free = 2131820994;
			
			public const int onedt = 2131820995;
			
			public const int only_one_device = 2131820996;
			
			public const int open_door = 2131820997;
			
			public const int open_door_alt_text = 2131820998;
			
			public const int otp_message = 2131820999;
			
			public const int outTime = 2131821000;
			
			public const int out_of_range_text = 2131821002;
			
			public const int out_of_range_desc_text = 2131821001;
			
			public const int overflow_tab_title = 2131821003;
			
			public const int parking_profile = 2131821004;
			
			public const int password = 2131821005;
			
			public const int password_description = 2131821006;
			
			public const int password_toggle_content_description = 2131821007;
			
			public const int path_password_eye = 2131821008;
			
			public const int path_password_eye_mask_strike_through = 2131821009;
			
			public const int path_password_eye_mask_visible = 2131821010;
			
			public const int path_password_strike_through = 2131821011;
			
			public const int phone_enable = 2131821012;
			
			public const int phone_number = 2131821013;
			
			public const int phone_updated_message = 2131821014;
			
			public const int pin = 2131821015;
			
			public const int pin_already_extsts = 2131821016;
			
			public const int pin_assisstance = 2131821017;
			
			public const int pin_to_access_mykastle = 2131821018;
			
			public const int pins_do_not_match = 2131821019;
			
			public const int play_video = 2131821020;
			
			public const int please_change = 2131821021;
			
			public const int please_choose_one = 2131821022;
			
			public const int please_review = 2131821023;
			
			public const int please_share_your_safety_status = 2131821024;
			
			public const int point1 = 2131821025;
			
			public const int point2 = 2131821026;
			
			public const int point3 = 2131821027;
			
			public const int points_to_remember = 2131821028;
			
			public const int PreciseLocationMsg = 2131820611;
			
			public const int preference_copied = 2131821029;
			
			public const int privacy1 = 2131821030;
			
			public const int privacy10 = 2131821031;
			
			public const int privacy11 = 2131821032;
			
			public const int privacy12 = 2131821033;
			
			public const int privacy13 = 2131821034;
			
			public const int privacy14 = 2131821035;
			
			public const int privacy15 = 2131821036;
			
			public const int privacy16 = 2131821037;
			
			public const int privacy17 = 2131821038;
			
			public const int privacy18 = 2131821039;
			
			public const int privacy19 = 2131821040;
			
			public const int privacy2 = 2131821041;
			
			public const int privacy20 = 2131821042;
			
			public const int privacy21 = 2131821043;
			
			public const int privacy3 = 2131821044;
			
			public const int privacy4 = 2131821045;
			
			public const int privacy5 = 2131821046;
			
			public const int privacy6 = 2131821047;
			
			public const int privacy7 = 2131821048;
			
			public const int privacy8 = 2131821049;
			
			public const int privacy9 = 2131821050;
			
			public const int privacy_policy = 2131821051;
			
			public const int project_id = 2131821052;
			
			public const int purchase = 2131821053;
			
			public const int purchase_done = 2131821054;
			
			public const int question_mark = 2131821055;
			
			public const int questionnairecomplete = 2131821056;
			
			public const int raise_alarm = 2131821057;
			
			public const int raise_alarm_obvemex = 2131821058;
			
			public const int ReadPhoneStateMsg = 2131820612;
			
			public const int re_register_using_sameemail = 2131821059;
			
			public const int ref_on = 2131821060;
			
			public const int register = 2131821061;
			
			public const int register_alert_later = 2131821062;
			
			public const int registered_phone_message = 2131821063;
			
			public const int Registration = 2131820613;
			
			public const int remember_your_pin = 2131821064;
			
			public const int reminder_screen_msg = 2131821065;
			
			public const int request_not_go_through = 2131821066;
			
			public const int resend_otp = 2131821067;
			
			public const int reset_pin = 2131821068;
			
			public const int resolve_emergency_message = 2131821069;
			
			public const int ResponseMsg = 2131820614;
			
			public const int ResponseTitle = 2131820615;
			
			public const int restart_bt = 2131821070;
			
			public const int restart_service = 2131821071;
			
			public const int restart_timestamp_service_button_text = 2131821072;
			
			public const int running_version = 2131821073;
			
			public const int SafetyStatus = 2131820616;
			
			public const int samefloor_errormsg = 2131821074;
			
			public const int Sat = 2131820617;
			
			public const int save = 2131821075;
			
			public const int Savebattery = 2131820618;
			
			public const int saved_success = 2131821076;
			
			public const int search = 2131821077;
			
			public const int search_menu_title = 2131821078;
			
			public const int search_space_name = 2131821079;
			
			public const int seconds = 2131821080;
			
			public const int select_building = 2131821081;
			
			public const int select_country_code = 2131821082;
			
			public const int select_curr_floor = 2131821083;
			
			public const int select_dest = 2131821085;
			
			public const int select_dest_floor = 2131821086;
			
			public const int select_default_floor = 2131821084;
			
			public const int select_floor = 2131821087;
			
			public const int send_galdarix_alert = 2131821088;
			
			public const int send_now = 2131821089;
			
			public const int send_the_truble_shooting_report = 2131821090;
			
			public const int service_started = 2131821091;
			
			public const int set_elevator_preference = 2131821092;
			
			public const int set_favourite = 2131821093;
			
			public const int set_pin = 2131821094;
			
			public const int set_pin_message = 2131821095;
			
			public const int setdigital = 2131821096;
			
			public const int share_safety_status = 2131821097;
			
			public const int shooter_inside = 2131821098;
			
			public const int shooter_outside = 2131821099;
			
			public const int sign_in = 2131821100;
			
			public const int skip_tutorial = 2131821101;
			
			public const int sound = 2131821102;
			
			public const int spacename = 2131821103;
			
			public const int start = 2131821104;
			
			public const int start_over = 2131821105;
			
			public const int status_bar_notification_info_overflow = 2131821106;
			
			public const int Step1 = 2131820619;
			
			public const int step1_message = 2131821107;
			
			public const int step1_new_number = 2131821108;
			
			public const int Step2 = 2131820620;
			
			public const int step2_message = 2131821109;
			
			public const int Step3 = 2131820621;
			
			public const int stop_service = 2131821110;
			
			public const int stop_timestamp_service_button_text = 2131821111;
			
			public const int summary_collapsed_preference_list = 2131821112;
			
			public const int Sun = 2131820622;
			
			public const int swipe = 2131821113;
			
			public const int switch_mobile_bluetooth = 2131821114;
			
			public const int switch_mobile_bluetooth_elev = 2131821115;
			
			public const int system_administrator_access = 2131821116;
			
			public const int take_elevator = 2131821117;
			
			public const int tap_door_settings = 2131821120;
			
			public const int tap_to_menu = 2131821121;
			
			public const int tap_to_refresh = 2131821122;
			
			public const int tapServic = 2131821118;
			
			public const int tapToUnlock = 2131821119;
			
			public const int temp_pin_expired = 2131821123;
			
			public const int temp_pin_expired_Dual = 2131821124;
			
			public const int temp_pin_for_this_email = 2131821125;
			
			public const int temp_pin_not_matched_remaining = 2131821126;
			
			public const int temp_pin_not_matched_remaining_WithDual = 2131821127;
			
			public const int temp_pin_sent_to_email = 2131821128;
			
			public const int temporary_PIN = 2131821129;
			
			public const int temporary_pin_doesnt_match = 2131821130;
			
			public const int terms_and_condition = 2131821131;
			
			public const int terms_conditions = 2131821132;
			
			public const int text = 2131821133;
			
			public const int Thanks_for = 2131820623;
			
			public const int Thanks_for_torravio = 2131820624;
			
			public const int threedt = 2131821134;
			
			public const int through_this_alert = 2131821135;
			
			public const int Thu = 2131820625;
			
			public const int timeZoneChangeMsg = 2131821136;
			
			public const int too_many_incorrect_attempts = 2131821137;
			
			public const int too_many_incorrect_attempts_rem = 2131821138;
			
			public const int too_many_incorrect_attempts_rem_dualPIN = 2131821139;
			
			public const int touch_continue = 2131821140;
			
			public const int touchless_elevator = 2131821141;
			
			public const int try_again = 2131821142;
			
			public const int Tue = 2131820626;
			
			public const int twentysix = 2131821143;
			
			public const int twodt = 2131821144;
			
			public const int txtEnter_Temporary_PIN = 2131821145;
			
			public const int txtNodigitalkeyinapp = 2131821146;
			
			public const int txtSettingCoach = 2131821147;
			
			public const int txtTemporary_Pin = 2131821148;
			
			public const int txtTerms = 2131821149;
			
			public const int txt_imp_document = 2131821150;
			
			public const int txt_imp_document1 = 2131821151;
			
			public const int txt_live_updates = 2131821152;
			
			public const int txtaddnewdigitalkeys = 2131821153;
			
			public const int txtbuildingaddress = 2131821154;
			
			public const int txtdigitalkeyinapp = 2131821155;
			
			public const int unlockDoor = 2131821156;
			
			public const int unlocking_door = 2131821157;
			
			public const int unregister_register_confirmation = 2131821158;
			
			public const int UpdatePhoneNo = 2131820627;
			
			public const int Updated_Eula_Text_header = 2131820628;
			
			public const int update_number = 2131821159;
			
			public const int update_phone_message = 2131821160;
			
			public const int update_readers = 2131821161;
			
			public const int UseDevice = 2131820629;
			
			public const int us_code = 2131821162;
			
			public const int use_fingerprint_in_future = 2131821163;
			
			public const int use_fingerprint_to_authenticate_key = 2131821164;
			
			public const int use_fingerprint_to_authenticate_title = 2131821165;
			
			public const int use_password = 2131821166;
			
			public const int use_this_for = 2131821167;
			
			public const int use_your_phone = 2131821168;
			
			public const int v7_preference_off = 2131821169;
			
			public const int v7_preference_on = 2131821170;
			
			public const int valid_otp_exists = 2131821171;
			
			public const int VerifyPhone = 2131820630;
			
			public const int version = 2131821172;
			
			public const int version_name = 2131821173;
			
			public const int vibrate = 2131821174;
			
			public const int video_title = 2131821175;
			
			public const int view_your_list = 2131821176;
			
			public const int Wed = 2131820631;
			
			public const int we_have_sent = 2131821177;
			
			public const int welcome = 2131821178;
			
			public const int workDays = 2131821179;
			
			public const int workHours = 2131821180;
			
			public const int you_can_view = 2131821181;
			
			public const int you_walk = 2131821182;
			
			public const int your_choice = 2131821183;
			
			public const int _back = 2131820632;
			
			public const int _continue = 2131820633;
			
			public const int _galdarix_systems = 2131820634;
			
			public const int _galdarix_systems_torravio = 2131820635;
			
			public const int _mobile = 2131820636;
			
			public const int _newdevice = 2131820637;
			
			public const int _pin = 2131820638;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
