#pragma warning disable 1591

namespace quabeRa
{
	/// <summary>
	/// Helper classes that expose any resources in the application.
	/// </summary>
	public partial class Resource
	{
		
		public partial class Drawable
		{
			
			// aapt resource value: 0x7f070006
			public const int abc_ab_share_pack_mtrl_alpha = 2131230726;
			
			// aapt resource value: 0x7f070007
			public const int abc_action_bar_item_background_material = 2131230727;
			
			// aapt resource value: 0x7f070008
			public const int abc_btn_borderless_material = 2131230728;
			
			// aapt resource value: 0x7f070009
			public const int abc_btn_check_material = 2131230729;
			
			// aapt resource value: 0x7f07000a
			public const int abc_btn_check_material_anim = 2131230730;
			
			// aapt resource value: 0x7f07000b
			public const int abc_btn_check_to_on_mtrl_000 = 2131230731;
			
			// aapt resource value: 0x7f07000c
			public const int abc_btn_check_to_on_mtrl_015 = 2131230732;
			
			// aapt resource value: 0x7f07000d
			public const int abc_btn_colored_material = 2131230733;
			
			// aapt resource value: 0x7f07000e
			public const int abc_btn_default_mtrl_shape = 2131230734;
			
			// aapt resource value: 0x7f07000f
			public const int abc_btn_radio_material = 2131230735;
			
			// aapt resource value: 0x7f070010
			public const int abc_btn_radio_material_anim = 2131230736;
			
			// aapt resource value: 0x7f070011
			public const int abc_btn_radio_to_on_mtrl_000 = 2131230737;
			
			// aapt resource value: 0x7f070012
			public const int abc_btn_radio_to_on_mtrl_015 = 2131230738;
			
			// aapt resource value: 0x7f070013
			public const int abc_btn_switch_to_on_mtrl_00001 = 2131230739;
			
			// aapt resource value: 0x7f070014
			public const int abc_btn_switch_to_on_mtrl_00012 = 2131230740;
			
			// aapt resource value: 0x7f070015
			public const int abc_cab_background_internal_bg = 2131230741;
			
			// aapt resource value: 0x7f070016
			public const int abc_cab_background_top_material = 2131230742;
			
			// aapt resource value: 0x7f070017
			public const int abc_cab_background_top_mtrl_alpha = 2131230743;
			
			// aapt resource value: 0x7f070018
			public const int abc_control_background_material = 2131230744;
			
			// aapt resource value: 0x7f070019
			public const int abc_dialog_material_background = 2131230745;
			
			// aapt resource value: 0x7f07001a
			public const int abc_edit_text_material = 2131230746;
			
			// aapt resource value: 0x7f07001b
			public const int abc_ic_ab_back_material = 2131230747;
			
			// aapt resource value: 0x7f07001c
			public const int abc_ic_arrow_drop_right_black_24dp = 2131230748;
			
			// aapt resource value: 0x7f07001d
			public const int abc_ic_clear_material = 2131230749;
			
			// aapt resource value: 0x7f07001e
			public const int abc_ic_commit_search_api_mtrl_alpha = 2131230750;
			
			// aapt resource value: 0x7f07001f
			public const int abc_ic_go_search_api_material = 2131230751;
			
			// aapt resource value: 0x7f070020
			public const int abc_ic_menu_copy_mtrl_am_alpha = 2131230752;
			
			// aapt resource value: 0x7f070021
			public const int abc_ic_menu_cut_mtrl_alpha = 2131230753;
			
			// aapt resource value: 0x7f070022
			public const int abc_ic_menu_overflow_material = 2131230754;
			
			// aapt resource value: 0x7f070023
			public const int abc_ic_menu_paste_mtrl_am_alpha = 2131230755;
			
			// aapt resource value: 0x7f070024
			public const int abc_ic_menu_selectall_mtrl_alpha = 2131230756;
			
			// aapt resource value: 0x7f070025
			public const int abc_ic_menu_share_mtrl_alpha = 2131230757;
			
			// aapt resource value: 0x7f070026
			public const int abc_ic_search_api_material = 2131230758;
			
			// aapt resource value: 0x7f070027
			public const int abc_ic_voice_search_api_material = 2131230759;
			
			// aapt resource value: 0x7f070028
			public const int abc_item_background_holo_dark = 2131230760;
			
			// aapt resource value: 0x7f070029
			public const int abc_item_background_holo_light = 2131230761;
			
			// aapt resource value: 0x7f07002a
			public const int abc_list_divider_material = 2131230762;
			
			// aapt resource value: 0x7f07002b
			public const int abc_list_divider_mtrl_alpha = 2131230763;
			
			// aapt resource value: 0x7f07002c
			public const int abc_list_focused_holo = 2131230764;
			
			// aapt resource value: 0x7f07002d
			public const int abc_list_longpressed_holo = 2131230765;
			
			// aapt resource value: 0x7f07002e
			public const int abc_list_pressed_holo_dark = 2131230766;
			
			// aapt resource value: 0x7f07002f
			public const int abc_list_pressed_holo_light = 2131230767;
			
			// aapt resource value: 0x7f070030
			public const int abc_list_selector_background_transition_holo_dark = 2131230768;
			
			// aapt resource value: 0x7f070031
			public const int abc_list_selector_background_transition_holo_light = 2131230769;
			
			// aapt resource value: 0x7f070032
			public const int abc_list_selector_disabled_holo_dark = 2131230770;
			
			// aapt resource value: 0x7f070033
			public const int abc_list_selector_disabled_holo_light = 2131230771;
			
			// aapt resource value: 0x7f070034
			public const int abc_list_selector_holo_dark = 2131230772;
			
			// aapt resource value: 0x7f070035
			public const int abc_list_selector_holo_light = 2131230773;
			
			// aapt resource value: 0x7f070036
			public const int abc_menu_hardkey_panel_mtrl_mult = 2131230774;
			
			// aapt resource value: 0x7f070037
			public const int abc_popup_background_mtrl_mult = 2131230775;
			
			// aapt resource value: 0x7f070038
			public const int abc_ratingbar_indicator_material = 2131230776;
			
			// aapt resource value: 0x7f070039
			public const int abc_ratingbar_material = 2131230777;
			
			// aapt resource value: 0x7f07003a
			public const int abc_ratingbar_small_material = 2131230778;
			
			// aapt resource value: 0x7f07003b
			public const int abc_scrubber_control_off_mtrl_alpha = 2131230779;
			
			// aapt resource value: 0x7f07003c
			public const int abc_scrubber_control_to_pressed_mtrl_000 = 2131230780;
			
			// aapt resource value: 0x7f07003d
			public const int abc_scrubber_control_to_pressed_mtrl_005 = 2131230781;
			
			// aapt resource value: 0x7f07003e
			public const int abc_scrubber_primary_mtrl_alpha = 2131230782;
			
			// aapt resource value: 0x7f07003f
			public const int abc_scrubber_track_mtrl_alpha = 2131230783;
			
			// aapt resource value: 0x7f070040
			public const int abc_seekbar_thumb_material = 2131230784;
			
			// aapt resource value: 0x7f070041
			public const int abc_seekbar_tick_mark_material = 2131230785;
			
			// aapt resource value: 0x7f070042
			public const int abc_seekbar_track_material = 2131230786;
			
			// aapt resource value: 0x7f070043
			public const int abc_spinner_mtrl_am_alpha = 2131230787;
			
			// aapt resource value: 0x7f070044
			public const int abc_spinner_textfield_background_material = 2131230788;
			
			// aapt resource value: 0x7f070045
			public const int abc_star_black_48dp = 2131230789;
			
			// aapt resource value: 0x7f070046
			public const int abc_star_half_black_48dp = 2131230790;
			
			// aapt resource value: 0x7f070047
			public const int abc_switch_thumb_material = 2131230791;
			
			// aapt resource value: 0x7f070048
			public const int abc_switch_track_mtrl_alpha = 2131230792;
			
			// aapt resource value: 0x7f070049
			public const int abc_tab_indicator_material = 2131230793;
			
			// aapt resource value: 0x7f07004a
			public const int abc_tab_indicator_mtrl_alpha = 2131230794;
			
			// aapt resource value: 0x7f07004f
			public const int abc_textfield_activated_mtrl_alpha = 2131230799;
			
			// aapt resource value: 0x7f070050
			public const int abc_textfield_default_mtrl_alpha = 2131230800;
			
			// aapt resource value: 0x7f070051
			public const int abc_textfield_search_activated_mtrl_alpha = 2131230801;
			
			// aapt resource value: 0x7f070052
			public const int abc_textfield_search_default_mtrl_alpha = 2131230802;
			
			// aapt resource value: 0x7f070053
			public const int abc_textfield_search_material = 2131230803;
			
