#pragma warning disable 1591

namespace quabeRa {
	
	
	/// <summary>
	/// Represents all the application resources.
	/// </summary>
	public partial class Resource {
		public partial class Id {
			
			public const int accelerate = 2131361866;
			
			public const int accessibility_action_clickable_span = 2131361870;
			
			public const int accessibility_custom_action_0 = 2131361871;
			
			public const int accessibility_custom_action_1 = 2131361872;
			
			public const int accessibility_custom_action_10 = 2131361873;
			
			public const int accessibility_custom_action_11 = 2131361874;
			
			public const int accessibility_custom_action_12 = 2131361875;
			
			public const int accessibility_custom_action_13 = 2131361876;
			
			public const int accessibility_custom_action_14 = 2131361877;
			
			public const int accessibility_custom_action_15 = 2131361878;
			
			public const int accessibility_custom_action_16 = 2131361879;
			
			public const int accessibility_custom_action_17 = 2131361880;
			
			public const int accessibility_custom_action_18 = 2131361881;
			
			public const int accessibility_custom_action_19 = 2131361882;
			
			public const int accessibility_custom_action_2 = 2131361883;
			
			public const int accessibility_custom_action_20 = 2131361884;
			
			public const int accessibility_custom_action_21 = 2131361885;
			
			public const int accessibility_custom_action_22 = 2131361886;
			
			public const int accessibility_custom_action_23 = 2131361887;
			
			public const int accessibility_custom_action_24 = 2131361888;
			
			public const int accessibility_custom_action_25 = 2131361889;
			
			public const int accessibility_custom_action_26 = 2131361890;
			
			public const int accessibility_custom_action_27 = 2131361891;
			
			public const int accessibility_custom_action_28 = 2131361892;
			
			public const int accessibility_custom_action_29 = 2131361893;
			
			public const int accessibility_custom_action_3 = 2131361894;
			
			public const int accessibility_custom_action_30 = 2131361895;
			
			public const int accessibility_custom_action_31 = 2131361896;
			
			public const int accessibility_custom_action_4 = 2131361897;
			
			public const int accessibility_custom_action_5 = 2131361898;
			
			public const int accessibility_custom_action_6 = 2131361899;
			
			public const int accessibility_custom_action_7 = 2131361900;
			
			public const int accessibility_custom_action_8 = 2131361901;
			
			public const int accessibility_custom_action_9 = 2131361902;
			
			public const int access_status_date_txtview = 2131361867;
			
			public const int access_status_img_view = 2131361868;
			
			public const int access_status_message_txtview = 2131361869;
			
			public const int action0 = 2131361903;
			
			public const int actionDown = 2131361904;
			
			public const int actionDownUp = 2131361905;
			
			public const int actions = 2131361925;
			
			public const int actionUp = 2131361906;
			
			public const int action_bar = 2131361907;
			
			public const int action_bar_activity_content = 2131361908;
			
			public const int action_bar_container = 2131361909;
			
			public const int action_bar_root = 2131361910;
			
			public const int action_bar_spinner = 2131361911;
			
			public const int action_bar_subtitle = 2131361912;
			
			public const int action_bar_title = 2131361913;
			
			public const int action_container = 2131361914;
			
			public const int action_context_bar = 2131361915;
			
			public const int action_divider = 2131361916;
			
			public const int action_image = 2131361917;
			
			public const int action_menu_divider = 2131361918;
			
			public const int action_menu_presenter = 2131361919;
			
			public const int action_mode_bar = 2131361920;
			
			public const int action_mode_bar_stub = 2131361921;
			
			public const int action_mode_close_button = 2131361922;
			
			public const int action_setting = 2131361923;
			
			public const int action_text = 2131361924;
			
			public const int activity_chooser_view_content = 2131361926;
			
			public const int @add = 2131361927;
			
			public const int AddFavourites = 2131361793;
			
			public const int addNewDigitalKey = 2131361928;
			
			public const int adjust_height = 2131361929;
			
			public const int adjust_width = 2131361930;
			
			public const int agree = 2131361931;
			
			public const int alertDialog2topPanel = 2131361932;
			
			public const int alertDialogviewEdit = 2131361933;
			
			public const int alertFrameLayout = 2131361934;
			
			public const int AlertLayout = 2131361794;
			
			public const int AlertLayout12 = 2131361795;
			
			public const int AlertLayout13 = 2131361796;
			
			public const int alertSentImage = 2131361935;
			
			public const int alertTitle = 2131361936;
			
			public const int aligned = 2131361937;
			
			public const int all = 2131361938;
			
			public const int allStates = 2131361939;
			
			public const int ALT = 2131361792;
			
			public const int AlterElevatorText1 = 2131361797;
			
			public const int always = 2131361940;
			
			public const int androidx_window_activity_scope = 2131361941;
			
			public const int animateToEnd = 2131361942;
			
			public const int animateToStart = 2131361943;
			
			public const int anticipate = 2131361945;
			
			public const int antiClockwise = 2131361944;
			
			public const int arc = 2131361946;
			
			public const int asConfigured = 2131361947;
			
			public const int @async = 2131361948;
			
			public const int auto = 2131361949;
			
			public const int autoComplete = 2131361950;
			
			public const int autoCompleteToEnd = 2131361951;
			
			public const int autoCompleteToStart = 2131361952;
			
			public const int backArrow = 2131361953;
			
			public const int backclick = 2131361954;
			
			public const int backup_container = 2131361955;
			
			public const int balloon = 2131361956;
			
			public const int balloon_arrow = 2131361957;
			
			public const int balloon_card = 2131361958;
			
			public const int balloon_content = 2131361959;
			
			public const int balloon_detail = 2131361960;
			
			public const int balloon_icon = 2131361961;
			
			public const int balloon_text = 2131361962;
			
			public const int bannerImage = 2131361963;
			
			public const int bannerLayout = 2131361964;
			
			public const int bannerRelativeLayout = 2131361965;
			
			public const int barrier = 2131361966;
			
			public const int baseline = 2131361967;
			
			public const int beginning = 2131361969;
			
			public const int beginOnFirstDraw = 2131361968;
			
			public const int bestChoice = 2131361970;
			
			public const int blocking = 2131361971;
			
			public const int bluetoothTurnedOffElevator = 2131361972;
			
			public const int bottom = 2131361973;
			
			public const int bottomtab_navarea = 2131361974;
			
			public const int bottomtab_tabbar = 2131361975;
			
			public const int BOTTOM_END = 2131361798;
			
			public const int BOTTOM_START = 2131361799;
			
			public const int bounce = 2131361976;
			
			public const int bounceBoth = 2131361977;
			
			public const int bounceEnd = 2131361978;
			
			public const int bounceStart = 2131361979;
			
			public const int browser_actions_header_text = 2131361980;
			
			public const int browser_actions_menu_item_icon = 2131361981;
			
			public const int browser_actions_menu_item_text = 2131361982;
			
			public const int browser_actions_menu_items = 2131361983;
			
			public const int browser_actions_menu_view = 2131361984;
			
			public const int btnAboveNotificationUnreadCount = 2131361985;
			
			public const int btnAlertAll = 2131361986;
			
			public const int btnAlertAuthorities = 2131361987;
			
			public const int btnAlertAuthoritiesOthers = 2131361988;
			
			public const int btnCall = 2131361989;
			
			public const int btnCall911 = 2131361990;
			
			public const int btnCallPosition = 2131361991;
			
			public const int btnCancel = 2131361992;
			
			public const int btnCancelAlert = 2131361993;
			
			public const int btnCaptureImage = 2131361994;
			
			public const int btnCheckUpdates = 2131361995;
			
			public const int btnClearLogs = 2131361996;
			
			public const int btnClose = 2131361997;
			
			public const int btnConfirm = 2131361998;
			
			public const int btnContinue = 2131361999;
			
			public const int btnContinueWithoutCall = 2131362000;
			
			public const int btnContinueWithoutCalling = 2131362001;
			
			public const int btnDone = 2131362002;
			
			public const int btnDoors = 2131362003;
			
			public const int btnElevators = 2131362004;
			
			public const int btnFav = 2131362005;
			
			public const int btnIamSafe = 2131362007;
			
			public const int btnINeedHelp = 2131362006;
			
			public const int btnInitatingAlertEveryone = 2131362008;
			
			public const int btnLockAllDoors = 2131362009;
			
			public const int btnLockDoors = 2131362010;
			
			public const int btnOK = 2131362011;
			
			public const int btnRegister = 2131362012;
			
			public const int btnRejectAlert = 2131362013;
			
			public const int btnRejectAlertMessage = 2131362014;
			
			public const int btnRequestOccupantStatus = 2131362015;
			
			public const int btnResolveEmergency = 2131362016;
			
			public const int btnResolveEmergencyOk = 2131362017;
			
			public const int btnSave = 2131362018;
			
			public const int btnSaveDoorSensitivity = 2131362019;
			
			public const int btnSaveUserPreferences = 2131362020;
			
			public const int btnSendAlert = 2131362021;
			
			public const int btnSendLogs = 2131362022;
			
			public const int btnSendNow = 2131362023;
			
			public const int btnSendNowPosition = 2131362024;
			
			public const int btnSendNowSecondary = 2131362025;
			
			public const int btnShowLogs = 2131362026;
			
			public const int btnSpaces = 2131362027;
			
			public const int btnUnlockAllDoors = 2131362028;
			
			public const int btnUpdateNo = 2131362029;
			
			public const int btnUpdatePhone = 2131362030;
			
			public const int btnUploadFromGallery = 2131362031;
			
			public const int btnUsePin = 2131362032;
			
			public const int btnVerify = 2131362033;
			
			public const int btnVerifyNo = 2131362034;
			
			public const int buildingListView = 2131362035;
			
			public const int buildingName = 2131362036;
			
			public const int buildingNamePickerDialogCalled = 2131362037;
			
			public const int buildingNameText = 2131362038;
			
			public const int buildingText = 2131362039;
			
			public const int buldingsearch_view = 2131362040;
			
			public const int button1 = 2131362041;
			
			public const int button2 = 2131362042;
			
			public const int button3 = 2131362043;
			
			public const int buttonDoor = 2131362044;
			
			public const int buttonElevator = 2131362045;
			
			public const int buttonLayout = 2131362046;
			
			public const int buttonlLayout = 2131362051;
			
			public const int buttonPanel = 2131362047;
			
			public const int button_1 = 2131362048;
			
			public const int button_2 = 2131362049;
			
			public const int button_ok = 2131362050;
			
			public const int cache_measures = 2131362052;
			
			public const int callElevatorError = 2131362053;
			
			public const int cancelImage = 2131362054;
			
			public const int cancel_action = 2131362055;
			
			public const int cancel_button = 2131362056;
			
			public const int capturedImage = 2131362057;
			
			public const int carryVelocity = 2131362058;
			
			public const int center = 2131362059;
			
			public const int center_horizontal = 2131362060;
			
			public const int center_point = 2131362061;
			
			public const int center_vertical = 2131362062;
			
			public const int chain = 2131362063;
			
			public const int chains = 2131362064;
			
			public const int checkbox = 2131362066;
			
			public const int checkBoxTC = 2131362065;
			
			public const int @checked = 2131362067;
			
			public const int childView = 2131362068;
			
			public const int chip = 2131362069;
			
			public const int chip1 = 2131362070;
			
			public const int chip2 = 2131362071;
			
			public const int chip3 = 2131362072;
			
			public const int chip_group = 2131362073;
			