			// aapt resource value: 0x7f07004b
			public const int abc_text_cursor_material = 2131230795;
			
			// aapt resource value: 0x7f07004c
			public const int abc_text_select_handle_left_mtrl = 2131230796;
			
			// aapt resource value: 0x7f07004d
			public const int abc_text_select_handle_middle_mtrl = 2131230797;
			
			// aapt resource value: 0x7f07004e
			public const int abc_text_select_handle_right_mtrl = 2131230798;
			
			// aapt resource value: 0x7f070054
			public const int abc_vector_test = 2131230804;
			
			// aapt resource value: 0x7f070055
			public const int aboutBtn_bg = 2131230805;
			
			// aapt resource value: 0x7f070056
			public const int active_alert = 2131230806;
			
			// aapt resource value: 0x7f070057
			public const int AddFavBackground = 2131230807;
			
			// aapt resource value: 0x7f07005f
			public const int AlertDisable = 2131230815;
			
			// aapt resource value: 0x7f070060
			public const int alerts_icon = 2131230816;
			
			// aapt resource value: 0x7f070061
			public const int alerts_icon_completed = 2131230817;
			
			// aapt resource value: 0x7f070062
			public const int alerts_icon_selected = 2131230818;
			
			// aapt resource value: 0x7f070058
			public const int alert_disable = 2131230808;
			
			// aapt resource value: 0x7f070059
			public const int Alert_disabled_2 = 2131230809;
			
			// aapt resource value: 0x7f07005a
			public const int alert_icon_2 = 2131230810;
			
			// aapt resource value: 0x7f07005b
			public const int alert_sending_icon = 2131230811;
			
			// aapt resource value: 0x7f07005c
			public const int alert_sent_icon = 2131230812;
			
			// aapt resource value: 0x7f07005d
			public const int alert_sent_image = 2131230813;
			
			// aapt resource value: 0x7f07005e
			public const int alert_top = 2131230814;
			
			// aapt resource value: 0x7f070063
			public const int alrt_backfround = 2131230819;
			
			// aapt resource value: 0x7f070064
			public const int appicon = 2131230820;
			
			// aapt resource value: 0x7f070065
			public const int appiconjbg = 2131230821;
			
			// aapt resource value: 0x7f070066
			public const int arrow = 2131230822;
			
			// aapt resource value: 0x7f070067
			public const int arrow_drop_down_1 = 2131230823;
			
			// aapt resource value: 0x7f070068
			public const int arrow_drop_down_24px = 2131230824;
			
			// aapt resource value: 0x7f070069
			public const int arrow_slider = 2131230825;
			
			// aapt resource value: 0x7f07006a
			public const int arrow_up = 2131230826;
			
			// aapt resource value: 0x7f07006b
			public const int avd_hide_password = 2131230827;
			
			// aapt resource value: 0x7f07006c
			public const int avd_show_password = 2131230828;
			
			// aapt resource value: 0x7f07006d
			public const int banner_background = 2131230829;
			
			// aapt resource value: 0x7f07006e
			public const int bg = 2131230830;
			
			// aapt resource value: 0x7f070078
			public const int bgdrop = 2131230840;
			
			// aapt resource value: 0x7f07006f
			public const int bg_btn = 2131230831;
			
			// aapt resource value: 0x7f070070
			public const int bg_calluser = 2131230832;
			
			// aapt resource value: 0x7f070071
			public const int bg_error = 2131230833;
			
			// aapt resource value: 0x7f070072
			public const int bg_lock = 2131230834;
			
			// aapt resource value: 0x7f070073
			public const int bg_messageuser = 2131230835;
			
			// aapt resource value: 0x7f070074
			public const int bg_tile_blue = 2131230836;
			
			// aapt resource value: 0x7f070075
			public const int bg_tile_gray = 2131230837;
			
			// aapt resource value: 0x7f070076
			public const int bg_tile_green = 2131230838;
			
			// aapt resource value: 0x7f070077
			public const int bg_unlock = 2131230839;
			
			// aapt resource value: 0x7f070079
			public const int black_bg = 2131230841;
			
			// aapt resource value: 0x7f07007e
			public const int bluebuttonfinal = 2131230846;
			
			// aapt resource value: 0x7f07007f
			public const int bluebuttonlayout = 2131230847;
			
			// aapt resource value: 0x7f070080
			public const int bluebuttonlayoutjbg = 2131230848;
			
			// aapt resource value: 0x7f070081
			public const int bluecoachBackground = 2131230849;
			
			// aapt resource value: 0x7f07007a
			public const int blue_card = 2131230842;
			
			// aapt resource value: 0x7f07007b
			public const int blue_card_coach = 2131230843;
			
			// aapt resource value: 0x7f07007c
			public const int blue_card_coach1 = 2131230844;
			
			// aapt resource value: 0x7f07007d
			public const int blue_tile_2 = 2131230845;
			
			// aapt resource value: 0x7f070082
			public const int border = 2131230850;
			
			// aapt resource value: 0x7f070083
			public const int borderRound = 2131230851;
			
			// aapt resource value: 0x7f070084
			public const int borderwithgray = 2131230852;
			
			// aapt resource value: 0x7f070085
			public const int bottom_border = 2131230853;
			
			// aapt resource value: 0x7f070086
			public const int bottom_red_border = 2131230854;
			
			// aapt resource value: 0x7f070087
			public const int btn_call = 2131230855;
			
			// aapt resource value: 0x7f070088
			public const int btn_call_user = 2131230856;
			
			// aapt resource value: 0x7f070089
			public const int btn_checkbox_checked_mtrl = 2131230857;
			
			// aapt resource value: 0x7f07008a
			public const int btn_checkbox_checked_to_unchecked_mtrl_animation = 2131230858;
			
			// aapt resource value: 0x7f07008b
			public const int btn_checkbox_unchecked_mtrl = 2131230859;
			
			// aapt resource value: 0x7f07008c
			public const int btn_checkbox_unchecked_to_checked_mtrl_animation = 2131230860;
			
			// aapt resource value: 0x7f07008d
			public const int btn_disable = 2131230861;
			
			// aapt resource value: 0x7f07008e
			public const int btn_email = 2131230862;
			
			// aapt resource value: 0x7f07008f
			public const int btn_greybckground = 2131230863;
			
			// aapt resource value: 0x7f070090
			public const int btn_message = 2131230864;
			
			// aapt resource value: 0x7f070091
			public const int btn_message_user = 2131230865;
			
			// aapt resource value: 0x7f070092
			public const int btn_radio_off_mtrl = 2131230866;
			
			// aapt resource value: 0x7f070093
			public const int btn_radio_off_to_on_mtrl_animation = 2131230867;
			
			// aapt resource value: 0x7f070094
			public const int btn_radio_on_mtrl = 2131230868;
			
			// aapt resource value: 0x7f070095
			public const int btn_radio_on_to_off_mtrl_animation = 2131230869;
			
			// aapt resource value: 0x7f070096
			public const int btn_red = 2131230870;
			
			// aapt resource value: 0x7f070097
			public const int btn_register = 2131230871;
			
			// aapt resource value: 0x7f070098
			public const int bubble = 2131230872;
			
			// aapt resource value: 0x7f07009b
			public const int buttonbg = 2131230875;
			
			// aapt resource value: 0x7f070099
			public const int button_border = 2131230873;
			
			// aapt resource value: 0x7f07009a
			public const int button_white = 2131230874;
			
			// aapt resource value: 0x7f07009c
			public const int CancelButtonBackground = 2131230876;
			
			// aapt resource value: 0x7f07009f
			public const int @checked = 2131230879;
			
			// aapt resource value: 0x7f07009d
			public const int check_circle = 2131230877;
			
			// aapt resource value: 0x7f07009e
			public const int check_icon = 2131230878;
			
			// aapt resource value: 0x7f0700a0
			public const int Circle = 2131230880;
			
			// aapt resource value: 0x7f0700a1
			public const int circle_small = 2131230881;
			
			// aapt resource value: 0x7f0700a2
			public const int circular_image = 2131230882;
			
			// aapt resource value: 0x7f0700a3
			public const int close = 2131230883;
			
			// aapt resource value: 0x7f0700a4
			public const int close1 = 2131230884;
			
			// aapt resource value: 0x7f0700a5
			public const int close_icon = 2131230885;
			
			// aapt resource value: 0x7f0700ad
			public const int coachmark_circle = 2131230893;
			
			// aapt resource value: 0x7f0700a6
			public const int coach_arrow01 = 2131230886;
			
			// aapt resource value: 0x7f0700a7
			public const int coach_arrow02 = 2131230887;
			
			// aapt resource value: 0x7f0700a8
			public const int coach_arrow03 = 2131230888;
			