			public const int chkFri = 2131362074;
			
			public const int chkMon = 2131362075;
			
			public const int chkSat = 2131362076;
			
			public const int chkSun = 2131362077;
			
			public const int chkThu = 2131362078;
			
			public const int chkTue = 2131362079;
			
			public const int chkWed = 2131362080;
			
			public const int chronometer = 2131362081;
			
			public const int circle_center = 2131362082;
			
			public const int clear_text = 2131362083;
			
			public const int clip_horizontal = 2131362084;
			
			public const int clip_vertical = 2131362085;
			
			public const int clockwise = 2131362086;
			
			public const int closeIcon = 2131362087;
			
			public const int closest = 2131362088;
			
			public const int coachicon = 2131362089;
			
			public const int collapseActionView = 2131362090;
			
			public const int confirmPin = 2131362091;
			
			public const int confirm_button = 2131362092;
			
			public const int constraint = 2131362093;
			
			public const int container = 2131362094;
			
			public const int content = 2131362095;
			
			public const int contentPanel = 2131362096;
			
			public const int contentWithBackground = 2131362097;
			
			public const int content_frame = 2131362098;
			
			public const int contiguous = 2131362099;
			
			public const int continuousVelocity = 2131362100;
			
			public const int coordinator = 2131362101;
			
			public const int cos = 2131362102;
			
			public const int counterclockwise = 2131362103;
			
			public const int countryCodeHolder = 2131362104;
			
			public const int CountryList = 2131361801;
			
			public const int CTRL = 2131361800;
			
			public const int currentState = 2131362105;
			
			public const int custom = 2131362106;
			
			public const int customPanel = 2131362107;
			
			public const int cut = 2131362108;
			
			public const int dark = 2131362109;
			
			public const int data1 = 2131362110;
			
			public const int data1ToolBox = 2131362111;
			
			public const int data2 = 2131362112;
			
			public const int data2ToolBox = 2131362113;
			
			public const int data3 = 2131362114;
			
			public const int data3ToolBox = 2131362115;
			
			public const int data4 = 2131362116;
			
			public const int data4ToolBox = 2131362117;
			
			public const int data5 = 2131362118;
			
			public const int data5ToolBox = 2131362119;
			
			public const int data6 = 2131362120;
			
			public const int data6ToolBox = 2131362121;
			
			public const int data7 = 2131362122;
			
			public const int data7ToolBox = 2131362123;
			
			public const int data8 = 2131362124;
			
			public const int data8ToolBox = 2131362125;
			
			public const int date_picker_actions = 2131362126;
			
			public const int decelerate = 2131362127;
			
			public const int decelerateAndComplete = 2131362128;
			
			public const int decor_content_parent = 2131362129;
			
			public const int default_activity_button = 2131362130;
			
			public const int delete = 2131362131;
			
			public const int deltaRelative = 2131362132;
			
			public const int demoBuildingLayout = 2131362133;
			
			public const int demoBuildingLayoutBody = 2131362134;
			
			public const int dependency_ordering = 2131362135;
			
			public const int description = 2131362138;
			
			public const int descText = 2131362136;
			
			public const int descTextLayout = 2131362137;
			
			public const int design_bottom_sheet = 2131362139;
			
			public const int design_menu_item_action_area = 2131362140;
			
			public const int design_menu_item_action_area_stub = 2131362141;
			
			public const int design_menu_item_text = 2131362142;
			
			public const int design_navigation_view = 2131362143;
			
			public const int destinationDispatchTutorial = 2131362144;
			
			public const int dialog_button = 2131362145;
			
			public const int digitalKey = 2131362146;
			
			public const int digitalTextLayout = 2131362147;
			
			public const int dimensions = 2131362148;
			
			public const int direct = 2131362149;
			
			public const int directory_container = 2131362150;
			
			public const int disableHome = 2131362151;
			
			public const int disableIntraAutoTransition = 2131362152;
			
			public const int disablePostScroll = 2131362153;
			
			public const int disableScroll = 2131362154;
			
			public const int disagree = 2131362155;
			
			public const int disagreeIcon = 2131362156;
			
			public const int disagreeResponse = 2131362157;
			
			public const int disagreeResponseScroll = 2131362158;
			
			public const int disjoint = 2131362159;
			
			public const int divider = 2131362160;
			
			public const int documents = 2131362161;
			
			public const int dontCloseText = 2131362162;
			
			public const int dontCloseTheApp = 2131362163;
			
			public const int doorimg = 2131362164;
			
			public const int DoorName = 2131361802;
			
			public const int DoorStatus = 2131361803;
			
			public const int downloadText = 2131362165;
			
			public const int dragAnticlockwise = 2131362166;
			
			public const int dragClockwise = 2131362167;
			
			public const int dragDown = 2131362168;
			
			public const int dragEnd = 2131362169;
			
			public const int dragLeft = 2131362170;
			
			public const int dragRight = 2131362171;
			
			public const int dragStart = 2131362172;
			
			public const int dragUp = 2131362173;
			
			public const int DrawerLayout = 2131361804;
			
			public const int drawerlinear2 = 2131362176;
			
			public const int drawerRowSeperator = 2131362174;
			
			public const int drawer_list_expandable = 2131362175;
			
			public const int dropdown = 2131362177;
			
			public const int dropdown_menu = 2131362178;
			
			public const int easeIn = 2131362179;
			
			public const int easeInOut = 2131362180;
			
			public const int easeOut = 2131362181;
			
			public const int east = 2131362182;
			
			public const int editCaption = 2131362183;
			
			public const int editFireAlert = 2131362184;
			
			public const int editInitiatingAlertMessage = 2131362185;
			
			public const int editOthers = 2131362186;
			
			public const int EditPin = 2131361806;
			
			public const int editPowerOutageAlert = 2131362187;
			
			public const int editResolveEmergencyMessage = 2131362188;
			
			public const int editTextConfirmPIN = 2131362189;
			
			public const int editTextCurrentPin = 2131362190;
			
			public const int editTextEmail = 2131362191;
			
			public const int editTextLayout = 2131362192;
			
			public const int editTextLayoutSecondary = 2131362193;
			
			public const int editTextMKMobilePIN = 2131362194;
			
			public const int editTextNewPIN = 2131362195;
			
			public const int editTextPhone = 2131362197;
			
			public const int editTextPIN = 2131362196;
			
			public const int editTextPinLayout = 2131362198;
			
			public const int editTextSearch = 2131362199;
			
			public const int editTextSecondPIN = 2131362200;
			
			public const int editTextSecondPinLayout = 2131362201;
			
			public const int editTextTapRdrPIN1 = 2131362202;
			
			public const int editTextTapRdrPIN2 = 2131362203;
			
			public const int editTextTapRdrPIN3 = 2131362204;
			
			public const int editTextTapRdrPIN4 = 2131362205;
			
			public const int editTextTapRdrPIN5 = 2131362206;
			
			public const int editTextTapRdrPIN6 = 2131362207;
			
			public const int editText_search = 2131362208;
			
			public const int editTxtEnterOtp = 2131362209;
			
			public const int editTxtFirstName = 2131362210;
			
			public const int editTxtLastName = 2131362211;
			
			public const int editTxtLayout = 2131362212;
			
			public const int editTxtNewNo = 2131362213;
			
			public const int editTxtSendMsg = 2131362214;
			
			public const int edit_query = 2131362215;
			
			public const int edtTxttarget = 2131362216;
			
			public const int eightStep = 2131362217;
			
			public const int elastic = 2131362218;
			
			public const int elevator1 = 2131362219;
			
			public const int ElevatorActive = 2131361807;
			
			public const int elevatorbutton = 2131362220;
			
			public const int elevatorhelp = 2131362221;
			
			public const int elevatorprefernces = 2131362222;
			
			public const int elevatorview = 2131362223;
			
			public const int emailImage = 2131362224;
			
			public const int emailLayout = 2131362225;
			
			public const int emcView = 2131362226;
			
			public const int emergencyToolbar = 2131362227;
			
			public const int emergency_fragment_container = 2131362228;
			
			public const int emergency_reported_container = 2131362229;
			
			public const int end = 2131362230;
			
			public const int endToStart = 2131362231;
			
			public const int end_padder = 2131362232;
			
			public const int enterAlways = 2131362233;
			
			public const int enterAlwaysCollapsed = 2131362234;
			
			public const int enterPinInfo = 2131362235;
			
			public const int EOBackground = 2131361805;
			
			public const int errorImage = 2131362236;
			
			public const int errorViewFrameLayout = 2131362237;
			
			public const int exitUntilCollapsed = 2131362238;
			
			public const int expand_activities_button = 2131362239;
			
			public const int expanded_menu = 2131362240;
			
			public const int ExtendedFilter = 2131361808;
			
			public const int fade = 2131362242;
			
			public const int figerPrintImg = 2131362243;
			
			public const int fLayoutSeekIn = 2131362241;
			
			public const int fill = 2131362244;
			
			public const int fill_horizontal = 2131362245;
			
			public const int fill_vertical = 2131362246;
			
			public const int filled = 2131362247;
			
			public const int filterSpace = 2131362248;
			
			public const int FilterText = 2131361810;
			
			public const int fingerprint_container = 2131362249;
			
			public const int fingerprint_description = 2131362250;
			
			public const int fingerprint_error = 2131362251;
			
			public const int fingerprint_icon = 2131362252;
			
			public const int fingerprint_status = 2131362253;
			
			public const int fingerprint_subtitle = 2131362254;
			
			public const int firstDivider = 2131362255;
			
			public const int firstStep = 2131362256;
			
			public const int fitToContents = 2131362257;
			
			public const int fiveStep = 2131362258;
			
			public const int @fixed = 2131362259;
			
			public const int flagdropdown = 2131362260;
			
			public const int flbackground = 2131362261;
			
			public const int flip = 2131362262;
			
			public const int floating = 2131362263;
			
			public const int FloorText = 2131361811;
			
			public const int flyoutcontent_appbar = 2131362264;
			
			public const int footer = 2131362265;
			
			public const int footerGaldarixServices = 2131362266;
			
			public const int footerNavigationCoach = 2131362267;
			
			public const int forever = 2131362268;
			
			public const int fragment_container = 2131362269;
			
			public const int fragment_containerAS = 2131362270;
			
			public const int fragment_container_view_tag = 2131362271;
			
			public const int frameLayoutAbvAlert = 2131362272;
			
			public const int frameLayoutAbvElev = 2131362273;
			
			public const int frameLayoutBelowAlert = 2131362274;
			
			public const int frame_ble_layout = 2131362275;
			
			public const int frame_elevator_layout = 2131362276;
			
			public const int frmEmergencyReportApproval = 2131362277;
			
			public const int frost = 2131362278;
			
			public const int FUNCTION = 2131361809;
			
			public const int garagedata1 = 2131362279;
			
			public const int garagedata1ToolBox = 2131362280;
			
			public const int garagedata2 = 2131362281;
			
			public const int garagedata2ToolBox = 2131362282;
			
			public const int GetElevatorHelp1 = 2131361812;
			
			public const int ghost_view = 2131362283;
			
			public const int ghost_view_holder = 2131362284;
			
			public const int GlimpseBackground = 2131361813;
			
			public const int goBack = 2131362285;
			
			public const int gone = 2131362286;
			
			public const int googlePlayBadge = 2131362287;
			
			public const int googlePlayBadgeLayout = 2131362288;
			
			public const int graph = 2131362289;
			
			public const int graph_wrap = 2131362290;
			