			// aapt resource value: 0x7f0700a9
			public const int coach_arrow04 = 2131230889;
			
			// aapt resource value: 0x7f0700aa
			public const int coach_arrow05 = 2131230890;
			
			// aapt resource value: 0x7f0700ab
			public const int coach_home = 2131230891;
			
			// aapt resource value: 0x7f0700ac
			public const int coach_setting = 2131230892;
			
			// aapt resource value: 0x7f0700ae
			public const int common_full_open_on_phone = 2131230894;
			
			// aapt resource value: 0x7f0700af
			public const int common_google_signin_btn_icon_dark = 2131230895;
			
			// aapt resource value: 0x7f0700b0
			public const int common_google_signin_btn_icon_dark_focused = 2131230896;
			
			// aapt resource value: 0x7f0700b1
			public const int common_google_signin_btn_icon_dark_normal = 2131230897;
			
			// aapt resource value: 0x7f0700b2
			public const int common_google_signin_btn_icon_dark_normal_background = 2131230898;
			
			// aapt resource value: 0x7f0700b3
			public const int common_google_signin_btn_icon_disabled = 2131230899;
			
			// aapt resource value: 0x7f0700b4
			public const int common_google_signin_btn_icon_light = 2131230900;
			
			// aapt resource value: 0x7f0700b5
			public const int common_google_signin_btn_icon_light_focused = 2131230901;
			
			// aapt resource value: 0x7f0700b6
			public const int common_google_signin_btn_icon_light_normal = 2131230902;
			
			// aapt resource value: 0x7f0700b7
			public const int common_google_signin_btn_icon_light_normal_background = 2131230903;
			
			// aapt resource value: 0x7f0700b8
			public const int common_google_signin_btn_text_dark = 2131230904;
			
			// aapt resource value: 0x7f0700b9
			public const int common_google_signin_btn_text_dark_focused = 2131230905;
			
			// aapt resource value: 0x7f0700ba
			public const int common_google_signin_btn_text_dark_normal = 2131230906;
			
			// aapt resource value: 0x7f0700bb
			public const int common_google_signin_btn_text_dark_normal_background = 2131230907;
			
			// aapt resource value: 0x7f0700bc
			public const int common_google_signin_btn_text_disabled = 2131230908;
			
			// aapt resource value: 0x7f0700bd
			public const int common_google_signin_btn_text_light = 2131230909;
			
			// aapt resource value: 0x7f0700be
			public const int common_google_signin_btn_text_light_focused = 2131230910;
			
			// aapt resource value: 0x7f0700bf
			public const int common_google_signin_btn_text_light_normal = 2131230911;
			
			// aapt resource value: 0x7f0700c0
			public const int common_google_signin_btn_text_light_normal_background = 2131230912;
			
			// aapt resource value: 0x7f0700c1
			public const int covidgreenbg = 2131230913;
			
			// aapt resource value: 0x7f0700c2
			public const int custom_thumb = 2131230914;
			
			// aapt resource value: 0x7f0700c3
			public const int custom_track = 2131230915;
			
			// aapt resource value: 0x7f0700c5
			public const int darkbg = 2131230917;
			
			// aapt resource value: 0x7f0700c6
			public const int darkbg_Obvemex = 2131230918;
			
			// aapt resource value: 0x7f0700c4
			public const int dark_card = 2131230916;
			
			// aapt resource value: 0x7f0700c8
			public const int dashedBorder = 2131230920;
			
			// aapt resource value: 0x7f0700c7
			public const int dashed_border = 2131230919;
			
			// aapt resource value: 0x7f0700c9
			public const int date_bg = 2131230921;
			
			// aapt resource value: 0x7f0700ca
			public const int delete = 2131230922;
			
			// aapt resource value: 0x7f0700cb
			public const int design_fab_background = 2131230923;
			
			// aapt resource value: 0x7f0700cc
			public const int design_ic_visibility = 2131230924;
			
			// aapt resource value: 0x7f0700cd
			public const int design_ic_visibility_off = 2131230925;
			
			// aapt resource value: 0x7f0700ce
			public const int design_password_eye = 2131230926;
			
			// aapt resource value: 0x7f0700cf
			public const int design_snackbar_background = 2131230927;
			
			// aapt resource value: 0x7f0700d0
			public const int details_icon = 2131230928;
			
			// aapt resource value: 0x7f0700d1
			public const int details_icon_completed = 2131230929;
			
			// aapt resource value: 0x7f0700d2
			public const int details_icon_selected = 2131230930;
			
			// aapt resource value: 0x7f0700d3
			public const int device_icon = 2131230931;
			
			// aapt resource value: 0x7f0700d4
			public const int device_icon_galdarix = 2131230932;
			
			// aapt resource value: 0x7f0700d5
			public const int device_icon_transparent = 2131230933;
			
			// aapt resource value: 0x7f0700d6
			public const int dialog_background_material = 2131230934;
			
			// aapt resource value: 0x7f0700d7
			public const int DisableButtonWithRoundedCorner = 2131230935;
			
			// aapt resource value: 0x7f0700d8
			public const int DisableButtonWithRoundedCornerBlue = 2131230936;
			
			// aapt resource value: 0x7f0700d9
			public const int DisabledButtonBackground = 2131230937;
			
			// aapt resource value: 0x7f0700da
			public const int done = 2131230938;
			
			// aapt resource value: 0x7f0700db
			public const int downarrow = 2131230939;
			
			// aapt resource value: 0x7f0700dc
			public const int edit = 2131230940;
			
			// aapt resource value: 0x7f0700dd
			public const int EditTextLayoutBorderOnFocus = 2131230941;
			
			// aapt resource value: 0x7f0700de
			public const int elevator_preferences_dropdown = 2131230942;
			
			// aapt resource value: 0x7f0700e0
			public const int email = 2131230944;
			
			// aapt resource value: 0x7f0700e1
			public const int EmergencyPopup_border = 2131230945;
			
			// aapt resource value: 0x7f0700df
			public const int em_ic_lock = 2131230943;
			
			// aapt resource value: 0x7f0700e2
			public const int EnableButtonWithRoundedCorner = 2131230946;
			
			// aapt resource value: 0x7f0700e3
			public const int EnableButtonWithRoundedCornerBlue = 2131230947;
			
			// aapt resource value: 0x7f0700e4
			public const int error24px = 2131230948;
			
			// aapt resource value: 0x7f0700e6
			public const int ErrorMsgBgButton = 2131230950;
			
			// aapt resource value: 0x7f0700e5
			public const int error_24px = 2131230949;
			
			// aapt resource value: 0x7f0700e7
			public const int exit_button = 2131230951;
			
			// aapt resource value: 0x7f0700e8
			public const int fingerprint_dialog_error = 2131230952;
			
			// aapt resource value: 0x7f0700e9
			public const int fingerprint_dialog_fp_icon = 2131230953;
			
			// aapt resource value: 0x7f0700ea
			public const int fingerprint_green = 2131230954;
			
			// aapt resource value: 0x7f0700eb
			public const int fingerprint_red = 2131230955;
			
			// aapt resource value: 0x7f0700ec
			public const int fitness_inside = 2131230956;
			
			// aapt resource value: 0x7f0700ed
			public const int generic = 2131230957;
			
			// aapt resource value: 0x7f0700ee
			public const int generic_glimpse = 2131230958;
			
			// aapt resource value: 0x7f0700ef
			public const int Glimpse = 2131230959;
			
			// aapt resource value: 0x7f0700f1
			public const int GlimpseBackground = 2131230961;
			
			// aapt resource value: 0x7f0700f0
			public const int Glimpse_home = 2131230960;
			
			// aapt resource value: 0x7f0700f2
			public const int googleg_disabled_color_18 = 2131230962;
			
			// aapt resource value: 0x7f0700f3
			public const int googleg_standard_color_18 = 2131230963;
			
			// aapt resource value: 0x7f0700f4
			public const int googleplay_badge = 2131230964;
			
			// aapt resource value: 0x7f0700f9
			public const int greenButton = 2131230969;
			
			// aapt resource value: 0x7f0700f5
			public const int green_bubble = 2131230965;
			
			// aapt resource value: 0x7f0700f6
			public const int green_card = 2131230966;
			
			// aapt resource value: 0x7f0700f7
			public const int green_dot = 2131230967;
			
			// aapt resource value: 0x7f0700f8
			public const int green_tile_2 = 2131230968;
			
			// aapt resource value: 0x7f0700fd
			public const int greybuttonlayout = 2131230973;
			
			// aapt resource value: 0x7f0700fe
			public const int GreyGlimpseBackground = 2131230974;
			
			// aapt resource value: 0x7f0700fa
			public const int grey_alert = 2131230970;
			
			// aapt resource value: 0x7f0700fb
			public const int grey_card = 2131230971;
			
			// aapt resource value: 0x7f0700fc
			public const int grey_tile_2 = 2131230972;
			
			// aapt resource value: 0x7f0700ff
			public const int h_line = 2131230975;
			
			// aapt resource value: 0x7f0701f5
			public const int icon = 2131231221;
			
			// aapt resource value: 0x7f0701fb
			public const int IconContainerBorderBackground = 2131231227;
			
			// aapt resource value: 0x7f0701f6
			public const int icon_alert_banner = 2131231222;
			
			// aapt resource value: 0x7f0701f7
			public const int icon_camera = 2131231223;
			
			// aapt resource value: 0x7f0701f8
			public const int Icon_elevator = 2131231224;
			
			// aapt resource value: 0x7f0701f9
			public const int icon_fitness = 2131231225;
			
			// aapt resource value: 0x7f0701fa
			public const int icon_lock_2 = 2131231226;
			
			// aapt resource value: 0x7f070100
			public const int ic_about = 2131230976;
			
			// aapt resource value: 0x7f070101
			public const int ic_action_restart_timer = 2131230977;
			
			// aapt resource value: 0x7f070104
			public const int ic_activeshooter = 2131230980;
			
			// aapt resource value: 0x7f070102
			public const int ic_active_shooter = 2131230978;
			
			// aapt resource value: 0x7f070103
			public const int ic_active_shooter_bot = 2131230979;
			
			// aapt resource value: 0x7f070105
			public const int ic_activity = 2131230981;
			
			// aapt resource value: 0x7f070106
			public const int ic_add = 2131230982;
			
			// aapt resource value: 0x7f070108
			public const int ic_addpersonnel = 2131230984;
			
			// aapt resource value: 0x7f070107
			public const int ic_add_picture = 2131230983;
			
			// aapt resource value: 0x7f070109
			public const int ic_advance_settings = 2131230985;
			
			// aapt resource value: 0x7f07010a
			public const int ic_alarm = 2131230986;
			
			// aapt resource value: 0x7f07010b
			public const int ic_appsetting = 2131230987;
			
			// aapt resource value: 0x7f07010c
			public const int ic_arrow = 2131230988;
			
			// aapt resource value: 0x7f07010d
			public const int ic_arrow_2 = 2131230989;
			
			// aapt resource value: 0x7f07010e
			public const int ic_arrow_active = 2131230990;
			
			// aapt resource value: 0x7f07010f
			public const int ic_arrow_d = 2131230991;
			
			// aapt resource value: 0x7f070110
			public const int ic_arrow_down_24dp = 2131230992;
			
			// aapt resource value: 0x7f070111
			public const int ic_arrow_menu = 2131230993;
			
			// aapt resource value: 0x7f070112
			public const int ic_arrow_menu2 = 2131230994;
			
			// aapt resource value: 0x7f070114
			public const int ic_assmall = 2131230996;
			
			// aapt resource value: 0x7f070113
			public const int ic_as_confirm = 2131230995;
			
			// aapt resource value: 0x7f070115
			public const int ic_authorizevisitor = 2131230997;
			
			// aapt resource value: 0x7f070116
			public const int ic_avatar = 2131230998;
			
			// aapt resource value: 0x7f070117
			public const int ic_back = 2131230999;
			
			// aapt resource value: 0x7f070118
			public const int ic_back_1 = 2131231000;
			
			// aapt resource value: 0x7f070119
			public const int ic_back_arrow = 2131231001;
			
			// aapt resource value: 0x7f07011a
			public const int ic_bg = 2131231002;
			
			// aapt resource value: 0x7f07011b
			public const int ic_bluetooth = 2131231003;
			
			// aapt resource value: 0x7f07011c
			public const int ic_bluetooth_2 = 2131231004;
			
			// aapt resource value: 0x7f07011d
			public const int ic_bluetooth_popup = 2131231005;
			
			// aapt resource value: 0x7f07011e
			public const int ic_call = 2131231006;
			
			// aapt resource value: 0x7f07011f
			public const int ic_call_1 = 2131231007;
			
			// aapt resource value: 0x7f070120
			public const int ic_call_user = 2131231008;
			
			// aapt resource value: 0x7f070121
			public const int ic_camera = 2131231009;
			
			// aapt resource value: 0x7f070122
			public const int ic_camera_icon = 2131231010;
			
			// aapt resource value: 0x7f070123
			public const int ic_cancelAlertPopup = 2131231011;
			
			// aapt resource value: 0x7f070124
			public const int ic_changepin = 2131231012;
			
			// aapt resource value: 0x7f070125
			public const int ic_check = 2131231013;
			
			// aapt resource value: 0x7f070127
			public const int ic_checkbox = 2131231015;
			
			// aapt resource value: 0x7f070126
			public const int ic_check_box = 2131231014;
			
			// aapt resource value: 0x7f070128
			public const int ic_clock_black_24dp = 2131231016;
			
			// aapt resource value: 0x7f070129
			public const int ic_close = 2131231017;
			
			// aapt resource value: 0x7f07012a
			public const int ic_close_banner = 2131231018;
			
			// aapt resource value: 0x7f07012b
			public const int ic_close_banner_green = 2131231019;
			
			// aapt resource value: 0x7f07012c
			public const int ic_close_green = 2131231020;
			
			// aapt resource value: 0x7f07012d
			public const int ic_contact = 2131231021;
			
			// aapt resource value: 0x7f07012f
			public const int ic_contactkastle = 2131231023;
			
			// aapt resource value: 0x7f07012e
			public const int ic_contact_1 = 2131231022;
			
			// aapt resource value: 0x7f070130
			public const int ic_controldoor = 2131231024;
			
			// aapt resource value: 0x7f070131
			public const int ic_copyright = 2131231025;
			
			// aapt resource value: 0x7f070132
			public const int ic_ddor = 2131231026;
			
			// aapt resource value: 0x7f070133
			public const int ic_digitalkey = 2131231027;
			
			// aapt resource value: 0x7f070134
			public const int ic_directory = 2131231028;
			
			// aapt resource value: 0x7f070135
			public const int ic_disable = 2131231029;
			
			// aapt resource value: 0x7f070136
			public const int ic_documents = 2131231030;
			
			// aapt resource value: 0x7f070137
			public const int ic_done = 2131231031;
			
			// aapt resource value: 0x7f070139
			public const int ic_doneBtn = 2131231033;
			
			// aapt resource value: 0x7f070138
			public const int ic_done_mk = 2131231032;
			
			// aapt resource value: 0x7f07013a
			public const int ic_door = 2131231034;
			
			// aapt resource value: 0x7f07013d
			public const int ic_doorsmall = 2131231037;
			
			// aapt resource value: 0x7f07013e
			public const int ic_doorsmallred = 2131231038;
			
			// aapt resource value: 0x7f07013c
			public const int ic_doors_1 = 2131231036;
			
			// aapt resource value: 0x7f07013b
			public const int ic_door_2 = 2131231035;
			
			// aapt resource value: 0x7f07013f
			public const int ic_down = 2131231039;
			
			// aapt resource value: 0x7f070140
			public const int ic_downblue = 2131231040;
			
			// aapt resource value: 0x7f070142
			public const int ic_dropdown = 2131231042;
			
			// aapt resource value: 0x7f070143
			public const int ic_dropdown_2 = 2131231043;
			
			// aapt resource value: 0x7f070144
			public const int ic_dropdown_3 = 2131231044;
			
			// aapt resource value: 0x7f070145
			public const int ic_dropdown_4 = 2131231045;
			
			// aapt resource value: 0x7f070141
			public const int ic_drop_down_1d = 2131231041;
			
			// aapt resource value: 0x7f070146
			public const int ic_edit = 2131231046;
			
			// aapt resource value: 0x7f070147
			public const int ic_editprofile = 2131231047;
			
			// aapt resource value: 0x7f070148
			public const int ic_elevator = 2131231048;
			
			// aapt resource value: 0x7f070149
			public const int ic_ElevatorPreferences = 2131231049;
			
			// aapt resource value: 0x7f07014a
			public const int ic_email = 2131231050;
			
			// aapt resource value: 0x7f07014b
			public const int ic_email_1 = 2131231051;
			
			// aapt resource value: 0x7f07014c
			public const int ic_email_error = 2131231052;
			
			// aapt resource value: 0x7f07014d
			public const int ic_emergency_resolution = 2131231053;
			
			// aapt resource value: 0x7f07014f
			public const int ic_errorstatus = 2131231055;
			
			// aapt resource value: 0x7f07014e
			public const int ic_error_glimpse = 2131231054;
			
			// aapt resource value: 0x7f070150
			public const int ic_exit = 2131231056;
			