			public const int group_divider = 2131362291;
			
			public const int grouping = 2131362292;
			
			public const int groups = 2131362293;
			
			public const int guideline = 2131362294;
			
			public const int HeaderLayout = 2131361815;
			
			public const int header_layout = 2131362295;
			
			public const int header_title = 2131362296;
			
			public const int hideable = 2131362297;
			
			public const int home = 2131362298;
			
			public const int homeAsUp = 2131362299;
			
			public const int homeCenter = 2131362300;
			
			public const int HomeWrapper = 2131361816;
			
			public const int home_header_access_date_textView = 2131362301;
			
			public const int home_header_access_imageView = 2131362302;
			
			public const int home_header_access_layout = 2131362303;
			
			public const int home_header_access_textView = 2131362304;
			
			public const int home_parent_layout = 2131362305;
			
			public const int honorRequest = 2131362306;
			
			public const int horizontal_only = 2131362307;
			
			public const int HTbackground = 2131361814;
			
			public const int icon = 2131362311;
			
			public const int icon_arrow_2 = 2131362312;
			
			public const int icon_arrow_d = 2131362313;
			
			public const int icon_frame = 2131362314;
			
			public const int icon_group = 2131362315;
			
			public const int icon_only = 2131362316;
			
			public const int icRefresh = 2131362308;
			
			public const int ic_down = 2131362309;
			
			public const int ic_up = 2131362310;
			
			public const int id_divLine = 2131362318;
			
			public const int id_ORFrame = 2131362317;
			
			public const int ifRoom = 2131362319;
			
			public const int ignore = 2131362320;
			
			public const int ignoreRequest = 2131362321;
			
			public const int image = 2131362322;
			
			public const int imageEditProfile = 2131362323;
			
			public const int imageLoc = 2131362324;
			
			public const int imageProfileImage = 2131362325;
			
			public const int imageVideo = 2131362326;
			
			public const int imageViewAbout = 2131362327;
			
			public const int imageViewProfileImage = 2131362328;
			
			public const int imageViewSetting = 2131362329;
			
			public const int imageViewSplash = 2131362330;
			
			public const int imageView_arrow = 2131362331;
			
			public const int image_flag = 2131362332;
			
			public const int img = 2131362333;
			
			public const int imgAddImage = 2131362334;
			
			public const int imgAddPersonnel = 2131362335;
			
			public const int imgAddPicture = 2131362336;
			
			public const int imgAdvanceSetting = 2131362337;
			
			public const int imgAlarms = 2131362338;
			
			public const int imgAlertSent = 2131362339;
			
			public const int imgAppPicture = 2131362340;
			
			public const int imgArrow = 2131362341;
			
			public const int imgAsConfirm = 2131362342;
			
			public const int imgAsSmall = 2131362343;
			
			public const int imgAuthorizeVisitor = 2131362344;
			
			public const int imgBldUnlock = 2131362345;
			
			public const int imgBluetooth = 2131362346;
			
			public const int imgBluetoothElevator = 2131362347;
			
			public const int imgBotChat = 2131362348;
			
			public const int imgBuildingLockDown = 2131362349;
			
			public const int imgBuildingLockdown = 2131362350;
			
			public const int imgBuildingUnlockdown = 2131362351;
			
			public const int imgCallUser = 2131362352;
			
			public const int imgCamera = 2131362353;
			
			public const int imgCancel = 2131362354;
			
			public const int imgCapturedImage = 2131362356;
			
			public const int imgCaptureImage = 2131362355;
			
			public const int imgCircle = 2131362357;
			
			public const int imgClose = 2131362358;
			
			public const int imgControlDoor = 2131362359;
			
			public const int imgdata1 = 2131362421;
			
			public const int imgdata1ToolBox = 2131362422;
			
			public const int imgdata2 = 2131362423;
			
			public const int imgdata2ToolBox = 2131362424;
			
			public const int imgdata3 = 2131362425;
			
			public const int imgdata3ToolBox = 2131362426;
			
			public const int imgdata4 = 2131362427;
			
			public const int imgdata4ToolBox = 2131362428;
			
			public const int imgdata5 = 2131362429;
			
			public const int imgdata5ToolBox = 2131362430;
			
			public const int imgdata6 = 2131362431;
			
			public const int imgdata6ToolBox = 2131362432;
			
			public const int imgdata7 = 2131362433;
			
			public const int imgdata7ToolBox = 2131362434;
			
			public const int imgdata8 = 2131362435;
			
			public const int imgdata8ToolBox = 2131362436;
			
			public const int imgdocument = 2131362437;
			
			public const int imgDoor = 2131362360;
			
			public const int imgEmail = 2131362361;
			
			public const int imgEmailUser = 2131362362;
			
			public const int imgEmergency = 2131362363;
			
			public const int imgEmergencyAlertSent = 2131362364;
			
			public const int imgEmergencyImage = 2131362365;
			
			public const int imgEmergencyInitiated = 2131362366;
			
			public const int imgEmergencyPopView = 2131362367;
			
			public const int imgEmergencyResolution = 2131362368;
			
			public const int imgEmergencyType = 2131362369;
			
			public const int imgFavStar = 2131362370;
			
			public const int imgFireAlertSent = 2131362371;
			
			public const int imgFitnessCenter1 = 2131362372;
			
			public const int imgFitnessCenter2 = 2131362373;
			
			public const int imgFitnessCenter3 = 2131362374;
			
			public const int imgFitnessInside = 2131362375;
			
			public const int imgFloorArrow = 2131362376;
			
			public const int imgGarageArrow = 2131362377;
			
			public const int imggaragedata1 = 2131362438;
			
			public const int imggaragedata1ToolBox = 2131362439;
			
			public const int imggaragedata2 = 2131362440;
			
			public const int imggaragedata2ToolBox = 2131362441;
			
			public const int imgGlimpse = 2131362378;
			
			public const int imgHome = 2131362379;
			
			public const int imgIcon = 2131362380;
			
			public const int imgLobbyArrow = 2131362381;
			
			public const int imglobbydata4 = 2131362442;
			
			public const int imglobbydata4ToolBox = 2131362443;
			
			public const int imglobbydata5 = 2131362444;
			
			public const int imglobbydata5ToolBox = 2131362445;
			
			public const int imglobbydata6 = 2131362446;
			
			public const int imglobbydata6ToolBox = 2131362447;
			
			public const int imglobbydata7 = 2131362448;
			
			public const int imglobbydata7ToolBox = 2131362449;
			
			public const int ImgLoc = 2131361817;
			
			public const int imgLocation = 2131362382;
			
			public const int imgLock = 2131362383;
			
			public const int imgLockFailed = 2131362384;
			
			public const int imgLowPowerMode = 2131362385;
			
			public const int imgMenu = 2131362386;
			
			public const int imgMessage = 2131362387;
			
			public const int imgMessageUser = 2131362388;
			
			public const int imgMyGaldarix = 2131362389;
			
			public const int imgNavigation = 2131362390;
			
			public const int imgNext = 2131362391;
			
			public const int imgNoAccess = 2131362392;
			
			public const int imgNoAccessLayout = 2131362393;
			
			public const int imgNotifications = 2131362394;
			
			public const int imgOccupant = 2131362395;
			
			public const int imgOtherAlertSent = 2131362396;
			
			public const int imgPdf = 2131362397;
			
			public const int imgPhone = 2131362398;
			
			public const int imgPhoneSilent = 2131362399;
			
			public const int ImgPin = 2131361818;
			
			public const int imgPopView = 2131362400;
			
			public const int imgPowerOutageSent = 2131362401;
			
			public const int imgprevious = 2131362450;
			
			public const int imgRefresh = 2131362402;
			
			public const int imgRepost = 2131362403;
			
			public const int imgResolveAs = 2131362404;
			
			public const int imgResolved = 2131362405;
			
			public const int imgSafetyStatus = 2131362406;
			
			public const int imgSendButton = 2131362407;
			
			public const int imgService = 2131362408;
			
			public const int imgSkip = 2131362409;
			
			public const int imgSourceAlert = 2131362410;
			
			public const int imgStopHandsFree = 2131362411;
			
			public const int imgTrubleShooting = 2131362412;
			
			public const int imgtut1 = 2131362451;
			
			public const int imgtut2 = 2131362452;
			
			public const int imgtut3 = 2131362453;
			
			public const int imgUpdate = 2131362413;
			
			public const int imgUser = 2131362414;
			
			public const int imgViewImportantdocuments = 2131362415;
			
			public const int imgViewLockCenter = 2131362416;
			
			public const int imgViewLockLeft = 2131362417;
			
			public const int imgViewLockRight = 2131362418;
			
			public const int img_clear_query = 2131362419;
			
			public const int img_dismiss = 2131362420;
			
			public const int immediateStop = 2131362454;
			
			public const int impDocRecyclerView = 2131362455;
			
			public const int impDocumentWebView = 2131362456;
			
			public const int ImpDocumentWebviewLayout = 2131361819;
			
			public const int include = 2131362457;
			
			public const int included = 2131362458;
			
			public const int info = 2131362459;
			
			public const int information = 2131362460;
			
			public const int informationLayout = 2131362461;
			
			public const int initialStep = 2131362462;
			
			public const int invisible = 2131362463;
			
			public const int inward = 2131362464;
			
			public const int italic = 2131362465;
			
			public const int itemDivider = 2131362466;
			
			public const int itemDivider2 = 2131362467;
			
			public const int item_touch_helper_previous_elevation = 2131362468;
			
			public const int ivUpdown = 2131362469;
			
			public const int jumpToEnd = 2131362470;
			
			public const int jumpToStart = 2131362471;
			
			public const int GaldarixAlert = 2131361820;
			
			public const int GaldarixAlertDisable = 2131361821;
			
			public const int keyboard_view = 2131362472;
			
			public const int labeled = 2131362536;
			
			public const int layout = 2131362537;
			
			public const int layout1 = 2131362538;
			
			public const int layout10 = 2131362539;
			
			public const int layout2 = 2131362540;
			
			public const int layout3 = 2131362541;
			
			public const int layout4 = 2131362542;
			
			public const int layout5 = 2131362543;
			
			public const int layout6 = 2131362544;
			
			public const int layout7 = 2131362545;
			
			public const int layout8 = 2131362546;
			
			public const int layout9 = 2131362547;
			
			public const int layoutAppUpdates = 2131362548;
			
			public const int layoutButton1 = 2131362549;
			
			public const int layoutButton2 = 2131362550;
			
			public const int layoutCancel = 2131362551;
			
			public const int layoutChildItem = 2131362552;
			
			public const int layoutContinue = 2131362553;
			
			public const int LayoutElevator = 2131361822;
			
			public const int layoutElevatorError = 2131362554;
			
			public const int LayoutHomeDoor = 2131361823;
			
			public const int layoutMainImage = 2131362555;
			
			public const int layoutMessage = 2131362556;
			
			public const int layoutUpdatedReaders = 2131362557;
			
			public const int lblAppInitiated = 2131362558;
			
			public const int lblBuildingLockDown = 2131362559;
			
			public const int lblChangeBuilding = 2131362560;
			
			public const int lblClearAll = 2131362561;
			
			public const int lblEmergencyResolution = 2131362562;
			
			public const int lblInitator = 2131362563;
			
			public const int lblInitatorLayout = 2131362564;
			
			public const int lblInitiatingAlert1 = 2131362565;
			
			public const int lblInitiatingAlert2 = 2131362566;
			
			public const int lblInitiatingAlertMessage = 2131362567;
			