			// aapt resource value: 0x7f070151
			public const int ic_facility_issue = 2131231057;
			
			// aapt resource value: 0x7f070152
			public const int ic_facility_issue_bot = 2131231058;
			
			// aapt resource value: 0x7f070153
			public const int ic_faq = 2131231059;
			
			// aapt resource value: 0x7f070154
			public const int ic_favorite = 2131231060;
			
			// aapt resource value: 0x7f070157
			public const int ic_favorites_fill = 2131231063;
			
			// aapt resource value: 0x7f070158
			public const int ic_favorites_outline = 2131231064;
			
			// aapt resource value: 0x7f070155
			public const int ic_favorite_1 = 2131231061;
			
			// aapt resource value: 0x7f070156
			public const int ic_favorite_6 = 2131231062;
			
			// aapt resource value: 0x7f070159
			public const int ic_fingerprint_error = 2131231065;
			
			// aapt resource value: 0x7f07015a
			public const int ic_fingerprint_success = 2131231066;
			
			// aapt resource value: 0x7f07015b
			public const int ic_fingerscanner = 2131231067;
			
			// aapt resource value: 0x7f07015c
			public const int ic_fire = 2131231068;
			
			// aapt resource value: 0x7f07015d
			public const int ic_fire_bot = 2131231069;
			
			// aapt resource value: 0x7f07015e
			public const int ic_fire_new = 2131231070;
			
			// aapt resource value: 0x7f07015f
			public const int ic_fp_40px = 2131231071;
			
			// aapt resource value: 0x7f070160
			public const int ic_gallery = 2131231072;
			
			// aapt resource value: 0x7f070161
			public const int ic_glimpse = 2131231073;
			
			// aapt resource value: 0x7f070162
			public const int ic_glimpse__selected = 2131231074;
			
			// aapt resource value: 0x7f070163
			public const int ic_green = 2131231075;
			
			// aapt resource value: 0x7f070164
			public const int ic_handfree = 2131231076;
			
			// aapt resource value: 0x7f070165
			public const int ic_handsfree_thumbnail = 2131231077;
			
			// aapt resource value: 0x7f070166
			public const int ic_help = 2131231078;
			
			// aapt resource value: 0x7f070167
			public const int ic_help_1 = 2131231079;
			
			// aapt resource value: 0x7f070168
			public const int ic_help_2 = 2131231080;
			
			// aapt resource value: 0x7f070169
			public const int ic_help_C = 2131231081;
			
			// aapt resource value: 0x7f07016a
			public const int ic_home = 2131231082;
			
			// aapt resource value: 0x7f07016b
			public const int ic_home_mk = 2131231083;
			
			// aapt resource value: 0x7f07016c
			public const int ic_home_selected = 2131231084;
			
			// aapt resource value: 0x7f07016d
			public const int ic_home_selected_blue = 2131231085;
			
			// aapt resource value: 0x7f070170
			public const int ic_indicatorgreen = 2131231088;
			
			// aapt resource value: 0x7f070171
			public const int ic_indicatorred = 2131231089;
			
			// aapt resource value: 0x7f070172
			public const int ic_indicatorwhite = 2131231090;
			
			// aapt resource value: 0x7f070173
			public const int ic_info = 2131231091;
			
			// aapt resource value: 0x7f070174
			public const int ic_info_1 = 2131231092;
			
			// aapt resource value: 0x7f070175
			public const int ic_info_2 = 2131231093;
			
			// aapt resource value: 0x7f070176
			public const int ic_intent_thumbnail = 2131231094;
			
			// aapt resource value: 0x7f070177
			public const int ic_irvinehome = 2131231095;
			
			// aapt resource value: 0x7f07016e
			public const int ic_i_need_help = 2131231086;
			
			// aapt resource value: 0x7f07016f
			public const int ic_i_need_help_bot = 2131231087;
			
			// aapt resource value: 0x7f070178
			public const int ic_JBGglimpse = 2131231096;
			
			// aapt resource value: 0x7f070179
			public const int ic_key = 2131231097;
			
			// aapt resource value: 0x7f07017a
			public const int ic_keyboard_black_24dp = 2131231098;
			
			// aapt resource value: 0x7f07017b
			public const int ic_kphome = 2131231099;
			
			// aapt resource value: 0x7f07017c
			public const int ic_kpk = 2131231100;
			
			// aapt resource value: 0x7f07017d
			public const int ic_launcher_adaptive_fore = 2131231101;
			
			// aapt resource value: 0x7f07017e
			public const int ic_launcher_background = 2131231102;
			
			// aapt resource value: 0x7f07017f
			public const int ic_live_update = 2131231103;
			
			// aapt resource value: 0x7f070180
			public const int ic_loading = 2131231104;
			
			// aapt resource value: 0x7f070181
			public const int ic_location = 2131231105;
			
			// aapt resource value: 0x7f070182
			public const int ic_location1 = 2131231106;
			
			// aapt resource value: 0x7f070183
			public const int ic_location_2 = 2131231107;
			
			// aapt resource value: 0x7f070184
			public const int ic_location_Black = 2131231108;
			
			// aapt resource value: 0x7f070185
			public const int ic_lock = 2131231109;
			
			// aapt resource value: 0x7f07018a
			public const int ic_lockc1 = 2131231114;
			
			// aapt resource value: 0x7f070186
			public const int ic_lock_AS = 2131231110;
			
			// aapt resource value: 0x7f070187
			public const int ic_lock_close = 2131231111;
			
			// aapt resource value: 0x7f070188
			public const int ic_lock_open = 2131231112;
			
			// aapt resource value: 0x7f070189
			public const int ic_lock_small = 2131231113;
			
			// aapt resource value: 0x7f07018b
			public const int ic_logo = 2131231115;
			
			// aapt resource value: 0x7f07018c
			public const int ic_logo_main = 2131231116;
			
			// aapt resource value: 0x7f07018e
			public const int ic_lowpowermode = 2131231118;
			
			// aapt resource value: 0x7f07018d
			public const int ic_low_power = 2131231117;
			
			// aapt resource value: 0x7f07018f
			public const int ic_mail = 2131231119;
			
			// aapt resource value: 0x7f070190
			public const int ic_maximize = 2131231120;
			
			// aapt resource value: 0x7f070191
			public const int ic_menu = 2131231121;
			
			// aapt resource value: 0x7f070192
			public const int ic_menu_mk = 2131231122;
			
			// aapt resource value: 0x7f070193
			public const int ic_menu_notification = 2131231123;
			
			// aapt resource value: 0x7f070194
			public const int ic_message = 2131231124;
			
			// aapt resource value: 0x7f070195
			public const int ic_minimize = 2131231125;
			
			// aapt resource value: 0x7f070196
			public const int ic_mtrl_checked_circle = 2131231126;
			
			// aapt resource value: 0x7f070197
			public const int ic_mtrl_chip_checked_black = 2131231127;
			
			// aapt resource value: 0x7f070198
			public const int ic_mtrl_chip_checked_circle = 2131231128;
			
			// aapt resource value: 0x7f070199
			public const int ic_mtrl_chip_close_circle = 2131231129;
			
			// aapt resource value: 0x7f07019a
			public const int ic_mute = 2131231130;
			
			// aapt resource value: 0x7f07019b
			public const int ic_mutePhone = 2131231131;
			
			// aapt resource value: 0x7f07019c
			public const int ic_muteSound = 2131231132;
			
			// aapt resource value: 0x7f07019d
			public const int ic_myKastl = 2131231133;
			
			// aapt resource value: 0x7f07019e
			public const int ic_myGaldarix = 2131231134;
			
			// aapt resource value: 0x7f07019f
			public const int ic_myGaldarix_select = 2131231135;
			
			// aapt resource value: 0x7f0701a0
			public const int ic_myGaldarix_selected = 2131231136;
			
			// aapt resource value: 0x7f0701a1
			public const int ic_need_help = 2131231137;
			
			// aapt resource value: 0x7f0701a2
			public const int ic_network_outage = 2131231138;
			
			// aapt resource value: 0x7f0701a3
			public const int ic_network_outage_bot = 2131231139;
			
			// aapt resource value: 0x7f0701a4
			public const int ic_next = 2131231140;
			
			// aapt resource value: 0x7f0701a5
			public const int ic_notification = 2131231141;
			
			// aapt resource value: 0x7f0701a8
			public const int ic_notificationImage = 2131231144;
			
			// aapt resource value: 0x7f0701a9
			public const int ic_Notifications = 2131231145;
			
			// aapt resource value: 0x7f0701a6
			public const int ic_notification_1 = 2131231142;
			
			// aapt resource value: 0x7f0701a7
			public const int ic_notification_pending = 2131231143;
			