			public const int lblListItem = 2131362568;
			
			public const int lblLocation = 2131362569;
			
			public const int lblName = 2131362570;
			
			public const int lblNeedHelp = 2131362571;
			
			public const int lblNotResponded = 2131362572;
			
			public const int lblOccupantContact = 2131362573;
			
			public const int lblOccupantSeentoday = 2131362574;
			
			public const int lblPlayVideo = 2131362575;
			
			public const int lblSafe = 2131362576;
			
			public const int lblSafetyStatus = 2131362577;
			
			public const int lblShareSaftyStatus = 2131362578;
			
			public const int lblSorting = 2131362579;
			
			public const int lblTime = 2131362580;
			
			public const int lblUseDefault = 2131362581;
			
			public const int lblViewImportantdocuments = 2131362582;
			
			public const int lDoorName = 2131362473;
			
			public const int LeaveNow = 2131361824;
			
			public const int left = 2131362583;
			
			public const int leftPointer = 2131362584;
			
			public const int leftToRight = 2131362585;
			
			public const int legacy = 2131362586;
			
			public const int lFloorData1 = 2131362474;
			
			public const int lFloorData2 = 2131362475;
			
			public const int lFloorData3 = 2131362476;
			
			public const int lFloorData4 = 2131362477;
			
			public const int lFloorData5 = 2131362478;
			
			public const int lGarageData1 = 2131362479;
			
			public const int lGarageData2 = 2131362480;
			
			public const int lHeadLayoutLocation = 2131362481;
			
			public const int light = 2131362587;
			
			public const int line1 = 2131362588;
			
			public const int line3 = 2131362589;
			
			public const int linear = 2131362593;
			
			public const int linearCode = 2131362594;
			
			public const int lineareLayout1 = 2131362625;
			
			public const int linearEmail = 2131362595;
			
			public const int linearEmergency = 2131362596;
			
			public const int linearEmergencyDocs = 2131362597;
			
			public const int linearLayout = 2131362598;
			
			public const int linearLayout1 = 2131362599;
			
			public const int linearLayout2 = 2131362600;
			
			public const int linearlayout2 = 2131362626;
			
			public const int linearLayout3 = 2131362601;
			
			public const int linearlayout3 = 2131362627;
			
			public const int linearLayout4 = 2131362602;
			
			public const int linearLayoutBottom = 2131362603;
			
			public const int linearLayoutButton1 = 2131362604;
			
			public const int linearLayoutButton2 = 2131362605;
			
			public const int linearLayoutClick = 2131362606;
			
			public const int linearLayoutDropdown = 2131362607;
			
			public const int linearLayoutLogo = 2131362608;
			
			public const int linearLayoutMKMobile = 2131362609;
			
			public const int linearLayoutNotification = 2131362610;
			
			public const int linearLayoutOutside = 2131362611;
			
			public const int linearLayoutOutsideRegister = 2131362612;
			
			public const int linearLayoutOutsideRegisterAlert = 2131362613;
			
			public const int linearLayoutOutsideRegistrationSuccess = 2131362614;
			
			public const int linearLayoutOutsideTapRdr = 2131362615;
			
			public const int linearLayoutPINHeader = 2131362616;
			
			public const int linearLayoutRssi = 2131362617;
			
			public const int linearLayoutSeekBar = 2131362618;
			
			public const int linearLayouttextBoxes = 2131362621;
			
			public const int linearLayoutUpper = 2131362619;
			
			public const int linearLayoutVersion = 2131362620;
			
			public const int linearMobile = 2131362622;
			
			public const int linear_flag_border = 2131362623;
			
			public const int linear_flag_holder = 2131362624;
			
			public const int lineBelowtotal = 2131362592;
			
			public const int lineBT1 = 2131362590;
			
			public const int lineBT2 = 2131362591;
			
			public const int link = 2131362628;
			
			public const int listFavElev = 2131362629;
			
			public const int listMode = 2131362630;
			
			public const int list_item = 2131362631;
			
			public const int lLayourDynamic = 2131362482;
			
			public const int lLayout = 2131362483;
			
			public const int lLayout1 = 2131362484;
			
			public const int lLayout4 = 2131362485;
			
			public const int lLayout5 = 2131362486;
			
			public const int lLayoutadditionalInfo = 2131362527;
			
			public const int lLayoutAlert = 2131362487;
			
			public const int lLayoutAlertSentScreen = 2131362488;
			
			public const int lLayoutButton = 2131362489;
			
			public const int lLayoutButton1 = 2131362490;
			
			public const int lLayoutButton2 = 2131362491;
			
			public const int lLayoutButton3 = 2131362492;
			
			public const int lLayoutContainer = 2131362493;
			
			public const int lLayoutDate = 2131362494;
			
			public const int lLayoutDigitalKey = 2131362495;
			
			public const int lLayoutDigitalKeys = 2131362496;
			
			public const int lLayoutDropdown = 2131362497;
			
			public const int lLayoutEnterOtp = 2131362498;
			
			public const int lLayoutHeader = 2131362499;
			
			public const int lLayoutImageView = 2131362500;
			
			public const int lLayoutImg = 2131362501;
			
			public const int lLayoutImgAppPicture = 2131362502;
			
			public const int lLayoutIndicator = 2131362504;
			
			public const int lLayoutInTime = 2131362503;
			
			public const int lLayoutLastUpdated = 2131362505;
			
			public const int lLayoutLocation = 2131362506;
			
			public const int lLayoutMain = 2131362507;
			
			public const int lLayoutMainImage = 2131362508;
			
			public const int lLayoutNoAccess = 2131362509;
			
			public const int lLayoutOuter = 2131362511;
			
			public const int lLayoutOutTime = 2131362510;
			
			public const int lLayoutPicture = 2131362512;
			
			public const int lLayoutRegisterAlert = 2131362513;
			
			public const int lLayoutRegisterAuthorizer = 2131362514;
			
			public const int lLayoutRegisterCardholder = 2131362515;
			
			public const int lLayoutReminderVerifyPhone = 2131362516;
			
			public const int lLayoutScreenWrapper = 2131362517;
			
			public const int lLayoutSendMessage = 2131362518;
			
			public const int lLayoutTextViewDigitalKeyHDR = 2131362519;
			
			public const int lLayoutToolbar = 2131362520;
			
			public const int lLayoutTools = 2131362521;
			
			public const int lLayoutTxtAddress = 2131362522;
			
			public const int lLayoutTxtBuildingAddress = 2131362523;
			
			public const int lLayoutType = 2131362524;
			
			public const int lLayoutWhere = 2131362525;
			
			public const int lLayoutWrapper = 2131362526;
			
			public const int llBack = 2131362632;
			
			public const int llDone = 2131362633;
			
			public const int llDoor = 2131362634;
			
			public const int llElev = 2131362635;
			
			public const int llEmergencyIcons = 2131362636;
			
			public const int llFAv = 2131362637;
			
			public const int llFavStar = 2131362638;
			
			public const int llFingerPrint = 2131362639;
			
			public const int lLinearEditProfile = 2131362528;
			
			public const int llLowPowerMode = 2131362640;
			
			public const int llMainLayout = 2131362641;
			
			public const int llMessageCall = 2131362642;
			
			public const int lLobyData = 2131362529;
			
			public const int lLobyData2 = 2131362530;
			
			public const int lLobyData3 = 2131362531;
			
			public const int lLobyData4 = 2131362532;
			
			public const int lLobyData5 = 2131362533;
			
			public const int lLobyData6 = 2131362534;
			
			public const int lLobyData7 = 2131362535;
			
			public const int llpdfIcons = 2131362648;
			
			public const int llResendPin = 2131362643;
			
			public const int llSkip = 2131362644;
			
			public const int llSkipTutorial = 2131362645;
			
			public const int llSpaces = 2131362646;
			
			public const int llTabs = 2131362647;
			
			public const int lnrRV = 2131362650;
			
			public const int lnWorkDaysWrapper = 2131362649;
			
			public const int loadingImage = 2131362651;
			
			public const int loadingProgressBar = 2131362652;
			
			public const int loadingProgressWheel = 2131362653;
			
			public const int lobbydata4 = 2131362654;
			
			public const int lobbydata4ToolBox = 2131362655;
			
			public const int lobbydata5 = 2131362656;
			
			public const int lobbydata5ToolBox = 2131362657;
			
			public const int lobbydata6 = 2131362658;
			
			public const int lobbydata6ToolBox = 2131362659;
			
			public const int lobbydata7 = 2131362660;
			
			public const int lobbydata7ToolBox = 2131362661;
			
			public const int lockLinearLayout = 2131362662;
			
			public const int lockLinearLayout2 = 2131362663;
			
			public const int lrPutOnHold = 2131362664;
			
			public const int lstUnlatchDoors = 2131362665;
			
			public const int mainImageView = 2131362670;
			
			public const int mainImageViewRegister = 2131362671;
			
			public const int MainLayout = 2131361826;
			
			public const int mainLayoutOD = 2131362672;
			
			public const int mainToolLayout = 2131362673;
			
			public const int main_appbar = 2131362666;
			
			public const int main_tablayout = 2131362667;
			
			public const int main_toolbar = 2131362668;
			
			public const int main_viewpager = 2131362669;
			
			public const int makeSureText = 2131362674;
			
			public const int masked = 2131362675;
			
			public const int match_constraint = 2131362676;
			
			public const int match_parent = 2131362677;
			
			public const int material_clock_display = 2131362678;
			
			public const int material_clock_face = 2131362679;
			
			public const int material_clock_hand = 2131362680;
			
			public const int material_clock_period_am_button = 2131362681;
			
			public const int material_clock_period_pm_button = 2131362682;
			
			public const int material_clock_period_toggle = 2131362683;
			
			public const int material_hour_text_input = 2131362684;
			
			public const int material_hour_tv = 2131362685;
			
			public const int material_label = 2131362686;
			
			public const int material_minute_text_input = 2131362687;
			
			public const int material_minute_tv = 2131362688;
			
			public const int material_textinput_timepicker = 2131362689;
			
			public const int material_timepicker_cancel_button = 2131362690;
			
			public const int material_timepicker_container = 2131362691;
			
			public const int material_timepicker_edit_text = 2131362692;
			
			public const int material_timepicker_mode_button = 2131362693;
			
			public const int material_timepicker_ok_button = 2131362694;
			
			public const int material_timepicker_view = 2131362695;
			
			public const int material_value_index = 2131362696;
			
			public const int media_actions = 2131362697;
			
			public const int media_controller_compat_view_tag = 2131362698;
			
			public const int message = 2131362699;
			
			public const int messagesContainer = 2131362700;
			
			public const int META = 2131361825;
			
			public const int middle = 2131362701;
			
			public const int mini = 2131362702;
			
			public const int mobileLayout = 2131362703;
			
			public const int month_grid = 2131362704;
			
			public const int month_navigation_bar = 2131362705;
			
			public const int month_navigation_fragment_toggle = 2131362706;
			
			public const int month_navigation_next = 2131362707;
			
			public const int month_navigation_previous = 2131362708;
			
			public const int month_title = 2131362709;
			
			public const int motion_base = 2131362710;
			
			public const int mrng_notifications = 2131362711;
			
			public const int mtrl_anchor_parent = 2131362712;
			
			public const int mtrl_calendar_day_selector_frame = 2131362713;
			
			public const int mtrl_calendar_days_of_week = 2131362714;
			
			public const int mtrl_calendar_frame = 2131362715;
			
			public const int mtrl_calendar_main_pane = 2131362716;
			
			public const int mtrl_calendar_months = 2131362717;
			
			public const int mtrl_calendar_selection_frame = 2131362718;
			
			public const int mtrl_calendar_text_input_frame = 2131362719;
			
			public const int mtrl_calendar_year_selector_frame = 2131362720;
			
			public const int mtrl_card_checked_layer_id = 2131362721;
			
			public const int mtrl_child_content_container = 2131362722;
			
			public const int mtrl_internal_children_alpha_tag = 2131362723;
			
			public const int mtrl_motion_snapshot_view = 2131362724;
			
			public const int mtrl_picker_fullscreen = 2131362725;
			
			public const int mtrl_picker_header = 2131362726;
			
			public const int mtrl_picker_header_selection_text = 2131362727;
			
			public const int mtrl_picker_header_title_and_selection = 2131362728;
			
			public const int mtrl_picker_header_toggle = 2131362729;
			
			public const int mtrl_picker_text_input_date = 2131362730;
			
			public const int mtrl_picker_text_input_range_end = 2131362731;
			
			public const int mtrl_picker_text_input_range_start = 2131362732;
			
			public const int mtrl_picker_title_text = 2131362733;
			
			public const int mtrl_view_tag_bottom_padding = 2131362734;
			
			public const int multiply = 2131362735;
			
			public const int nav_controller_view_tag = 2131362736;
			
			public const int navigation_bar_item_icon_view = 2131362737;
			
			public const int navigation_bar_item_labels_group = 2131362738;
			
			public const int navigation_bar_item_large_label_view = 2131362739;
			
			public const int navigation_bar_item_small_label_view = 2131362740;
			
			public const int navigation_header_container = 2131362741;
			
			public const int never = 2131362742;
			
			public const int neverCompleteToEnd = 2131362743;
			
			public const int neverCompleteToStart = 2131362744;
			
			public const int newId1 = 2131362745;
			
			public const int newPin = 2131362746;
			
			public const int new_fingerprint_enrolled_description = 2131362747;
			
			public const int noScroll = 2131362748;
			
			public const int noState = 2131362749;
			
			public const int nonDestinationDispatchTutorial = 2131362750;
			
			public const int NoFavourites = 2131361828;
			
			public const int NonDestinationStep1 = 2131361829;
			
			public const int NonDestinationStep2 = 2131361830;
			
			public const int NonDestinationStep3 = 2131361831;
			
			public const int none = 2131362751;
			
			public const int normal = 2131362752;
			
			public const int north = 2131362753;
			
			public const int notification_background = 2131362754;
			
			public const int notification_main_column = 2131362755;
			
			public const int notification_main_column_container = 2131362756;
			
			public const int notify = 2131362757;
			
			public const int NO_DEBUG = 2131361827;
			
			public const int numberPicker1 = 2131362758;
			
			public const int occupancy = 2131362759;
			
			public const int occupancyError = 2131362760;
			
			public const int occupancytext = 2131362761;
			
			public const int occupantListView = 2131362762;
			
			public const int occupantLocation = 2131362763;
			
			public const int occupantName = 2131362764;
			
			public const int off = 2131362765;
			
			public const int OKbutton = 2131361832;
			
			public const int on = 2131362766;
			
			public const int outerLinearLayout = 2131362767;
			
			public const int outline = 2131362768;
			
			public const int outward = 2131362769;
			
			public const int overshoot = 2131362770;
			
			public const int packed = 2131362771;
			
			public const int parallax = 2131362772;
			
			public const int parent = 2131362773;
			
			public const int parentPanel = 2131362774;
			
			public const int parentRelative = 2131362775;
			
			public const int parent_matrix = 2131362777;
			
			public const int parent_Panel = 2131362776;
			
			public const int password = 2131362778;
			
			public const int password_description = 2131362779;
			
			public const int password_toggle = 2131362780;
			
			public const int path = 2131362781;
			
			public const int pathRelative = 2131362782;
			
			public const int pdfView = 2131362783;
			
			public const int peekHeight = 2131362784;
			
			public const int percent = 2131362785;
			
			public const int phoneImg = 2131362786;
			
			public const int PickerDialogCalled = 2131361833;
			
			public const int PickerDialogCalled_1 = 2131361834;
			
			public const int PickerDialogtutorial = 2131361835;
			
			public const int pin = 2131362787;
			
			public const int PlayerVideoView = 2131361836;
			
			public const int plotViewModel = 2131362788;
			
			public const int point1 = 2131362789;
			
			public const int popUPIcon = 2131362790;
			
			public const int position = 2131362791;
			
			public const int postLayout = 2131362792;
			
			public const int progress_circular = 2131362793;
			
			public const int progress_horizontal = 2131362794;
			
			public const int progressbar = 2131362795;
			
			public const int question = 2131362796;
			
			public const int questionnaireLayout = 2131362797;
			
			public const int questionnumber = 2131362798;
			
			public const int questionnumberLayout = 2131362799;
			
			public const int questionsHeader = 2131362800;
			
			public const int radio = 2131362878;
			
			public const int ratio = 2131362879;
			
			public const int rectangles = 2131362880;
			
			public const int recyclerView = 2131362881;
			
			public const int RecyclerView = 2131361840;
			
			public const int RecyclerViewReadersList = 2131361841;
			
			public const int recycler_countryDialog = 2131362882;
			
			public const int recycler_view = 2131362883;
			
			public const int relativeAppUpdates = 2131362884;
			
			public const int relativeLayout = 2131362885;
			
			public const int relativeLayout1 = 2131362886;
			
			public const int relativeLayout11 = 2131362887;
			
			public const int relativeLayout2 = 2131362888;
			
			public const int relativeLayoutCenter = 2131362889;
			
			public const int relativeLayoutCenterBack = 2131362890;
			
			public const int relativeLayoutIsIC = 2131362891;
			
			public const int relativeLayoutLeft = 2131362892;
			
			public const int relativeLayoutMKMobile = 2131362893;
			
			public const int relativeLayoutRefresh = 2131362894;
			
			public const int relativeLayoutRegister = 2131362895;
			
			public const int relativeLayoutRegistrationSuccessful = 2131362896;
			
			public const int relativeLayoutRight = 2131362897;
			
			public const int relativeLayoutUserInfo = 2131362898;
			
			public const int relativeSetting = 2131362899;
			
			public const int reportedLayout = 2131362900;
			
			public const int reverseSawtooth = 2131362901;
			
			public const int rElevatorLayout = 2131362801;
			
			public const int rFloorList1 = 2131362802;
			
			public const int rGarageList = 2131362803;
			
			public const int rHeaderItemMain = 2131362804;
			
			public const int rHeaderMain = 2131362805;
			
			public const int right = 2131362902;
			
			public const int rightPointer = 2131362903;
			
			public const int rightToLeft = 2131362904;
			
			public const int right_icon = 2131362905;
			
			public const int right_side = 2131362906;
			
			public const int rImageMainLayout = 2131362806;
			
			public const int rLayout = 2131362807;
			
			public const int rLayoutAddPersonnel = 2131362808;
			
			public const int rLayoutAlarm = 2131362809;
			
			public const int rLayoutAlarms = 2131362810;
			
			public const int rLayoutAlert = 2131362811;
			
			public const int rLayoutAlertSending = 2131362812;
			
			public const int rLayoutAlertTiming = 2131362813;
			
			public const int rLayoutAuthorizeVisitor = 2131362814;
			
			public const int rLayoutCaptureImage = 2131362815;
			
			public const int rLayoutCardHorlders = 2131362816;
			
			public const int rLayoutCenter = 2131362817;
			
			public const int rLayoutCenterRoot = 2131362818;
			
			public const int rLayoutChatUi = 2131362819;
			
			public const int rLayoutControlDoor = 2131362820;
			
			public const int rLayoutDivider = 2131362821;
			
			public const int rLayoutDocument = 2131362822;
			
			public const int rLayoutEmail = 2131362823;
			
			public const int rLayoutError = 2131362824;
			
			public const int rLayoutError1 = 2131362825;
			
			public const int rLayoutFailed = 2131362826;
			
			public const int rLayoutFirst = 2131362827;
			
			public const int rLayoutFitnessCenter1 = 2131362828;
			
			public const int rLayoutFitnessCenter2 = 2131362829;
			
			public const int rLayoutFitnessCenter3 = 2131362830;
			
			public const int rLayoutFitnessModel = 2131362831;
			
			public const int rLayoutFloor = 2131362832;
			
			public const int rLayoutGarage = 2131362833;
			
			public const int rLayoutGlimpse = 2131362834;
			
			public const int rLayoutHomeBT_OFF = 2131362835;
			
			public const int rLayoutHomeBT_ON = 2131362836;
			
			public const int rLayoutHomeCenter = 2131362837;
			
			public const int rLayoutHomeNoDoor = 2131362838;
			
			public const int rLayoutHomeNoElevator = 2131362839;
			
			public const int rLayoutImg = 2131362840;
			
			public const int rLayoutImportantDocuments = 2131362841;
			
			public const int rLayoutInternal = 2131362842;
			
			public const int rLayoutKeypadView = 2131362843;
			
			public const int rLayoutLobby = 2131362844;
			
			public const int rLayoutMain = 2131362845;
			
			public const int rLayoutNoDoor = 2131362846;
			
			public const int rLayoutNotificationBody = 2131362847;
			
			public const int rLayoutNotifications = 2131362848;
			
			public const int rLayoutOccupantDetails = 2131362849;
			
			public const int rLayoutOccupantList = 2131362850;
			
			public const int rLayoutOccupantStatus = 2131362851;
			
			public const int rLayoutOutRadius = 2131362852;
			
			public const int rLayoutParent = 2131362853;
			
			public const int rLayoutPhone = 2131362854;
			
			public const int rLayoutPresence = 2131362855;
			
			public const int rLayoutRegisterAlert = 2131362856;
			
			public const int rLayoutRegisterAuthorizer = 2131362857;
			
			public const int rLayoutRegisterCardholder = 2131362858;
			
			public const int rLayoutRoot = 2131362859;
			
			public const int rLayoutSafetyStatus = 2131362860;
			
			public const int rLayoutSeekBar = 2131362861;
			
			public const int rLayoutSeekBarBelow = 2131362862;
			
			public const int rLayoutSeekBarSteper = 2131362863;
			
			public const int rLayoutSendMsg = 2131362864;
			
			public const int rLayoutStatusBar = 2131362865;
			
			public const int rLayoutStatusBarUpdate = 2131362866;
			
			public const int rLayoutStatusBarVerify = 2131362867;
			
			public const int rLayoutTextArea = 2131362868;
			
			public const int rLayoutToolbar = 2131362869;
			
			public const int rLayoutTxt1 = 2131362870;
			
			public const int rLayoutTxt2 = 2131362871;
			
			public const int rLayoutTxt3 = 2131362872;
			
			public const int rLayoutTxtUpdatedPhone = 2131362873;
			
			public const int rLayoutWhereWhen = 2131362874;
			
			public const int rLayout_widget_lock = 2131362875;
			
			public const int rLayout_widget_noReader = 2131362876;
			
			public const int rLobbyList = 2131362877;
			
			public const int rlActiveShooterAlert = 2131362907;
			
			public const int rlAll = 2131362908;
			
			public const int rlApproveAlert = 2131362909;
			
			public const int rlBackground = 2131362910;
			
			public const int rlBuildingAlert = 2131362911;
			