			// aapt resource value: 0x7f0701aa
			public const int ic_other = 2131231146;
			
			// aapt resource value: 0x7f0701ab
			public const int ic_others = 2131231147;
			
			// aapt resource value: 0x7f0701ac
			public const int ic_others_bot = 2131231148;
			
			// aapt resource value: 0x7f0701ad
			public const int ic_pagination = 2131231149;
			
			// aapt resource value: 0x7f0701ae
			public const int ic_pagination_2 = 2131231150;
			
			// aapt resource value: 0x7f0701af
			public const int ic_pagination_3 = 2131231151;
			
			// aapt resource value: 0x7f0701b0
			public const int ic_parking = 2131231152;
			
			// aapt resource value: 0x7f0701b1
			public const int ic_phone = 2131231153;
			
			// aapt resource value: 0x7f0701b4
			public const int ic_phonelocation = 2131231156;
			
			// aapt resource value: 0x7f0701b5
			public const int ic_phonenumber = 2131231157;
			
			// aapt resource value: 0x7f0701b2
			public const int ic_phone_2 = 2131231154;
			
			// aapt resource value: 0x7f0701b3
			public const int ic_phone_error = 2131231155;
			
			// aapt resource value: 0x7f0701b6
			public const int ic_pic_2 = 2131231158;
			
			// aapt resource value: 0x7f0701b7
			public const int ic_pin = 2131231159;
			
			// aapt resource value: 0x7f0701b9
			public const int ic_pins = 2131231161;
			
			// aapt resource value: 0x7f0701b8
			public const int ic_pin_error = 2131231160;
			
			// aapt resource value: 0x7f0701bc
			public const int ic_poweroutage = 2131231164;
			
			// aapt resource value: 0x7f0701ba
			public const int ic_power_outage = 2131231162;
			
			// aapt resource value: 0x7f0701bb
			public const int ic_power_outage_bot = 2131231163;
			
			// aapt resource value: 0x7f0701bd
			public const int Ic_Presence = 2131231165;
			
			// aapt resource value: 0x7f0701be
			public const int ic_previous = 2131231166;
			
			// aapt resource value: 0x7f0701bf
			public const int ic_profile = 2131231167;
			
			// aapt resource value: 0x7f0701c0
			public const int ic_profile_bg = 2131231168;
			
			// aapt resource value: 0x7f0701c1
			public const int ic_readerupdate = 2131231169;
			
			// aapt resource value: 0x7f0701c2
			public const int ic_red_warn = 2131231170;
			
			// aapt resource value: 0x7f0701c3
			public const int ic_refresh = 2131231171;
			
			// aapt resource value: 0x7f0701c4
			public const int ic_refresh_1 = 2131231172;
			
			// aapt resource value: 0x7f0701c5
			public const int ic_refresh_white = 2131231173;
			
			// aapt resource value: 0x7f0701c6
			public const int ic_reminder = 2131231174;
			
			// aapt resource value: 0x7f0701c7
			public const int ic_remote_unlock = 2131231175;
			
			// aapt resource value: 0x7f0701c8
			public const int ic_report = 2131231176;
			
			// aapt resource value: 0x7f0701c9
			public const int ic_repost = 2131231177;
			
			// aapt resource value: 0x7f0701ca
			public const int ic_resolve = 2131231178;
			
			// aapt resource value: 0x7f0701cb
			public const int ic_resolve_AS = 2131231179;
			
			// aapt resource value: 0x7f0701cc
			public const int ic_right_circle = 2131231180;
			
			// aapt resource value: 0x7f0701cd
			public const int ic_right_tick_green = 2131231181;
			
			// aapt resource value: 0x7f0701ce
			public const int ic_safe = 2131231182;
			
			// aapt resource value: 0x7f0701cf
			public const int ic_search_mk = 2131231183;
			
			// aapt resource value: 0x7f0701d0
			public const int ic_send_btn = 2131231184;
			
			// aapt resource value: 0x7f0701d1
			public const int ic_service = 2131231185;
			
			// aapt resource value: 0x7f0701d2
			public const int ic_service_selected = 2131231186;
			
			// aapt resource value: 0x7f0701d3
			public const int ic_setting = 2131231187;
			
			// aapt resource value: 0x7f0701d5
			public const int ic_settings = 2131231189;
			
			// aapt resource value: 0x7f0701d4
			public const int ic_setting_demo = 2131231188;
			
			// aapt resource value: 0x7f0701d6
			public const int ic_skip = 2131231190;
			
			// aapt resource value: 0x7f0701d7
			public const int ic_slider_btn = 2131231191;
			
			// aapt resource value: 0x7f0701d8
			public const int ic_sortby = 2131231192;
			
			// aapt resource value: 0x7f0701d9
			public const int ic_sound = 2131231193;
			
			// aapt resource value: 0x7f0701da
			public const int ic_sp = 2131231194;
			
			// aapt resource value: 0x7f0701db
			public const int ic_starFav = 2131231195;
			
			// aapt resource value: 0x7f0701dc
			public const int ic_start_time = 2131231196;
			
			// aapt resource value: 0x7f0701dd
			public const int ic_status = 2131231197;
			
			// aapt resource value: 0x7f0701de
			public const int ic_successstatus = 2131231198;
			
			// aapt resource value: 0x7f0701df
			public const int ic_support = 2131231199;
			
			// aapt resource value: 0x7f0701e0
			public const int ic_suspicious_activity = 2131231200;
			
			// aapt resource value: 0x7f0701e1
			public const int ic_suspicious_activity_bot = 2131231201;
			
			// aapt resource value: 0x7f0701e2
			public const int ic_suspicious_package = 2131231202;
			
			// aapt resource value: 0x7f0701e3
			public const int ic_suspicious_package_bot = 2131231203;
			
			// aapt resource value: 0x7f0701e4
			public const int ic_uncheck_box = 2131231204;
			
			// aapt resource value: 0x7f0701e5
			public const int ic_unlock = 2131231205;
			
			// aapt resource value: 0x7f0701e9
			public const int ic_unlocks = 2131231209;
			
			// aapt resource value: 0x7f0701e6
			public const int ic_unlock_2 = 2131231206;
			
			// aapt resource value: 0x7f0701e7
			public const int ic_unlock_AS = 2131231207;
			
			// aapt resource value: 0x7f0701e8
			public const int ic_unlock_em = 2131231208;
			
			// aapt resource value: 0x7f0701ea
			public const int ic_up = 2131231210;
			
			// aapt resource value: 0x7f0701eb
			public const int ic_upblue = 2131231211;
			
			// aapt resource value: 0x7f0701ec
			public const int ic_updown = 2131231212;
			
			// aapt resource value: 0x7f0701ed
			public const int ic_user = 2131231213;
			
			// aapt resource value: 0x7f0701ee
			public const int ic_user_placeholder = 2131231214;
			
			// aapt resource value: 0x7f0701ef
			public const int ic_vibrate = 2131231215;
			
			// aapt resource value: 0x7f0701f0
			public const int ic_video = 2131231216;
			
			// aapt resource value: 0x7f0701f1
			public const int ic_walk = 2131231217;
			
			// aapt resource value: 0x7f0701f2
			public const int ic_warn = 2131231218;
			
			// aapt resource value: 0x7f0701f3
			public const int ic_weather = 2131231219;
			
			// aapt resource value: 0x7f0701f4
			public const int ic_weather_bot = 2131231220;
			
			// aapt resource value: 0x7f0701fc
			public const int image_placeholder = 2131231228;
			
			// aapt resource value: 0x7f0701fd
			public const int img = 2131231229;
			
			// aapt resource value: 0x7f0701fe
			public const int info_ic = 2131231230;
			
			// aapt resource value: 0x7f0701ff
			public const int info_icon = 2131231231;
			
			// aapt resource value: 0x7f070200
			public const int InOutTimeBackground = 2131231232;
			
			// aapt resource value: 0x7f070207
			public const int InputImageContainerRedBorder = 2131231239;
			
			// aapt resource value: 0x7f070208
			public const int InputOnErrorWithRedBorder = 2131231240;
			
			// aapt resource value: 0x7f070201
			public const int Input_background = 2131231233;
			
			// aapt resource value: 0x7f070202
			public const int input_background_error = 2131231234;
			
			// aapt resource value: 0x7f070203
			public const int input_border = 2131231235;
			
			// aapt resource value: 0x7f070204
			public const int input_field = 2131231236;
			
			// aapt resource value: 0x7f070205
			public const int input_field_error = 2131231237;
			
			// aapt resource value: 0x7f070206
			public const int input_field_square = 2131231238;
			
			// aapt resource value: 0x7f070209
			public const int torravio_logo_appbar = 2131231241;
			
			// aapt resource value: 0x7f07020a
			public const int keyboard = 2131231242;
			