			public const int rlBuildingLockdown = 2131362912;
			
			public const int rlbuildingName = 2131362957;
			
			public const int rlBuildingUnLockdown = 2131362913;
			
			public const int rlBuildingUnlockdown = 2131362914;
			
			public const int rlBulidngListLayout = 2131362915;
			
			public const int rlButton = 2131362916;
			
			public const int rlCallMessageImages = 2131362917;
			
			public const int rlCardHolder = 2131362918;
			
			public const int rlClickConsumer = 2131362919;
			
			public const int rlContact = 2131362920;
			
			public const int rlCustomerInformation = 2131362921;
			
			public const int rlDoorListLayout = 2131362922;
			
			public const int rlEmail = 2131362923;
			
			public const int rlEmergecyApproveAlert = 2131362924;
			
			public const int rlEmergecyInitiateAlert = 2131362925;
			
			public const int rlEmergecyRejectAlert = 2131362926;
			
			public const int rlemergency = 2131362958;
			
			public const int rlEmergencyImageMainLayout = 2131362927;
			
			public const int rlEmergencyResolution = 2131362928;
			
			public const int rlHeader = 2131362929;
			
			public const int rlHeaderLayout = 2131362930;
			
			public const int rlLayout = 2131362931;
			
			public const int rlListLayout = 2131362932;
			
			public const int rlLocation = 2131362933;
			
			public const int rlLockDoors = 2131362934;
			
			public const int rlMainActionMsg = 2131362935;
			
			public const int rlMainLayout = 2131362936;
			
			public const int rlMessageCall = 2131362937;
			
			public const int rlMessageInitiator = 2131362938;
			
			public const int rlName = 2131362939;
			
			public const int rlNeedHelp = 2131362940;
			
			public const int rlNotResponded = 2131362941;
			
			public const int rlOccupantNo = 2131362942;
			
			public const int rloccupantDetails = 2131362959;
			
			public const int rlOfficial = 2131362943;
			
			public const int RLRemindMeInHour = 2131361837;
			
			public const int RLRemindMeNextWeek = 2131361838;
			
			public const int RLRemindMeTomorrow = 2131361839;
			
			public const int rlResolveEmergency = 2131362944;
			
			public const int rlSafe = 2131362945;
			
			public const int rlSafetyStatus = 2131362946;
			
			public const int rlSafetyStatusKP = 2131362947;
			
			public const int rlSearch = 2131362948;
			
			public const int rl_holder = 2131362954;
			
			public const int rl_query_holder = 2131362955;
			
			public const int rl_title = 2131362956;
			
			public const int rlSeenUsers = 2131362949;
			
			public const int rlTime = 2131362950;
			
			public const int rlTrubleShooting = 2131362951;
			
			public const int rlUnlockDoors = 2131362952;
			
			public const int rlUnseenUsers = 2131362953;
			
			public const int rounded = 2131362960;
			
			public const int rowImage = 2131362961;
			
			public const int rowImage2 = 2131362962;
			
			public const int rowImageDynamic = 2131362963;
			
			public const int rowText = 2131362964;
			
			public const int rowTextDynamic = 2131362965;
			
			public const int row_index_key = 2131362966;
			
			public const int rvDigitalKeys = 2131362967;
			
			public const int safeImageStatus = 2131362968;
			
			public const int safety_status = 2131362969;
			
			public const int save_non_transition_alpha = 2131362970;
			
			public const int save_overlay_view = 2131362971;
			
			public const int sawtooth = 2131362972;
			
			public const int scale = 2131362973;
			
			public const int screen = 2131362974;
			
			public const int scroll = 2131362975;
			
			public const int scrollable = 2131362982;
			
			public const int scrollCaptureImage = 2131362976;
			
			public const int scrollIndicatorDown = 2131362977;
			
			public const int scrollIndicatorUp = 2131362978;
			
			public const int scrollMessage = 2131362979;
			
			public const int scrollView = 2131362980;
			
			public const int scrollViewTermsConditions = 2131362981;
			
			public const int search_badge = 2131362983;
			
			public const int search_bar = 2131362984;
			
			public const int search_button = 2131362985;
			
			public const int search_close_btn = 2131362986;
			
			public const int search_edit_frame = 2131362987;
			
			public const int search_go_btn = 2131362988;
			
			public const int search_mag_icon = 2131362989;
			
			public const int search_plate = 2131362990;
			
			public const int search_src_text = 2131362991;
			
			public const int search_view = 2131362992;
			
			public const int search_voice_btn = 2131362993;
			
			public const int searchicon = 2131362994;
			
			public const int secondDivider = 2131362995;
			
			public const int secondStep = 2131362996;
			
			public const int second_dialog_button = 2131362997;
			
			public const int seekBarRegularUserRssi = 2131362998;
			
			public const int seekBarRegularUserRssiCoach = 2131362999;
			
			public const int seekBarRssi = 2131363000;
			
			public const int seekBarUserRssi = 2131363001;
			
			public const int seekbar = 2131363002;
			
			public const int seekbar_value = 2131363003;
			
			public const int select = 2131363004;
			
			public const int SelectBuilding = 2131361847;
			
			public const int SelectFloor = 2131361848;
			
			public const int SelectFloor2 = 2131361849;
			
			public const int SelectFloortutorial = 2131361850;
			
			public const int selectElevator = 2131363005;
			
			public const int selectFloor = 2131363006;
			
			public const int selected = 2131363010;
			
			public const int selection_type = 2131363011;
			
			public const int select_country_code = 2131363007;
			
			public const int select_dest = 2131363008;
			
			public const int select_dialog_listview = 2131363009;
			
			public const int seperator = 2131363012;
			
			public const int setdigitalText = 2131363013;
			
			public const int setfavouriteText = 2131363014;
			
			public const int sevenStep = 2131363015;
			
			public const int sharedValueSet = 2131363016;
			
			public const int sharedValueUnset = 2131363017;
			
			public const int shellcontent_appbar = 2131363018;
			
			public const int shellcontent_toolbar = 2131363019;
			
			public const int SHIFT = 2131361842;
			
			public const int shortcut = 2131363020;
			
			public const int showCustom = 2131363021;
			
			public const int showHome = 2131363022;
			
			public const int showTitle = 2131363023;
			
			public const int SHOW_ALL = 2131361843;
			
			public const int SHOW_PATH = 2131361844;
			
			public const int SHOW_PROGRESS = 2131361845;
			
			public const int sin = 2131363024;
			
			public const int singleRow = 2131363025;
			
			public const int sixStep = 2131363026;
			
			public const int skipCollapsed = 2131363027;
			
			public const int skipped = 2131363028;
			
			public const int slide = 2131363029;
			
			public const int sliding_tabs = 2131363030;
			
			public const int smallView = 2131363031;
			
			public const int smallViewNew = 2131363032;
			
			public const int snackbar_action = 2131363033;
			
			public const int snackbar_text = 2131363034;
			
			public const int snap = 2131363035;
			
			public const int snapMargins = 2131363036;
			
			public const int sort_view = 2131363037;
			
			public const int sourcedisable = 2131363038;
			
			public const int south = 2131363039;
			
			public const int SpaceDetails = 2131361851;
			
			public const int SpaceName = 2131361852;
			
			public const int spacenametext = 2131363040;
			
			public const int spacer = 2131363041;
			
			public const int special_effects_controller_view_tag = 2131363042;
			
			public const int spinner = 2131363043;
			
			public const int spline = 2131363044;
			
			public const int split_action_bar = 2131363045;
			
			public const int spread = 2131363046;
			
			public const int spread_inside = 2131363047;
			
			public const int spring = 2131363048;
			
			public const int square = 2131363049;
			
			public const int src_atop = 2131363050;
			
			public const int src_in = 2131363051;
			
			public const int src_over = 2131363052;
			
			public const int stageImageLayout = 2131363053;
			
			public const int standard = 2131363054;
			
			public const int start = 2131363055;
			
			public const int startHorizontal = 2131363056;
			
			public const int startToEnd = 2131363057;
			
			public const int startVertical = 2131363058;
			
			public const int staticLayout = 2131363059;
			
			public const int staticPostLayout = 2131363060;
			
			public const int status = 2131363061;
			
			public const int statusImageLayout = 2131363062;
			
			public const int status_bar_latest_event_content = 2131363063;
			
			public const int Step1 = 2131361853;
			
			public const int Step2 = 2131361854;
			
			public const int Step3 = 2131361855;
			
			public const int stop = 2131363064;
			
			public const int stretch = 2131363065;
			
			public const int submenuarrow = 2131363066;
			
			public const int submit_area = 2131363067;
			
			public const int supportScrollUp = 2131363068;
			
			public const int swipeContentView = 2131363069;
			
			public const int swipeRefreshLayout = 2131363070;
			
			public const int switchAppBackground = 2131363071;
			
			public const int switchAppLOwPowerMode = 2131363072;
			
			public const int switchShowmrngNotification = 2131363074;
			
			public const int switchShowSoundNotification = 2131363073;
			
			public const int switchShowvibrateNotification = 2131363075;
			
			public const int switchToIC = 2131363076;
			
			public const int switchWidget = 2131363077;
			
			public const int SYM = 2131361846;
			
			public const int tabAll = 2131363078;
			
			public const int tabBuildingLockDown = 2131363079;
			
			public const int tabEmergencyResolution = 2131363080;
			
			public const int tabImpDocument = 2131363081;
			
			public const int tabImportantdocuments = 2131363082;
			
			public const int tabLiveUpdates = 2131363083;
			
			public const int tabMode = 2131363084;
			
			public const int tabOccupantsStatus = 2131363085;
			
			public const int tabOffical = 2131363086;
			
			public const int tabSafetyStatus = 2131363087;
			
			public const int tabTools = 2131363088;
			
			public const int tabbedLayout = 2131363089;
			
			public const int tag_accessibility_actions = 2131363090;
			
			public const int tag_accessibility_clickable_spans = 2131363091;
			
			public const int tag_accessibility_heading = 2131363092;
			
			public const int tag_accessibility_pane_title = 2131363093;
			
			public const int tag_on_apply_window_listener = 2131363094;
			
			public const int tag_on_receive_content_listener = 2131363095;
			
			public const int tag_on_receive_content_mime_types = 2131363096;
			
			public const int tag_screen_reader_focusable = 2131363097;
			
			public const int tag_state_description = 2131363098;
			
			public const int tag_transition_group = 2131363099;
			
			public const int tag_unhandled_key_event_manager = 2131363100;
			
			public const int tag_unhandled_key_listeners = 2131363101;
			
			public const int tag_window_insets_animation_callback = 2131363102;
			
			public const int tempPinLayout = 2131363103;
			
			public const int tempStartOverLayout = 2131363104;
			
			public const int TestSession = 2131361858;
			
			public const int test_checkbox_android_button_tint = 2131363105;
			
			public const int test_checkbox_app_button_tint = 2131363106;
			
			public const int test_radiobutton_android_button_tint = 2131363107;
			
			public const int test_radiobutton_app_button_tint = 2131363108;
			
			public const int text = 2131363109;
			
			public const int text2 = 2131363110;
			
			public const int textCode = 2131363111;
			
			public const int textDisable = 2131363112;
			
			public const int textElevatorHelp = 2131363113;
			
			public const int textElevatorPrefer = 2131363114;
			
			public const int textEmail = 2131363115;
			
			public const int textEnable = 2131363116;
			
			public const int textEnd = 2131363117;
			
			public const int textHandsFreeMessage = 2131363118;
			