			// aapt resource value: 0x7f07020b
			public const int keyboard_arrow_left = 2131231243;
			
			// aapt resource value: 0x7f07020c
			public const int keyboard_arrow_left24px = 2131231244;
			
			// aapt resource value: 0x7f07020d
			public const int keyboard_cross = 2131231245;
			
			// aapt resource value: 0x7f07020e
			public const int layout_bg = 2131231246;
			
			// aapt resource value: 0x7f07020f
			public const int lightBG = 2131231247;
			
			// aapt resource value: 0x7f070210
			public const int lightBG_Obvemex = 2131231248;
			
			// aapt resource value: 0x7f070211
			public const int list_divider = 2131231249;
			
			// aapt resource value: 0x7f070212
			public const int locationBackground = 2131231250;
			
			// aapt resource value: 0x7f070213
			public const int lock_icon = 2131231251;
			
			// aapt resource value: 0x7f070214
			public const int Logo = 2131231252;
			
			// aapt resource value: 0x7f070215
			public const int logo_about = 2131231253;
			
			// aapt resource value: 0x7f070216
			public const int logo_about_Obvemex = 2131231254;
			
			// aapt resource value: 0x7f070217
			public const int logo_header = 2131231255;
			
			// aapt resource value: 0x7f070218
			public const int logo_header_Obvemex = 2131231256;
			
			// aapt resource value: 0x7f070219
			public const int logo_main = 2131231257;
			
			// aapt resource value: 0x7f07021a
			public const int logo_main_Obvemex = 2131231258;
			
			// aapt resource value: 0x7f07021b
			public const int logo_small = 2131231259;
			
			// aapt resource value: 0x7f07021c
			public const int logo_small_obvemex = 2131231260;
			
			// aapt resource value: 0x7f07021d
			public const int main_bg_logo = 2131231261;
			
			// aapt resource value: 0x7f07021e
			public const int main_logo = 2131231262;
			
			// aapt resource value: 0x7f07021f
			public const int material_cursor_drawable = 2131231263;
			
			// aapt resource value: 0x7f070220
			public const int material_ic_calendar_black_24dp = 2131231264;
			
			// aapt resource value: 0x7f070221
			public const int material_ic_clear_black_24dp = 2131231265;
			
			// aapt resource value: 0x7f070222
			public const int material_ic_edit_black_24dp = 2131231266;
			
			// aapt resource value: 0x7f070223
			public const int material_ic_keyboard_arrow_left_black_24dp = 2131231267;
			
			// aapt resource value: 0x7f070224
			public const int material_ic_keyboard_arrow_next_black_24dp = 2131231268;
			
			// aapt resource value: 0x7f070225
			public const int material_ic_keyboard_arrow_previous_black_24dp = 2131231269;
			
			// aapt resource value: 0x7f070226
			public const int material_ic_keyboard_arrow_right_black_24dp = 2131231270;
			
			// aapt resource value: 0x7f070227
			public const int material_ic_menu_arrow_down_black_24dp = 2131231271;
			
			// aapt resource value: 0x7f070228
			public const int material_ic_menu_arrow_up_black_24dp = 2131231272;
			
			// aapt resource value: 0x7f070229
			public const int Mobile_background = 2131231273;
			
			// aapt resource value: 0x7f07022a
			public const int mtrl_dialog_background = 2131231274;
			
			// aapt resource value: 0x7f07022b
			public const int mtrl_dropdown_arrow = 2131231275;
			
			// aapt resource value: 0x7f07022c
			public const int mtrl_ic_arrow_drop_down = 2131231276;
			
			// aapt resource value: 0x7f07022d
			public const int mtrl_ic_arrow_drop_up = 2131231277;
			
			// aapt resource value: 0x7f07022e
			public const int mtrl_ic_cancel = 2131231278;
			
			// aapt resource value: 0x7f07022f
			public const int mtrl_ic_error = 2131231279;
			
			// aapt resource value: 0x7f070230
			public const int mtrl_navigation_bar_item_background = 2131231280;
			
			// aapt resource value: 0x7f070231
			public const int mtrl_popupmenu_background = 2131231281;
			
			// aapt resource value: 0x7f070232
			public const int mtrl_popupmenu_background_dark = 2131231282;
			
			// aapt resource value: 0x7f070233
			public const int mtrl_tabs_default_indicator = 2131231283;
			
			// aapt resource value: 0x7f070235
			public const int navigation_empty_icon = 2131231285;
			
			// aapt resource value: 0x7f070237
			public const int notification_action_background = 2131231287;
			
			// aapt resource value: 0x7f070238
			public const int notification_bg = 2131231288;
			
			// aapt resource value: 0x7f070239
			public const int notification_bg_low = 2131231289;
			
			// aapt resource value: 0x7f07023a
			public const int notification_bg_low_normal = 2131231290;
			
			// aapt resource value: 0x7f07023b
			public const int notification_bg_low_pressed = 2131231291;
			
			// aapt resource value: 0x7f07023c
			public const int notification_bg_normal = 2131231292;
			
			// aapt resource value: 0x7f07023d
			public const int notification_bg_normal_pressed = 2131231293;
			
			// aapt resource value: 0x7f07023e
			public const int notification_icon_background = 2131231294;
			
			// aapt resource value: 0x7f07023f
			public const int notification_template_icon_bg = 2131231295;
			
			// aapt resource value: 0x7f070240
			public const int notification_template_icon_low_bg = 2131231296;
			
			// aapt resource value: 0x7f070241
			public const int notification_tile_bg = 2131231297;
			
			// aapt resource value: 0x7f070242
			public const int notify_panel_notification_icon_bg = 2131231298;
			
			// aapt resource value: 0x7f070236
			public const int no_encryption_black_24dp = 2131231286;
			
			// aapt resource value: 0x7f070234
			public const int n_ic_transparent = 2131231284;
			
			// aapt resource value: 0x7f070243
			public const int Occupancybackground = 2131231299;
			
			// aapt resource value: 0x7f070244
			public const int OccupancyErrorbackground = 2131231300;
			
			// aapt resource value: 0x7f070245
			public const int occupantBtnBg = 2131231301;
			
			// aapt resource value: 0x7f070246
			public const int OccupantStatusBg = 2131231302;
			
			// aapt resource value: 0x7f070247
			public const int one = 2131231303;
			
			// aapt resource value: 0x7f070248
			public const int orange_card = 2131231304;
			
			// aapt resource value: 0x7f070249
			public const int orange_tile_2 = 2131231305;
			
			// aapt resource value: 0x7f070253
			public const int overlayBG = 2131231315;
			
			// aapt resource value: 0x7f070254
			public const int overlayBG1 = 2131231316;
			
			// aapt resource value: 0x7f070255
			public const int overlayBG_active_shooter = 2131231317;
			
			// aapt resource value: 0x7f070256
			public const int overlayBG_active_shooterMess = 2131231318;
			
			// aapt resource value: 0x7f070257
			public const int overlayBG_building = 2131231319;
			
			// aapt resource value: 0x7f070258
			public const int OverlayBKG = 2131231320;
			
			// aapt resource value: 0x7f07024a
			public const int overlay_banner = 2131231306;
			
			// aapt resource value: 0x7f07024b
			public const int overlay_bg_coachmarks8 = 2131231307;
			
			// aapt resource value: 0x7f07024c
			public const int overlay_bg_roundedcorner = 2131231308;
			
			// aapt resource value: 0x7f07024d
			public const int Overlay_Bg_RoundedRedCorner = 2131231309;
			
			// aapt resource value: 0x7f07024e
			public const int overlay_bg_sendMessage = 2131231310;
			
			// aapt resource value: 0x7f07024f
			public const int overlay_coach_door = 2131231311;
			
			// aapt resource value: 0x7f070250
			public const int overlay_nodoor = 2131231312;
			
			// aapt resource value: 0x7f070251
			public const int overlay_nodoor_2 = 2131231313;
			
			// aapt resource value: 0x7f070252
			public const int overlay_roundcorner_dropdown = 2131231314;
			
			// aapt resource value: 0x7f070259
			public const int pdf_bg = 2131231321;
			
			// aapt resource value: 0x7f07025a
			public const int person_add_black_24dp = 2131231322;
			
			// aapt resource value: 0x7f07025c
			public const int PickerDialogbackground = 2131231324;
			
			// aapt resource value: 0x7f07025b
			public const int pic_bg = 2131231323;
			
			// aapt resource value: 0x7f07025d
			public const int placeholder = 2131231325;
			
			// aapt resource value: 0x7f07025e
			public const int placeholder_insert = 2131231326;
			
			// aapt resource value: 0x7f07025f
			public const int preference_list_divider_material = 2131231327;
			
			// aapt resource value: 0x7f070260
			public const int progress_animation = 2131231328;
			
			// aapt resource value: 0x7f070261
			public const int radio_btn = 2131231329;
			
			// aapt resource value: 0x7f070262
			public const int ragistration_icon = 2131231330;
			
			// aapt resource value: 0x7f070263
			public const int ragistration_icon_completed = 2131231331;
			
			// aapt resource value: 0x7f070264
			public const int ragistration_icon_selected = 2131231332;
			
			// aapt resource value: 0x7f07026a
			public const int redgradientbackground = 2131231338;
			
			// aapt resource value: 0x7f070265
			public const int red_border = 2131231333;
			
			// aapt resource value: 0x7f070266
			public const int red_bubble = 2131231334;
			
			// aapt resource value: 0x7f070267
			public const int red_card = 2131231335;
			
			// aapt resource value: 0x7f070268
			public const int Red_circle_drawable = 2131231336;
			
			// aapt resource value: 0x7f070269
			public const int red_tile_2 = 2131231337;
			
			// aapt resource value: 0x7f07026b
			public const int refresh_ic = 2131231339;
			
			// aapt resource value: 0x7f07026d
			public const int roundcorner_white = 2131231341;
			
			// aapt resource value: 0x7f07027a
			public const int roundedbg = 2131231354;
			
			// aapt resource value: 0x7f07027b
			public const int roundedbgdark = 2131231355;
			
			// aapt resource value: 0x7f07026e
			public const int rounded_AS_Alert = 2131231342;
			
			// aapt resource value: 0x7f07026f
			public const int rounded_cell = 2131231343;
			
			// aapt resource value: 0x7f070270
			public const int rounded_cell_gray = 2131231344;
			
			// aapt resource value: 0x7f070271
			public const int rounded_cell_red = 2131231345;
			
			// aapt resource value: 0x7f070272
			public const int rounded_corner = 2131231346;
			
			// aapt resource value: 0x7f070273
			public const int rounded_corner_active_shooter = 2131231347;
			
			// aapt resource value: 0x7f070274
			public const int rounded_corner_eight = 2131231348;
			
			// aapt resource value: 0x7f070275
			public const int rounded_corner_home_access = 2131231349;
			
			// aapt resource value: 0x7f070276
			public const int rounded_corner_home_noaccess = 2131231350;
			
			// aapt resource value: 0x7f070277
			public const int rounded_corner_ten = 2131231351;
			
			// aapt resource value: 0x7f070278
			public const int rounded_door_tile_BG = 2131231352;
			
			// aapt resource value: 0x7f070279
			public const int rounded_edit_text = 2131231353;
			
			// aapt resource value: 0x7f07026c
			public const int round_corner_gray = 2131231340;
			
			// aapt resource value: 0x7f07027c
			public const int search = 2131231356;
			
			// aapt resource value: 0x7f07027d
			public const int SearchViewDoor = 2131231357;
			
			// aapt resource value: 0x7f07027e
			public const int SeekBarSteper = 2131231358;
			
			// aapt resource value: 0x7f07027f
			public const int selectbuilding_bg = 2131231359;
			
			// aapt resource value: 0x7f070280
			public const int selected_radio_btn = 2131231360;
			
			// aapt resource value: 0x7f070281
			public const int selector_check = 2131231361;
			
			// aapt resource value: 0x7f070282
			public const int sensitivity = 2131231362;
			
			// aapt resource value: 0x7f070283
			public const int sensitivity_1 = 2131231363;
			
			// aapt resource value: 0x7f070284
			public const int setting_icon = 2131231364;
			
			// aapt resource value: 0x7f070285
			public const int shape = 2131231365;
			
			// aapt resource value: 0x7f070288
			public const int slider = 2131231368;
			
			// aapt resource value: 0x7f070286
			public const int slide_down = 2131231366;
			
			// aapt resource value: 0x7f070287
			public const int slide_up = 2131231367;
			
			// aapt resource value: 0x7f070289
			public const int splashscreen = 2131231369;
			
			// aapt resource value: 0x7f07028a
			public const int square_black = 2131231370;
			
			// aapt resource value: 0x7f07028b
			public const int square_black_corner = 2131231371;
			
			// aapt resource value: 0x7f07028c
			public const int stage_01 = 2131231372;
			
			// aapt resource value: 0x7f07028d
			public const int stage_02 = 2131231373;
			
			// aapt resource value: 0x7f07028e
			public const int stage_03 = 2131231374;
			
			// aapt resource value: 0x7f07028f
			public const int styled_progress = 2131231375;
			
			// aapt resource value: 0x7f070290
			public const int styled_SoundProgress = 2131231376;
			
			// aapt resource value: 0x7f070291
			public const int ten_rounded_corner_white_ = 2131231377;
			
			// aapt resource value: 0x7f070292
			public const int test_custom_background = 2131231378;
			
			// aapt resource value: 0x7f070293
			public const int textinput_bg = 2131231379;
			
			// aapt resource value: 0x7f070294
			public const int three = 2131231380;
			
			// aapt resource value: 0x7f070295
			public const int tooltip_arrow_down = 2131231381;
			
			// aapt resource value: 0x7f070296
			public const int tooltip_arrow_down_left = 2131231382;
			
			// aapt resource value: 0x7f070297
			public const int tooltip_arrow_down_right = 2131231383;
			
			// aapt resource value: 0x7f070298
			public const int tooltip_arrow_left = 2131231384;
			
			// aapt resource value: 0x7f070299
			public const int tooltip_arrow_right = 2131231385;
			
			// aapt resource value: 0x7f07029a
			public const int tooltip_arrow_up = 2131231386;
			
			// aapt resource value: 0x7f07029b
			public const int tooltip_arrow_up_left = 2131231387;
			
			// aapt resource value: 0x7f07029c
			public const int tooltip_arrow_up_right = 2131231388;
			
			// aapt resource value: 0x7f07029d
			public const int tooltip_frame_dark = 2131231389;
			
			// aapt resource value: 0x7f07029e
			public const int tooltip_frame_light = 2131231390;
			
			// aapt resource value: 0x7f07029f
			public const int tooltip_no_arrow = 2131231391;
			
			// aapt resource value: 0x7f0702a0
			public const int top_border = 2131231392;
			
			// aapt resource value: 0x7f0702a1
			public const int two = 2131231393;
			
			// aapt resource value: 0x7f0702a2
			public const int txt_input_bg = 2131231394;
			
			// aapt resource value: 0x7f0702a4
			public const int uncheckbox = 2131231396;
			
			// aapt resource value: 0x7f0702a5
			public const int @unchecked = 2131231397;
			
			// aapt resource value: 0x7f0702a3
			public const int uncheck_icon = 2131231395;
			
			// aapt resource value: 0x7f0702a6
			public const int UpdateNumberStepBackground = 2131231398;
			
			// aapt resource value: 0x7f0702a7
			public const int usa_flag = 2131231399;
			
			// aapt resource value: 0x7f0702a9
			public const int verify_stage_01 = 2131231401;
			
			// aapt resource value: 0x7f0702aa
			public const int verify_stage_02 = 2131231402;
			
			// aapt resource value: 0x7f0702a8
			public const int v_line = 2131231400;
			
			// aapt resource value: 0x7f0702ab
			public const int warningBG = 2131231403;
			
			// aapt resource value: 0x7f0702ae
			public const int whitebg = 2131231406;
			
			// aapt resource value: 0x7f0702af
			public const int whiteroundopq = 2131231407;
			
			// aapt resource value: 0x7f0702ac
			public const int white_bubble = 2131231404;
			
			// aapt resource value: 0x7f0702ad
			public const int white_circle_drawable = 2131231405;
			
			// aapt resource value: 0x7f0702b0
			public const int widget_background = 2131231408;
			
			// aapt resource value: 0x7f0702b1
			public const int widget_ic_lock = 2131231409;
			
			// aapt resource value: 0x7f0702b2
			public const int widget_ic_reader = 2131231410;
			
			// aapt resource value: 0x7f0702b3
			public const int widget_ic_unlock = 2131231411;
			
			// aapt resource value: 0x7f0702b4
			public const int widget_logo = 2131231412;
			
			// aapt resource value: 0x7f0702b5
			public const int widget_tile_blue = 2131231413;
			
			// aapt resource value: 0x7f0702b6
			public const int widget_tile_green = 2131231414;
			
			// aapt resource value: 0x7f0702b7
			public const int widget_tile_noreader = 2131231415;
			
			// aapt resource value: 0x7f0702b8
			public const int YesButtonBackground = 2131231416;
			
			// aapt resource value: 0x7f0702b9
			public const int YesButtonBackgroundBlue = 2131231417;
		}
	}
}
#pragma warning restore 1591