			public const int TextLayout = 2131361859;
			
			public const int textLowPowerModeMessage = 2131363119;
			
			public const int textMobile = 2131363120;
			
			public const int textSpacerNoButtons = 2131363121;
			
			public const int textSpacerNoTitle = 2131363122;
			
			public const int textStart = 2131363123;
			
			public const int textTop = 2131363124;
			
			public const int textVibrate = 2131363125;
			
			public const int textView1 = 2131363126;
			
			public const int textViewBeta = 2131363127;
			
			public const int textViewDigitalKeyOnAppHDR = 2131363128;
			
			public const int textViewSound = 2131363129;
			
			public const int textViewStatus = 2131363130;
			
			public const int textViewVersion = 2131363131;
			
			public const int textView_code = 2131363132;
			
			public const int textView_countryCode = 2131363133;
			
			public const int textView_countryName = 2131363134;
			
			public const int textView_noresult = 2131363135;
			
			public const int textView_selectedCountry = 2131363136;
			
			public const int textView_title = 2131363137;
			
			public const int text_input_end_icon = 2131363138;
			
			public const int text_input_error_icon = 2131363139;
			
			public const int text_input_start_icon = 2131363140;
			
			public const int textinput_counter = 2131363141;
			
			public const int textinput_error = 2131363142;
			
			public const int textinput_helper_text = 2131363143;
			
			public const int textinput_placeholder = 2131363144;
			
			public const int textinput_prefix_text = 2131363145;
			
			public const int textinput_suffix_text = 2131363146;
			
			public const int thirdStep = 2131363147;
			
			public const int time = 2131363148;
			
			public const int title = 2131363149;
			
			public const int titleDividerNoCustom = 2131363150;
			
			public const int title_template = 2131363151;
			
			public const int toggle = 2131363152;
			
			public const int toolbar = 2131363153;
			
			public const int toolbarAlertScreen = 2131363155;
			
			public const int toolbarASScreen = 2131363154;
			
			public const int toolbarBleLogScreen = 2131363156;
			
			public const int toolbarCall911 = 2131363157;
			
			public const int toolbarDirectoryActivity = 2131363158;
			
			public const int toolbarEmergencyApprovalScreen = 2131363159;
			
			public const int toolbarEmergencyReportedActivity = 2131363160;
			
			public const int toolbarEmergencyScreen = 2131363161;
			
			public const int toolbarHeader = 2131363162;
			
			public const int toolbarHomeScreen = 2131363163;
			
			public const int toolbarHowTo = 2131363164;
			
			public const int toolbarIcon = 2131363165;
			
			public const int toolbarIconText = 2131363166;
			
			public const int toolbarRegisterScreen = 2131363167;
			
			public const int toolbarScreen = 2131363168;
			
			public const int toolbarScreenReminder = 2131363169;
			
			public const int toolbarTermsConditions = 2131363170;
			
			public const int toolbarTxt = 2131363171;
			
			public const int top = 2131363172;
			
			public const int topPanel = 2131363173;
			
			public const int TOP_END = 2131361856;
			
			public const int top_Panel = 2131363174;
			
			public const int TOP_START = 2131361857;
			
			public const int touchless_elevator = 2131363176;
			
			public const int touch_outside = 2131363175;
			
			public const int transitionToEnd = 2131363177;
			
			public const int transitionToStart = 2131363178;
			
			public const int transition_current_scene = 2131363179;
			
			public const int transition_layout_save = 2131363180;
			
			public const int transition_position = 2131363181;
			
			public const int transition_scene_layoutid_cache = 2131363182;
			
			public const int transition_transform = 2131363183;
			
			public const int triangle = 2131363184;
			
			public const int tutorial = 2131363185;
			
			public const int txtAccessDenie = 2131363186;
			
			public const int txtActionBar = 2131363187;
			
			public const int txtactivateKastlealerts = 2131363465;
			
			public const int txtAdditionalInfo = 2131363190;
			
			public const int txtAdditionlInfo = 2131363191;
			
			public const int txtAddPersonnel = 2131363188;
			
			public const int txtAddPicture = 2131363189;
			
			public const int txtAddress = 2131363192;
			
			public const int txtAddress1 = 2131363193;
			
			public const int txtAdvanceSetting = 2131363194;
			
			public const int txtAlarms = 2131363195;
			
			public const int txtAlert = 2131363196;
			
			public const int txtAlertCanceled = 2131363197;
			
			public const int txtAlertcancelnetwork = 2131363205;
			
			public const int txtAlertHasSent = 2131363198;
			
			public const int txtAlertHeader = 2131363199;
			
			public const int txtAlertInitiated = 2131363200;
			
			public const int txtAlertMessage = 2131363201;
			
			public const int txtAlertSending = 2131363202;
			
			public const int txtAlertSent = 2131363203;
			
			public const int txtAlertTime = 2131363204;
			
			public const int txtAllDone = 2131363206;
			
			public const int txtAllUsers = 2131363207;
			
			public const int txtAlrt = 2131363208;
			
			public const int txtAppactivation = 2131363213;
			
			public const int txtAppLastUpdate = 2131363209;
			
			public const int txtAppLastUpdateTime = 2131363210;
			
			public const int txtAppropriate = 2131363214;
			
			public const int txtAppropriateAction = 2131363215;
			
			public const int txtApproveAlert = 2131363216;
			
			public const int txtAppUpdate = 2131363211;
			
			public const int txtAppVersion = 2131363212;
			
			public const int txtAs = 2131363217;
			
			public const int txtAsAlert = 2131363218;
			
			public const int txtAuthorizeVisitor = 2131363219;
			
			public const int txtBack = 2131363220;
			
			public const int txtBldLockDownHeader = 2131363221;
			
			public const int txtBldState = 2131363222;
			
			public const int txtBldStateMsg = 2131363223;
			
			public const int txtBottom = 2131363224;
			
			public const int txtBottomMsg1 = 2131363225;
			
			public const int txtBottomMsg2 = 2131363226;
			
			public const int txtBottomMsg3 = 2131363227;
			
			public const int txtBottomMsg4 = 2131363228;
			
			public const int txtBuildingAddress = 2131363229;
			
			public const int txtBuildingFirst = 2131363230;
			
			public const int txtBuildingName = 2131363231;
			
			public const int txtBuildingSecond = 2131363232;
			
			public const int txtBuildingThird = 2131363233;
			
			public const int txtCancel = 2131363234;
			
			public const int txtCancelAlert = 2131363235;
			
			public const int txtCancelVerification = 2131363236;
			
			public const int txtCenterStatus = 2131363237;
			
			public const int txtChooseBuilding = 2131363238;
			
			public const int txtConfirmPin = 2131363239;
			
			public const int txtContactEmail = 2131363240;
			
			public const int txtContactkastle = 2131363242;
			
			public const int txtContactPhone = 2131363241;
			
			public const int txtControlDoor = 2131363243;
			
			public const int txtCopyRight = 2131363244;
			
			public const int txtCopyRightYear = 2131363245;
			
			public const int txtCount1 = 2131363246;
			
			public const int txtCount2 = 2131363247;
			
			public const int txtCount3 = 2131363248;
			
			public const int txtCurrentPinLayout = 2131363249;
			
			public const int txtdata1 = 2131363466;
			
			public const int txtdata2 = 2131363467;
			
			public const int txtdata3 = 2131363468;
			
			public const int txtdata4 = 2131363469;
			
			public const int txtdata5 = 2131363470;
			
			public const int txtdata6 = 2131363471;
			
			public const int txtdata7 = 2131363472;
			
			public const int txtdata8 = 2131363473;
			
			public const int txtDate = 2131363250;
			
			public const int txtDesc = 2131363251;
			
			public const int txtDiscription = 2131363252;
			
			public const int txtDocs = 2131363253;
			
			public const int txtDocument = 2131363254;
			
			public const int txtDone = 2131363255;
			
			public const int txtDoorHearder = 2131363256;
			
			public const int txtDoorSettings = 2131363257;
			
			public const int txtDoors = 2131363258;
			
			public const int txtDoorsDescription = 2131363259;
			
			public const int txtEditInfo = 2131363261;
			
			public const int txtEmail = 2131363262;
			
			public const int txtEMail = 2131363260;
			
			public const int txtEmergency = 2131363263;
			
			public const int txtEmergencyLocation = 2131363264;
			
			public const int txtEmergencyResolution = 2131363265;
			
			public const int txtEmergencyResolvedTop = 2131363266;
			
			public const int txtEmergencyResolvedTop1 = 2131363267;
			
			public const int txtEmergencyTypeHeader = 2131363268;
			
			public const int txtEnableDisableHandsFree = 2131363269;
			
			public const int txtEndTut = 2131363270;
			
			public const int txtEnterPin = 2131363271;
			
			public const int txtError = 2131363272;
			
			public const int txtError1 = 2131363273;
			
			public const int txtErrorPinMessage = 2131363274;
			
			public const int txtFar = 2131363276;
			
			public const int txtFireAlertSent = 2131363277;
			
			public const int txtFitnessCenter1 = 2131363278;
			
			public const int txtFitnessCenter2 = 2131363279;
			
			public const int txtFitnessCenter3 = 2131363280;
			
			public const int txtFLoor = 2131363275;
			
			public const int txtForgetPin = 2131363281;
			
			public const int txtforgot = 2131363474;
			
			public const int txtFri = 2131363282;
			
			public const int txtGallery = 2131363283;
			
			public const int txtGarage = 2131363284;
			
			public const int txtgaragedata1 = 2131363475;
			
			public const int txtgaragedata2 = 2131363476;
			
			public const int txtHandsFree = 2131363285;
			
			public const int txtHeaderAlert = 2131363286;
			
			public const int txtHintMsg = 2131363287;
			
			public const int txtIHaveRead = 2131363288;
			
			public const int txtIfThereAre = 2131363289;
			
			public const int txtIfYourElevators = 2131363290;
			
			public const int txtInTime = 2131363291;
			
			public const int txtInTimePeriod = 2131363292;
			
			public const int txtInTimeValue = 2131363293;
			
			public const int txtInitatorMsg = 2131363294;
			
			public const int txtInitialReport = 2131363295;
			
			public const int txtInoneHour = 2131363296;
			
			public const int txtInterval = 2131363297;
			
			public const int txtIsIC = 2131363298;
			
			public const int txtJustChoose = 2131363299;
			
			public const int txtLastAppUpdatedOn = 2131363300;
			
			public const int txtLastUpdate = 2131363301;
			
			public const int txtLastUpdateOn = 2131363302;
			
			public const int txtLayout = 2131363303;
			
			public const int txtleftStatus = 2131363477;
			
			public const int txtleftStatusVerify = 2131363478;
			
			public const int txtLobby = 2131363304;
			
			public const int txtlobbydata4 = 2131363479;
			
			public const int txtlobbydata5 = 2131363480;
			
			public const int txtlobbydata6 = 2131363481;
			
			public const int txtlobbydata7 = 2131363482;
			
			public const int txtLocation = 2131363305;
			
			public const int txtLocationLayout = 2131363306;
			
			public const int txtLocationPowerOutage = 2131363307;
			
			public const int txtLocationSentHeader = 2131363308;
			
			public const int txtLocationShare = 2131363309;
			
			public const int txtLocationSharePower = 2131363310;
			
			public const int txtLoginmykastle = 2131363311;
			
			public const int txtMessage = 2131363312;
			
			public const int txtMessageText = 2131363313;
			
			public const int txtMobNumber = 2131363314;
			
			public const int txtMobNumber1 = 2131363315;
			
			public const int txtMobNumber1Layout = 2131363316;
			
			public const int txtMobNumberLayout = 2131363317;
			
			public const int txtMon = 2131363318;
			
			public const int txtName = 2131363319;
			
			public const int txtNameLayout = 2131363320;
			
			public const int txtNear = 2131363321;
			
			public const int txtNeedAlertPin = 2131363322;
			
			public const int txtNeedHelpCount = 2131363323;
			
			public const int txtNewNumber = 2131363324;
			
			public const int txtNextWeek = 2131363325;
			
			public const int txtNormal = 2131363326;
			
			public const int txtNotRecieveOtp = 2131363327;
			
			public const int txtNotRespondedCount = 2131363328;
			
			public const int txtNotificationDate = 2131363329;
			
			public const int txtNotificationDescription = 2131363330;
			
			public const int txtNotificationTitle = 2131363331;
			
			public const int txtNotifications = 2131363332;
			
			public const int txtNotifyPowerOutage = 2131363333;
			
			public const int txtNowReady = 2131363334;
			
			public const int txtOccupantContact = 2131363335;
			
			public const int txtOccupantCount = 2131363336;
			
			public const int txtOccupantName = 2131363337;
			
			public const int txtOpenGate = 2131363338;
			
			public const int txtOr = 2131363339;
			
			public const int txtOtherAlertSent = 2131363340;
			
			public const int txtOutTime = 2131363341;
			
			public const int txtOutTimePeriod = 2131363342;
			
			public const int txtOutTimeValue = 2131363343;
			
			public const int txtPermises = 2131363344;
			
			public const int txtPhone = 2131363345;
			
			public const int txtPhoneNo = 2131363346;
			
			public const int txtPhoneNumber = 2131363347;
			
			public const int txtPhoneUpdated = 2131363348;
			
			public const int txtPin = 2131363349;
			
			public const int txtPleaseReview = 2131363350;
			
			public const int txtPowerOutageSent = 2131363351;
			
			public const int txtPreferredDestinationFloor = 2131363352;
			
			public const int txtPrivacyPolicy = 2131363353;
			
			public const int txtPrivacyPolicy1 = 2131363354;
			
			public const int txtProfileEmail = 2131363355;
			
			public const int txtProfileName = 2131363356;
			
			public const int txtPutPhoneSilent = 2131363357;
			
			public const int txtRaiseAlarm = 2131363358;
			
			public const int txtReaderName = 2131363359;
			
			public const int txtRefreshReaders = 2131363360;
			
			public const int txtRefreshedOn = 2131363361;
			
			public const int txtRegisteredNo = 2131363362;
			
			public const int txtRegisteredNoLayout = 2131363363;
			
			public const int txtRegisteredNoMsg = 2131363364;
			
			public const int txtRegisteredNoMsgLayout = 2131363365;
			
			public const int txtRememberDrill = 2131363366;
			
			public const int txtRemindYouAgain = 2131363367;
			
			public const int txtReportAuthorities = 2131363368;
			
			public const int txtResendPin = 2131363369;
			
			public const int txtResetPin = 2131363370;
			
			public const int txtResolveEmergencyMessage = 2131363371;
			
			public const int txtResolveEmergencyMsg = 2131363372;
			
			public const int txtResolveEmergencyTop = 2131363373;
			
			public const int txtRightStatus = 2131363374;
			
			public const int txtRightStatusVerify = 2131363375;
			
			public const int txtRunningVersion = 2131363376;
			
			public const int txtSafeCount = 2131363377;
			
			public const int txtSafetyStatus = 2131363378;
			
			public const int txtSat = 2131363379;
			
			public const int txtSeconds = 2131363380;
			
			public const int txtSeelectDes = 2131363381;
			
			public const int txtSeenCount = 2131363382;
			
			public const int txtSeenUsers = 2131363383;
			
			public const int txtSelectBuilding = 2131363384;
			
			public const int txtSend = 2131363385;
			
			public const int txtSettingCoach = 2131363386;
			
			public const int txtShareInformation = 2131363387;
			
			public const int txtSkipTut = 2131363388;
			
			public const int txtSun = 2131363389;
			
			public const int txtSwipe = 2131363390;
			
			public const int txtSystemaAministratorAccess = 2131363391;
			
			public const int txtTakePhoto = 2131363392;
			
			public const int txtTapToNav = 2131363393;
			
			public const int txtTempPin = 2131363394;
			
			public const int txtTerms = 2131363395;
			
			public const int txtTermsConditions = 2131363396;
			
			public const int txtTermsConditionsA1 = 2131363397;
			
			public const int txtTermsConditionsA2 = 2131363398;
			
			public const int txtTermsConditionsA3 = 2131363399;
			
			public const int txtTermsConditionsA4 = 2131363400;
			
			public const int txtTermsConditionsA5 = 2131363401;
			
			public const int txtTermsConditionsA6 = 2131363402;
			
			public const int txtTermsConditionsA7 = 2131363403;
			
			public const int txtTermsConditionsQ1 = 2131363404;
			
			public const int txtTermsConditionsQ2 = 2131363405;
			
			public const int txtTermsConditionsQ3 = 2131363406;
			
			public const int txtTermsConditionsQ4 = 2131363407;
			
			public const int txtTermsConditionsQ5 = 2131363408;
			
			public const int txtTermsConditionsQ6 = 2131363409;
			
			public const int txtTermsConditionsQ7 = 2131363410;
			
			public const int txtThanksFor = 2131363411;
			
			public const int txtThu = 2131363412;
			
			public const int txtTime = 2131363413;
			
			public const int txtTime1 = 2131363414;
			
			public const int txtTime2 = 2131363415;
			
			public const int txtTime3 = 2131363416;
			
			public const int txtTomorrow = 2131363417;
			
			public const int txtToolBarReminder = 2131363418;
			
			public const int txtToolbar = 2131363419;
			
			public const int txtToolbarASTitle = 2131363420;
			
			public const int txtTrubleShooting = 2131363421;
			
			public const int txtTue = 2131363422;
			
			public const int txtUnlockDoor = 2131363423;
			
			public const int txtUnlockDown = 2131363424;
			
			public const int txtUnseenCount = 2131363425;
			
			public const int txtUnseenUsers = 2131363426;
			
			public const int txtUpdateNumber = 2131363427;
			
			public const int txtUpdatedNumber = 2131363428;
			
			public const int txtVersion = 2131363429;
			
			public const int txtVideoTitle = 2131363430;
			
			public const int txtViewBlOff = 2131363431;
			
			public const int txtViewBlOffDesc = 2131363432;
			
			public const int txtViewBlOffDescElevator = 2131363433;
			
			public const int txtViewBlOffElevator = 2131363434;
			
			public const int txtViewBleLogs = 2131363435;
			
			public const int txtViewCount = 2131363436;
			
			public const int txtViewCountOfficial = 2131363437;
			
			public const int txtViewDoorOpen = 2131363438;
			
			public const int txtViewDoorSensitivity = 2131363439;
			
			public const int txtViewForgotPin = 2131363440;
			
			public const int txtViewHdnReaderId = 2131363441;
			
			public const int txtViewLocationCaption = 2131363442;
			
			public const int txtViewNameCaption = 2131363443;
			
			public const int txtViewNoAccess = 2131363444;
			
			public const int txtViewNoAccess2 = 2131363445;
			
			public const int txtViewNoDoor = 2131363446;
			
			public const int txtViewNoDoorDesc = 2131363447;
			
			public const int txtViewNoElevatorDesc = 2131363448;
			
			public const int txtViewReaderNameCenter = 2131363449;
			
			public const int txtViewReaderNameCenterFailed = 2131363450;
			
			public const int txtViewReaderNameLeft = 2131363451;
			
			public const int txtViewReaderNameRight = 2131363452;
			
			public const int txtViewUserFirstName = 2131363453;
			
			public const int txtViewUserName = 2131363454;
			
			public const int txtWed = 2131363455;
			
			public const int txtWorkDays = 2131363456;
			
			public const int txtWorkHours = 2131363457;
			
			public const int txtYouNotify = 2131363458;
			
			public const int txtYourClientServiceTeam = 2131363459;
			
			public const int txt_LastUpdated = 2131363460;
			
			public const int txt_count = 2131363461;
			
			public const int txt_date = 2131363462;
			
			public const int txt_fitness_center = 2131363463;
			
			public const int txt_msg = 2131363464;
			
			public const int txttemporary_PIN = 2131363483;
			
			public const int txtupdate_Phone = 2131363484;
			
			public const int @unchecked = 2131363485;
			
			public const int underlineViewforgot = 2131363486;
			
			public const int UndoImg = 2131361863;
			
			public const int UndoText = 2131361864;
			
			public const int uniform = 2131363487;
			
			public const int unlabeled = 2131363488;
			
			public const int unlockDoor = 2131363489;
			
			public const int up = 2131363490;
			
			public const int UPBackground = 2131361860;
			
			public const int UPSBackground = 2131361861;
			
			public const int updateSuccessIcon = 2131363491;
			
			public const int useLogo = 2131363492;
			
			public const int use_fingerprint_in_future_check = 2131363493;
			
			public const int UVBackground = 2131361862;
			
			public const int vAll = 2131363494;
			
			public const int vDoors = 2131363495;
			
			public const int vElevators = 2131363496;
			
			public const int vFav = 2131363497;
			
			public const int vOfficial = 2131363498;
			
			public const int vSpaces = 2131363499;
			
			public const int vertical_only = 2131363502;
			
			public const int verifyImageLayout = 2131363500;
			
			public const int verticalSeperator = 2131363501;
			
			public const int VideoBackground = 2131361865;
			
			public const int videoList = 2131363503;
			
			public const int view = 2131363504;
			
			public const int view1 = 2131363505;
			
			public const int view2 = 2131363506;
			
			public const int viewEdi = 2131363507;
			
			public const int viewEdi2 = 2131363508;
			
			public const int viewEdit = 2131363509;
			
			public const int viewEdit2 = 2131363510;
			
			public const int viewMock = 2131363511;
			
			public const int viewPager = 2131363512;
			
			public const int view_offset_helper = 2131363513;
			
			public const int view_transition = 2131363514;
			
			public const int view_tree_lifecycle_owner = 2131363515;
			
			public const int view_tree_saved_state_registry_owner = 2131363516;
			
			public const int view_tree_view_model_store_owner = 2131363517;
			
			public const int visible = 2131363518;
			
			public const int visible_removing_fragment_view_tag = 2131363519;
			
			public const int vwtxtYourClientServiceTeam = 2131363520;
			
			public const int webViewMyGaldarix = 2131363521;
			
			public const int webviewlayout = 2131363522;
			
			public const int west = 2131363523;
			
			public const int wide = 2131363524;
			
			public const int widgetBackground = 2131363525;
			
			public const int widget_headerName = 2131363526;
			
			public const int widget_lock = 2131363527;
			
			public const int widget_logo = 2131363528;
			
			public const int widget_noReader = 2131363529;
			
			public const int withinBounds = 2131363531;
			
			public const int withText = 2131363530;
			
			public const int wrap = 2131363532;
			
			public const int wrap_content = 2131363533;
			
			public const int wrap_content_constrained = 2131363534;
			
			public const int x_left = 2131363535;
			
			public const int x_right = 2131363536;
			
			public const int zero_corner_chip = 2131363537;
		}
	}
}
#pragma warning restore 1591
