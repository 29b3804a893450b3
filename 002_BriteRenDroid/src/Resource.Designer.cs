#pragma warning disable 1591

namespace BriteRen.Droid {
	
	
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		
		public partial class Animation {
			
			// aapt resource value: 0x7f040000
			public const int animator_slide_in_left = 2130968576;
			
			// aapt resource value: 0x7f040001
			public const int animator_slide_in_right = 2130968577;
			
			// aapt resource value: 0x7f040002
			public const int animator_slide_out_left = 2130968578;
			
			// aapt resource value: 0x7f040003
			public const int animator_slide_out_right = 2130968579;
			
			// aapt resource value: 0x7f040010
			public const int slide_in_from_left = 2130968592;
			
			// aapt resource value: 0x7f040011
			public const int slide_in_from_right = 2130968593;
			
			// aapt resource value: 0x7f040004
			public const int slide_in_left = 2130968580;
			
			// aapt resource value: 0x7f040005
			public const int slide_in_right = 2130968581;
			
			// aapt resource value: 0x7f040006
			public const int slide_out_left = 2130968582;
			
			// aapt resource value: 0x7f040007
			public const int slide_out_right = 2130968583;
			
			// aapt resource value: 0x7f040012
			public const int slide_out_to_left = 2130968594;
			
			// aapt resource value: 0x7f040013
			public const int slide_out_to_right = 2130968595;
			
			static Animation() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation() {
			}
		}
		
		public partial class Attribute {
			
			// aapt resource value: 0x7f010000
			public const int absoluteMaxValue = 2130771968;
			
			// aapt resource value: 0x7f010001
			public const int absoluteMinValue = 2130771969;
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public partial class Color {
			
			// aapt resource value: 0x7f0c0000
			public const int athens_gray = 2131492864;
			
			// aapt resource value: 0x7f0c0001
			public const int breakers = 2131492865;
			
			// aapt resource value: 0x7f0c0002
			public const int gray = 2131492866;
			
			// aapt resource value: 0x7f0c0003
			public const int jazz = 2131492867;
			
			// aapt resource value: 0x7f0c0004
			public const int lemon = 2131492868;
			
			// aapt resource value: 0x7f0c0005
			public const int old_lavender = 2131492869;
			
			// aapt resource value: 0x7f0c0006
			public const int pending_grey = 2131492870;
			
			// aapt resource value: 0x7f0c0007
			public const int perano = 2131492871;
			
			// aapt resource value: 0x7f0c0008
			public const int private_invite = 2131492872;
			
			// aapt resource value: 0x7f0c0009
			public const int risingGrey = 2131492873;
			
			// aapt resource value: 0x7f0c000a
			public const int today_highlight_colour = 2131492874;
			
			// aapt resource value: 0x7f0c000b
			public const int tuna = 2131492875;
			
			// aapt resource value: 0x7f0c000c
			public const int white = 2131492876;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public partial class Drawable {
			
			// aapt resource value: 0x7f020000
			public const int Featured = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int big_marker = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int big_marker_featured = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int button_rectangle_blue = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int button_rectangle_orange = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int declined_icon = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int deer = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int duck = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int edit_text_rectangle = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int edit_text_rectangle_bottom = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int edit_text_rectangle_bottom_error = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int edit_text_rectangle_error = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int edit_text_rectangle_top = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int edit_text_rectangle_top_error = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int email = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int goose = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int grouse = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int half_edit_text = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int half_edit_text_error = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int hare = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int hot = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int hot_list = 2130837525;
			
			// aapt resource value: 0x7f020016
			public const int ic_launcher_APP = 2130837526;
			
			// aapt resource value: 0x7f020017
			public const int ic_location__minimap = 2130837527;
			
			// aapt resource value: 0x7f020018
			public const int ic_support = 2130837528;
			
			// aapt resource value: 0x7f020019
			public const int ic_user_location = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public const int icn_marker = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public const int label_blue = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public const int label_blue_check = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public const int nextbutton = 2130837533;
			
			// aapt resource value: 0x7f02001e
			public const int onBoarding_Slide_01 = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public const int onBoarding_Slide_02 = 2130837535;
			
			// aapt resource value: 0x7f020020
			public const int onBoarding_Slide_03 = 2130837536;
			
			// aapt resource value: 0x7f020021
			public const int partridge = 2130837537;
			
			// aapt resource value: 0x7f020022
			public const int pending = 2130837538;
			
			// aapt resource value: 0x7f020023
			public const int pending_icon = 2130837539;
			
			// aapt resource value: 0x7f020024
			public const int pheasant = 2130837540;
			
			// aapt resource value: 0x7f020025
			public const int phone = 2130837541;
			
			// aapt resource value: 0x7f020026
			public const int pigeon = 2130837542;
			
			// aapt resource value: 0x7f020027
			public const int pin = 2130837543;
			
			// aapt resource value: 0x7f020028
			public const int ptarmigan = 2130837544;
			
			// aapt resource value: 0x7f020029
			public const int send_large = 2130837545;
			
			// aapt resource value: 0x7f02002a
			public const int sendbutton = 2130837546;
			
			// aapt resource value: 0x7f02002b
			public const int snipe = 2130837547;
			
			// aapt resource value: 0x7f02002c
			public const int square_frame_grey = 2130837548;
			
			// aapt resource value: 0x7f02002d
			public const int square_frame_pending = 2130837549;
			
			// aapt resource value: 0x7f02002e
			public const int square_large_blue = 2130837550;
			
			// aapt resource value: 0x7f02002f
			public const int square_large_checked = 2130837551;
			
			// aapt resource value: 0x7f020030
			public const int square_large_unchecked = 2130837552;
			
			// aapt resource value: 0x7f020031
			public const int stop = 2130837553;
			
			// aapt resource value: 0x7f020032
			public const int thumbs_down = 2130837554;
			
			// aapt resource value: 0x7f020033
			public const int tick = 2130837555;
			
			// aapt resource value: 0x7f020034
			public const int tick_list = 2130837556;
			
			// aapt resource value: 0x7f020035
			public const int transparent_button_disabled = 2130837557;
			
			// aapt resource value: 0x7f020036
			public const int transparent_button_enabled = 2130837558;
			
			// aapt resource value: 0x7f020037
			public const int transparent_square_checkbox = 2130837559;
			
			// aapt resource value: 0x7f020038
			public const int transparent_square_checkbox_checked = 2130837560;
			
			// aapt resource value: 0x7f020039
			public const int upload_button_disabled = 2130837561;
			
			// aapt resource value: 0x7f02003a
			public const int upload_button_enabled = 2130837562;
			
			// aapt resource value: 0x7f02003b
			public const int user_group_search = 2130837563;
			
			// aapt resource value: 0x7f02003c
			public const int user_search = 2130837564;
			
			// aapt resource value: 0x7f02003d
			public const int white_background = 2130837565;
			
			// aapt resource value: 0x7f02003e
			public const int woodcock = 2130837566;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public partial class Id {
			
			public const int ALT = 2131558470;
			
			public const int CTRL = 2131558471;
			
			public const int FUNCTION = 2131558472;
			
			public const int META = 2131558473;
			
			public const int MvvmCrossTagId = 2131558436;
			
			public const int MvxBindingTagUnique = 2131558437;
			
			public const int QuarryCountTableContainer = 2131559126;
			
			public const int SHIFT = 2131558474;
			
			public const int SYM = 2131558475;
			
			public const int ShootContentFrame = 2131559127;
			
			public const int SignInContentFrame = 2131559128;
			
			public const int ViewPager = 2131559129;
			
			public const int action0 = 2131558916;
			
			public const int actionMenu_Info = 2131559121;
			
			public const int actionMenu_Settings = 2131559120;
			
			public const int action_bar = 2131558570;
			
			public const int action_bar_activity_content = 2131558401;
			
			public const int action_bar_container = 2131558569;
			
			public const int action_bar_root = 2131558565;
			
			public const int action_bar_spinner = 2131558402;
			
			public const int action_bar_subtitle = 2131558535;
			
			public const int action_bar_title = 2131558534;
			
			public const int action_container = 2131558913;
			
			public const int action_context_bar = 2131558571;
			
			public const int action_divider = 2131558920;
			
			public const int action_image = 2131558914;
			
			public const int action_menu_divider = 2131558403;
			
			public const int action_menu_presenter = 2131558404;
			
			public const int action_mode_bar = 2131558567;
			
			public const int action_mode_bar_stub = 2131558566;
			
			public const int action_mode_close_button = 2131558536;
			
			public const int action_text = 2131558915;
			
			public const int actions = 2131558929;
			
			public const int activity_chooser_view_content = 2131558537;
			
			public const int alerts_recycler_view = 2131559130;
			
			public const int avatar_image = 2131559131;
			
			public const int back_button = 2131559132;
			
			public const int background_bottom_padding = 2131559133;
			
			public const int background_layout = 2131559134;
			
			public const int banner_layout = 2131559135;
			
			public const int baseView = 2131559136;
			
			public const int button = 2131559137;
			
			public const int buttonPicture = 2131559138;
			
			public const int calendar_grid_view = 2131559139;
			
			public const int calendar_layout = 2131559140;
			
			public const int chatMessageRecyclerView = 2131559141;
			
			public const int chatOptions = 2131559142;
			
			public const int closeButton = 2131559143;
			
			public const int commonProgressBar = 2131559144;
			
			public const int content_frame = 2131559145;
			
			public const int dropdownView = 2131559146;
			
			public const int editTextSearch = 2131559147;
			
			public const int edit_bag_quarry_list = 2131559148;
			
			public const int emailPreferenceCheckBox = 2131559149;
			
			public const int emailView = 2131559150;
			
			public const int email_edit_text_view = 2131559151;
			
			public const int enquiryConfirmationButton = 2131559152;
			
			public const int enquiryEmail = 2131559153;
			
			public const int enquiryPhoneNumber = 2131559154;
			
			public const int event_note_recyclerview = 2131559155;
			
			public const int exitIconImageView = 2131559156;
			
			public const int explore_loading_indicator = 2131559157;
			
			public const int field_phone_number = 2131559158;
			
			public const int filterButton = 2131559159;
			
			public const int filtersBack_imageView = 2131559160;
			
			public const int first_name_edit_text = 2131559161;
			
			public const int frag_location_is_verified_ad = 2131559162;
			
			public const int fragment_content = 2131559163;
			
			public const int fullScreenMenu = 2131559164;
			
			public const int galleryViewLarge_recyclerView = 2131559165;
			
			public const int galleryView_recyclerView = 2131559166;
			
			public const int go_back_button = 2131559167;
			
			public const int graph = 2131559168;
			
			public const int guideline_image = 2131559169;
			
			public const int gunParticipantListView = 2131559170;
			
			public const int gunRecyclerView = 2131559171;
			
			public const int homeTray = 2131559172;
			
			public const int homeTrayButton = 2131559173;
			
			public const int homeTrayDismissButton = 2131559174;
			
			public const int homeTrayTwoButton = 2131559175;
			
			public const int hometrayFourButton = 2131559176;
			
			public const int imageViewSearchBack = 2131559177;
			
			public const int inCommonInvitationsRecyclerView = 2131559178;
			
			public const int inCommonList_RecyclerView = 2131559179;
			
			public const int invites_sent_table = 2131559180;
			
			public const int last_name_edit_text = 2131559181;
			
			public const int linearLayoutSearch = 2131559182;
			
			public const int listSyndicate = 2131559183;
			
			public const int load_fragment_container = 2131559184;
			
			public const int locationAndCardLayout = 2131559185;
			
			public const int locationSearchEditText = 2131559186;
			
			public const int location_cover = 2131559187;
			
			public const int location_map = 2131559188;
			
			public const int locationsRecyclerView = 2131559189;
			
			public const int loginView = 2131559190;
			
			public const int main_fragment_layout = 2131559191;
			
			public const int main_register_dialog_layout = 2131559192;
			
			public const int mapView = 2131559193;
			
			public const int map_view = 2131559194;
			
			public const int maxBagSize = 2131559195;
			
			public const int mn_relative_layout = 2131559196;
			
			public const int month_text_view_one = 2131559197;
			
			public const int month_text_view_two = 2131559198;
			
			public const int noPreferenceCheckBox = 2131559199;
			
			public const int notesBackground = 2131559200;
			
			public const int notesEditText = 2131559201;
			
			public const int notesLayoutView = 2131559202;
			
			public const int offlineBanner = 2131559203;
			
			public const int offlineButton = 2131559204;
			
			public const int offline_banner_text = 2131559205;
			
			public const int onboarding_imageView = 2131559206;
			
			public const int password = 2131559207;
			
			public const int passwordField = 2131559208;
			
			public const int password_edit_text_view = 2131559209;
			
			public const int phoneNumberView = 2131559210;
			
			public const int phonePreferenceCheckBox = 2131559211;
			
			public const int phone_number_edit_text_view = 2131559212;
			
			public const int preferenceBackground = 2131559213;
			
			public const int profile_menu_button = 2131559214;
			
			public const int progressBar = 2131559215;
			
			public const int rangeSlider = 2131559216;
			
			public const int recyclerView = 2131559217;
			
			public const int recycler_view = 2131559218;
			
			public const int register_confirm_button = 2131559219;
			
			public const int relativeLayout = 2131559220;
			
			public const int repeatPasswordField = 2131559221;
			
			public const int repeat_password_edit_text_view = 2131559222;
			
			public const int screen_title = 2131559223;
			
			public const int shootGalleryEmptyDropDownZone = 2131559224;
			
			public const int shootGallery_camera_button = 2131559225;
			
			public const int shootGallery_dropdown = 2131559226;
			
			public const int shootLargeGalleryView = 2131559227;
			
			public const int shootLocation = 2131559228;
			
			public const int shootPostCode = 2131559229;
			
			public const int shootRecyclerView = 2131559230;
			
			public const int sign_up_first_name_edit_text_view = 2131559231;
			
			public const int sign_up_last_name_edit_text_view = 2131559232;
			
			public const int sliderControl = 2131559233;
			
			public const int sliderDistance = 2131559234;
			
			public const int smallGalleryContainer = 2131559235;
			
			public const int syndicateList = 2131559236;
			
			public const int syndicateRecyclerView = 2131559237;
			
			public const int tabs = 2131559238;
			
			public const int textview_countrycode = 2131559239;
			
			public const int thank_you_dialog_layout = 2131559240;
			
			public const int title_text_view = 2131559241;
			
			public const int upcoming_shoot_list_item_container = 2131559242;
			
			public const int upcoming_shoot_recycler_view = 2131559243;
			
			public const int upload_photo_to_recycler_view = 2131559244;
			
			public const int upload_section_cell_header_border = 2131559245;
			
			public const int upload_section_cell_title = 2131559246;
			
			public const int username = 2131559247;
			
			public const int viewHiddenImagesCheckbox = 2131559248;
			
			public const int viewHiddenImagesText = 2131559249;
			
			public const int viewPagerLicence = 2131559250;
			
			public const int viewpager = 2131559251;
			
			public const int voucher_code_edit_text_view = 2131559252;
			
			public const int @add = 2131558459;
			
			public const int adjust_height = 2131558443;
			
			public const int adjust_width = 2131558444;
			
			public const int alertTitle = 2131558556;
			
			public const int all = 2131558512;
			
			public const int always = 2131558476;
			
			public const int always_allow = 2131558529;
			
			public const int @async = 2131558525;
			
			public const int auto = 2131558448;
			
			public const int b_reset = 2131558779;
			
			public const int banner = 2131559061;
			
			public const int banner_content = 2131559063;
			
			public const int banner_pull = 2131559062;
			
			public const int barrier = 2131558521;
			
			public const int beginning = 2131558467;
			
			public const int blocking = 2131558526;
			
			public const int body = 2131559068;
			
			public const int bottom = 2131558481;
			
			public const int browser_actions_header_text = 2131558622;
			
			public const int browser_actions_menu_item_icon = 2131558624;
			
			public const int browser_actions_menu_item_text = 2131558625;
			
			public const int browser_actions_menu_items = 2131558623;
			
			public const int browser_actions_menu_view = 2131558621;
			
			public const int btn_accept_button = 2131558797;
			
			public const int btn_add_button = 2131558661;
			
			public const int btn_add_from_gallery = 2131558974;
			
			public const int btn_add_to_calendar = 2131559083;
			
			public const int btn_apply_filters = 2131558781;
			
			public const int btn_cancel_search = 2131558967;
			
			public const int btn_cancel_shoot = 2131559093;
			
			public const int btn_chat_button = 2131558798;
			
			public const int btn_chat_with = 2131558842;
			
			public const int btn_confirm_button = 2131559042;
			
			public const int btn_confirm_guns = 2131558826;
			
			public const int btn_confirm_size = 2131558720;
			
			public const int btn_contact_shoot = 2131558860;
			
			public const int btn_container = 2131559094;
			
			public const int btn_create_new_password = 2131558684;
			
			public const int btn_create_new_shoot = 2131558843;
			
			public const int btn_decline_button = 2131558796;
			
			public const int btn_edit_bag = 2131559090;
			
			public const int btn_edit_note = 2131558751;
			
			public const int btn_edit_profile_picture = 2131559096;
			
			public const int btn_enter_shoot = 2131558620;
			
			public const int btn_filter_locations = 2131558760;
			
			public const int btn_get_direction = 2131558861;
			
			public const int btn_go_to_notifications = 2131558893;
			
			public const int btn_go_to_shoot = 2131558884;
			
			public const int btn_invite_gun = 2131558689;
			
			public const int btn_invite_recommend = 2131558848;
			
			public const int btn_login = 2131558951;
			
			public const int btn_new_syndicate = 2131558808;
			
			public const int btn_pick_date = 2131558637;
			
			public const int btn_register = 2131558950;
			
			public const int btn_register_user = 2131559040;
			
			public const int btn_reset_password = 2131558787;
			
			public const int btn_save_changes = 2131559105;
			
			public const int btn_send_enquiry = 2131558672;
			
			public const int btn_show_guns = 2131558838;
			
			public const int btn_show_shoots = 2131558840;
			
			public const int btn_status_enquiry = 2131558725;
			
			public const int btn_toogle_explore_mode = 2131558756;
			
			public const int btn_undo_decline_status = 2131559092;
			
			public const int btn_update_licence = 2131558801;
			
			public const int btn_view_tandc = 2131559038;
			
			public const int buttonPanel = 2131558543;
			
			public const int button_send_message_button = 2131558654;
			
			public const int buttons = 2131559065;
			
			public const int cancel_action = 2131558917;
			
			public const int cb_checkbox_email = 2131558738;
			
			public const int cb_checkbox_nopreference = 2131558736;
			
			public const int cb_checkbox_phone = 2131558737;
			
			public const int cb_checkbox_terms = 2131559037;
			
			public const int cb_item_checkbox = 2131558617;
			
			public const int cb_option = 2131558782;
			
			public const int center = 2131558489;
			
			public const int center_horizontal = 2131558493;
			
			public const int center_vertical = 2131558494;
			
			public const int chains = 2131558522;
			
			public const int channel_capture_title = 2131559048;
			
			public const int channel_id = 2131559049;
			
			public const int channel_information = 2131559053;
			
			public const int chatdots = 2131559117;
			
			public const int checkbox = 2131558563;
			
			public const int checkbox_show_hidden = 2131558976;
			
			public const int chronometer = 2131558925;
			
			public const int clip_horizontal = 2131558509;
			
			public const int clip_vertical = 2131558510;
			
			public const int close_button = 2131559055;
			
			public const int collapseActionView = 2131558477;
			
			public const int compatibility_mode = 2131558530;
			
			public const int container = 2131558698;
			
			public const int content = 2131558559;
			
			public const int contentPanel = 2131558546;
			
			public const int content_holder = 2131559054;
			
			public const int coordinator = 2131558699;
			
			public const int copy_button = 2131559051;
			
			public const int custom = 2131558553;
			
			public const int customPanel = 2131558552;
			
			public const int dark = 2131558449;
			
			public const int date = 2131559077;
			
			public const int decor_content_parent = 2131558568;
			
			public const int default_activity_button = 2131558540;
			
			public const int delete = 2131559123;
			
			public const int design_bottom_sheet = 2131558701;
			
			public const int design_menu_item_action_area = 2131558706;
			
			public const int design_menu_item_action_area_stub = 2131558705;
			
			public const int design_menu_item_text = 2131558704;
			
			public const int design_navigation_view = 2131558703;
			
			public const int dimensions = 2131558523;
			
			public const int direct = 2131558524;
			
			public const int disableHome = 2131558453;
			
			public const int dismiss = 2131559069;
			
			public const int distance_slider = 2131558780;
			
			public const int drawer_layout = 2131558867;
			
			public const int edit_query = 2131558572;
			
			public const int end = 2131558468;
			
			public const int end_padder = 2131558931;
			
			public const int enterAlways = 2131558483;
			
			public const int enterAlwaysCollapsed = 2131558484;
			
			public const int error = 2131559058;
			
			public const int et_bird_count = 2131558714;
			
			public const int et_email = 2131558743;
			
			public const int et_field = 2131558695;
			
			public const int et_first_name = 2131559034;
			
			public const int et_last_name = 2131559035;
			
			public const int et_message = 2131558847;
			
			public const int et_notes = 2131558734;
			
			public const int et_password = 2131558682;
			
			public const int et_phone_number = 2131558741;
			
			public const int et_private_location_name = 2131558602;
			
			public const int et_private_location_postcode = 2131558603;
			
			public const int et_repeat_password = 2131558683;
			
			public const int et_search_locations = 2131558863;
			
			public const int et_user_typed_massage = 2131558651;
			
			public const int et_voucher_code = 2131559036;
			
			public const int exitUntilCollapsed = 2131558485;
			
			public const int expand_activities_button = 2131558538;
			
			public const int expanded_menu = 2131558562;
			
			public const int fill = 2131558506;
			
			public const int fill_horizontal = 2131558511;
			
			public const int fill_vertical = 2131558495;
			
			public const int filled = 2131558507;
			
			public const int @fixed = 2131558504;
			
			public const int fl_calendar = 2131558630;
			
			public const int fl_filter_container = 2131558759;
			
			public const int fl_send_picture = 2131558652;
			
			public const int footer = 2131559071;
			
			public const int footer_holder = 2131559070;
			
			public const int forever = 2131558527;
			
			public const int fragment_container = 2131558755;
			
			public const int ghost_view = 2131558410;
			
			public const int gl_quarry_collection = 2131558853;
			
			public const int gone = 2131558513;
			
			public const int group_divider = 2131558558;
			
			public const int gv_image_gallery = 2131558972;
			
			public const int heading = 2131559067;
			
			public const int home = 2131558405;
			
			public const int homeAsUp = 2131558454;
			
			public const int horizontal = 2131558532;
			
			public const int hybrid = 2131558438;
			
			public const int i = 2131558778;
			
			public const int i_profile = 2131558962;
			
			public const int i_sent_image = 2131558970;
			
			public const int ib_check_box_button = 2131559113;
			
			public const int ib_gallery_button = 2131559080;
			
			public const int ib_notes_button = 2131559081;
			
			public const int ib_take_photo = 2131558872;
			
			public const int icon = 2131558542;
			
			public const int icon_group = 2131558930;
			
			public const int icon_only = 2131558445;
			
			public const int ifRoom = 2131558478;
			
			public const int image = 2131558539;
			
			public const int img_center_image = 2131558722;
			
			public const int img_direction_button_image = 2131558858;
			
			public const int img_recommend_button_image = 2131558856;
			
			public const int include_calendar_month = 2131558631;
			
			public const int info = 2131558926;
			
			public const int invisible = 2131558514;
			
			public const int italic = 2131558528;
			
			public const int item_touch_helper_previous_elevation = 2131558400;
			
			public const int iv_avatar_image = 2131558746;
			
			public const int iv_background_image = 2131559043;
			
			public const int iv_bag_icon = 2131558767;
			
			public const int iv_bottom_arrow = 2131558636;
			
			public const int iv_calendar = 2131558877;
			
			public const int iv_chatdots = 2131559047;
			
			public const int iv_checkmark = 2131558933;
			
			public const int iv_close = 2131558594;
			
			public const int iv_close_button = 2131558880;
			
			public const int iv_cover_image = 2131559020;
			
			public const int iv_dots_button = 2131558981;
			
			public const int iv_email_icon = 2131558660;
			
			public const int iv_empty_notification_icon = 2131558596;
			
			public const int iv_event_status = 2131558991;
			
			public const int iv_guideline_image = 2131559007;
			
			public const int iv_gun_avatar = 2131558984;
			
			public const int iv_gun_image = 2131558831;
			
			public const int iv_gun_options_btn = 2131559015;
			
			public const int iv_guns_icon = 2131558835;
			
			public const int iv_indicator = 2131558770;
			
			public const int iv_large_gallery_image = 2131558789;
			
			public const int iv_licence_image = 2131558800;
			
			public const int iv_location_cover = 2131558934;
			
			public const int iv_location_icon = 2131558764;
			
			public const int iv_location_picture = 2131558586;
			
			public const int iv_main_image = 2131558938;
			
			public const int iv_minus_button = 2131558715;
			
			public const int iv_on_board = 2131558952;
			
			public const int iv_options = 2131558648;
			
			public const int iv_plus_button = 2131558713;
			
			public const int iv_profile_image = 2131558959;
			
			public const int iv_progress_spinner = 2131558657;
			
			public const int iv_received_image = 2131558960;
			
			public const int iv_right_arrow = 2131558804;
			
			public const int iv_search = 2131558862;
			
			public const int iv_search_icon = 2131558875;
			
			public const int iv_selected_Image = 2131558655;
			
			public const int iv_selected_box = 2131558820;
			
			public const int iv_shoot_logo = 2131558708;
			
			public const int iv_small_gallery_image = 2131558788;
			
			public const int iv_status_icon = 2131559014;
			
			public const int iv_take_a_picture_button = 2131558653;
			
			public const int iv_top_arrow = 2131558628;
			
			public const int iv_top_image = 2131559044;
			
			public const int iv_user_image = 2131558676;
			
			public const int iv_you_image = 2131558830;
			
			public const int labeled = 2131558490;
			
			public const int largeLabel = 2131558697;
			
			public const int layout_dropdown = 2131558979;
			
			public const int left = 2131558496;
			
			public const int light = 2131558450;
			
			public const int line1 = 2131558428;
			
			public const int line3 = 2131558429;
			
			public const int lines_container = 2131558607;
			
			public const int listMode = 2131558451;
			
			public const int list_item = 2131558541;
			
			public const int ll_action_bar = 2131558874;
			
			public const int ll_background_view = 2131558980;
			
			public const int ll_bag_amount_container = 2131558996;
			
			public const int ll_bag_details = 2131558766;
			
			public const int ll_button_container = 2131558795;
			
			public const int ll_cell_container = 2131558794;
			
			public const int ll_container = 2131558805;
			
			public const int ll_country_codes = 2131558740;
			
			public const int ll_edit_note = 2131558752;
			
			public const int ll_email_view = 2131558742;
			
			public const int ll_empty_screen_msg = 2131558977;
			
			public const int ll_empty_screen_msg_gun = 2131558815;
			
			public const int ll_empty_screen_msg_syndicate = 2131558810;
			
			public const int ll_event_details = 2131558990;
			
			public const int ll_guideline_topics = 2131559009;
			
			public const int ll_guidelines_details = 2131559006;
			
			public const int ll_gun_container = 2131558995;
			
			public const int ll_hint_container = 2131558691;
			
			public const int ll_home_tray_drawer = 2131558878;
			
			public const int ll_invitations_banner = 2131558802;
			
			public const int ll_last_shot_at = 2131558849;
			
			public const int ll_location_card = 2131558728;
			
			public const int ll_location_details = 2131558993;
			
			public const int ll_location_distance = 2131558763;
			
			public const int ll_main_dialog = 2131558850;
			
			public const int ll_main_layout = 2131558988;
			
			public const int ll_menu_dialog_register = 2131559033;
			
			public const int ll_menu_dialog_thankyou = 2131559039;
			
			public const int ll_move_calendar_back = 2131558627;
			
			public const int ll_move_calendar_forward = 2131558634;
			
			public const int ll_no_birds_host_layout = 2131559084;
			
			public const int ll_notes_container = 2131558744;
			
			public const int ll_notes_edit_section = 2131558732;
			
			public const int ll_notes_view = 2131558731;
			
			public const int ll_notification_layout = 2131558828;
			
			public const int ll_offline_banner = 2131558937;
			
			public const int ll_offline_large_button = 2131559045;
			
			public const int ll_parent_view = 2131558869;
			
			public const int ll_phone_number_view = 2131558739;
			
			public const int ll_preference_card = 2131558735;
			
			public const int ll_retry_button = 2131558748;
			
			public const int ll_search_layout = 2131558965;
			
			public const int ll_shoots_guns_container = 2131558901;
			
			public const int ll_small_gallery_view = 2131559027;
			
			public const int ll_sync_icon = 2131558944;
			
			public const int ll_syndicates_guns = 2131558822;
			
			public const int ll_top_buttons = 2131558662;
			
			public const int ll_top_container = 2131558989;
			
			public const int ll_top_content = 2131558946;
			
			public const int ll_top_layout = 2131558727;
			
			public const int ll_total_bag_container = 2131558998;
			
			public const int ll_upcoming_shoot_container = 2131559078;
			
			public const int ll_user_note = 2131558745;
			
			public const int lv_guns_list = 2131558687;
			
			public const int lv_invites_received = 2131558954;
			
			public const int lv_invites_sent = 2131558956;
			
			public const int lv_list_of_shoots = 2131559115;
			
			public const int lv_quarry_list = 2131558711;
			
			public const int lv_syndicates_list = 2131558823;
			
			public const int map_container = 2131558859;
			
			public const int mark_read = 2131559122;
			
			public const int masked = 2131559119;
			
			public const int media = 2131559066;
			
			public const int media_actions = 2131558919;
			
			public const int message = 2131558585;
			
			public const int message_container = 2131559057;
			
			public const int message_list_container = 2131559056;
			
			public const int middle = 2131558469;
			
			public const int mini = 2131558501;
			
			public const int modal = 2131559074;
			
			public const int modal_content = 2131559075;
			
			public const int mtrl_child_content_container = 2131558420;
			
			public const int mtrl_internal_children_alpha_tag = 2131558421;
			
			public const int multiply = 2131558460;
			
			public const int mv_location_map = 2131558771;
			
			public const int mvxgv_guidelines = 2131558647;
			
			public const int navigation_header_container = 2131558702;
			
			public const int never = 2131558479;
			
			public const int never_allow = 2131558531;
			
			public const int none = 2131558439;
			
			public const int normal = 2131558440;
			
			public const int notification_background = 2131558928;
			
			public const int notification_main_column = 2131558922;
			
			public const int notification_main_column_container = 2131558921;
			
			public const int open_button = 2131559052;
			
			public const int outline = 2131558508;
			
			public const int packed = 2131558519;
			
			public const int parallax = 2131558499;
			
			public const int parent = 2131558515;
			
			public const int parentPanel = 2131558545;
			
			public const int parent_layout = 2131558679;
			
			public const int parent_matrix = 2131558411;
			
			public const int pb_loading = 2131558688;
			
			public const int pb_progress_bar = 2131558757;
			
			public const int percent = 2131558516;
			
			public const int pin = 2131558500;
			
			public const int progress = 2131559073;
			
			public const int progress_circular = 2131558406;
			
			public const int progress_horizontal = 2131558407;
			
			public const int radio = 2131558564;
			
			public const int retry_button = 2131559059;
			
			public const int right = 2131558497;
			
			public const int right_icon = 2131558927;
			
			public const int right_side = 2131558923;
			
			public const int rl_add_new_member_button = 2131558685;
			
			public const int rl_background = 2131558595;
			
			public const int rl_background_top = 2131558716;
			
			public const int rl_black_overlay = 2131559023;
			
			public const int rl_cancel_button = 2131558957;
			
			public const int rl_change_password = 2131559101;
			
			public const int rl_chat_button = 2131559011;
			
			public const int rl_chat_container = 2131558649;
			
			public const int rl_container = 2131558821;
			
			public const int rl_content_view = 2131558868;
			
			public const int rl_directory = 2131558909;
			
			public const int rl_email_button_layout = 2131558667;
			
			public const int rl_guidelines = 2131559003;
			
			public const int rl_home_tray_button = 2131558876;
			
			public const int rl_image_container = 2131558932;
			
			public const int rl_image_layout = 2131559106;
			
			public const int rl_licence_container = 2131558799;
			
			public const int rl_location_details = 2131558587;
			
			public const int rl_logout = 2131558911;
			
			public const int rl_main_layout = 2131558971;
			
			public const int rl_main_view = 2131559108;
			
			public const int rl_notification_parent = 2131558618;
			
			public const int rl_notifications_tab = 2131558891;
			
			public const int rl_offers = 2131558910;
			
			public const int rl_phone_button = 2131558663;
			
			public const int rl_received_image = 2131558964;
			
			public const int rl_remaning_guns = 2131558839;
			
			public const int rl_remove_image_button = 2131559001;
			
			public const int rl_remove_user_button = 2131559013;
			
			public const int rl_select_feedback_type_button = 2131558774;
			
			public const int rl_select_photo_button = 2131558899;
			
			public const int rl_shoot_card_root = 2131559019;
			
			public const int rl_shooting_guidelines = 2131558908;
			
			public const int rl_shoots_tab = 2131558882;
			
			public const int rl_shotgun_licence = 2131558906;
			
			public const int rl_show_hidden = 2131558973;
			
			public const int rl_take_photo_button = 2131558896;
			
			public const int rl_toggle_analytics = 2131559103;
			
			public const int rl_top_bar = 2131558592;
			
			public const int rl_top_cell = 2131559116;
			
			public const int rl_total_shoots_tab = 2131558887;
			
			public const int rl_update_account_details = 2131558904;
			
			public const int rl_user_cell = 2131558818;
			
			public const int rl_welcome_tab = 2131558879;
			
			public const int rv_alerts = 2131558599;
			
			public const int rv_contacts_list = 2131558671;
			
			public const int rv_displayed_image = 2131558982;
			
			public const int rv_filter_options = 2131558783;
			
			public const int rv_guidelines_list = 2131559010;
			
			public const int rv_guns = 2131558814;
			
			public const int rv_guns_header = 2131558813;
			
			public const int rv_guns_who_shot_here = 2131558855;
			
			public const int rv_in_common_list = 2131558844;
			
			public const int rv_large_gallery_view = 2131558790;
			
			public const int rv_locations = 2131558761;
			
			public const int rv_messages = 2131558650;
			
			public const int rv_notes = 2131558754;
			
			public const int rv_quarry = 2131558997;
			
			public const int rv_quarry_count_gallery = 2131559028;
			
			public const int rv_shoot_events = 2131559032;
			
			public const int rv_shoots = 2131558969;
			
			public const int rv_shoots_in_common = 2131558841;
			
			public const int rv_small_gallery_view = 2131558615;
			
			public const int rv_syndicate_header = 2131558806;
			
			public const int rv_syndicates = 2131558809;
			
			public const int satellite = 2131558441;
			
			public const int save_image_matrix = 2131558412;
			
			public const int save_non_transition_alpha = 2131558413;
			
			public const int save_scale_type = 2131558414;
			
			public const int screen = 2131558461;
			
			public const int scroll = 2131558486;
			
			public const int scrollIndicatorDown = 2131558551;
			
			public const int scrollIndicatorUp = 2131558547;
			
			public const int scrollView = 2131558548;
			
			public const int scrollable = 2131558505;
			
			public const int search_badge = 2131558574;
			
			public const int search_bar = 2131558573;
			
			public const int search_bottom_view = 2131558968;
			
			public const int search_button = 2131558575;
			
			public const int search_close_btn = 2131558580;
			
			public const int search_edit_frame = 2131558576;
			
			public const int search_go_btn = 2131558582;
			
			public const int search_mag_icon = 2131558577;
			
			public const int search_plate = 2131558578;
			
			public const int search_src_text = 2131558579;
			
			public const int search_voice_btn = 2131558583;
			
			public const int select_all = 2131559124;
			
			public const int select_dialog_listview = 2131558584;
			
			public const int selected = 2131558491;
			
			public const int share_button = 2131559050;
			
			public const int shoots_container = 2131559018;
			
			public const int shortcut = 2131558560;
			
			public const int showCustom = 2131558455;
			
			public const int showHome = 2131558456;
			
			public const int showTitle = 2131558457;
			
			public const int slider = 2131558609;
			
			public const int smallLabel = 2131558696;
			
			public const int snackbar_action = 2131558422;
			
			public const int snackbar_text = 2131558423;
			
			public const int snap = 2131558487;
			
			public const int snapMargins = 2131558488;
			
			public const int spacer = 2131558544;
			
			public const int split_action_bar = 2131558408;
			
			public const int spread = 2131558517;
			
			public const int spread_inside = 2131558520;
			
			public const int src_atop = 2131558462;
			
			public const int src_in = 2131558463;
			
			public const int src_over = 2131558464;
			
			public const int standard = 2131558446;
			
			public const int start = 2131558498;
			
			public const int status_bar_latest_event_content = 2131558918;
			
			public const int stretch = 2131558503;
			
			public const int submenuarrow = 2131558561;
			
			public const int submit_area = 2131558581;
			
			public const int sv_guidelines = 2131559005;
			
			public const int sv_main_scrollview = 2131558710;
			
			public const int sv_notes_scroll = 2131558733;
			
			public const int sv_scroll_layout = 2131558726;
			
			public const int sv_shoots = 2131559017;
			
			public const int swipe_container = 2131559060;
			
			public const int tabMode = 2131558452;
			
			public const int tab_layout = 2131558947;
			
			public const int tag_transition_group = 2131558430;
			
			public const int tag_unhandled_key_event_manager = 2131558431;
			
			public const int tag_unhandled_key_listeners = 2131558432;
			
			public const int tb_bottom_navigation = 2131558871;
			
			public const int terrain = 2131558442;
			
			public const int text = 2131558433;
			
			public const int text2 = 2131558434;
			
			public const int textSpacerNoButtons = 2131558550;
			
			public const int textSpacerNoTitle = 2131558549;
			
			public const int textStart = 2131558502;
			
			public const int textView1 = 2131559091;
			
			public const int text_input_password_toggle = 2131558707;
			
			public const int textinput_counter = 2131558424;
			
			public const int textinput_error = 2131558425;
			
			public const int textinput_helper_text = 2131558426;
			
			public const int time = 2131558924;
			
			public const int title = 2131558435;
			
			public const int titleDividerNoCustom = 2131558557;
			
			public const int title_template = 2131558555;
			
			public const int top = 2131558482;
			
			public const int topPanel = 2131558554;
			
			public const int touch_outside = 2131558700;
			
			public const int transition_current_scene = 2131558415;
			
			public const int transition_layout_save = 2131558416;
			
			public const int transition_position = 2131558417;
			
			public const int transition_scene_layoutid_cache = 2131558418;
			
			public const int transition_transform = 2131558419;
			
			public const int tv_Notifications_title = 2131558892;
			
			public const int tv_add_to_calendar_date = 2131559082;
			
			public const int tv_advertisement = 2131558590;
			
			public const int tv_all_guns = 2131558824;
			
			public const int tv_amount_of_quarry = 2131558852;
			
			public const int tv_bag = 2131558999;
			
			public const int tv_bag_amount = 2131558768;
			
			public const int tv_bag_max_text = 2131559089;
			
			public const int tv_bag_size = 2131558606;
			
			public const int tv_bag_size_text = 2131559088;
			
			public const int tv_bag_size_value = 2131558608;
			
			public const int tv_bag_text = 2131559087;
			
			public const int tv_bag_text_view = 2131559029;
			
			public const int tv_banner_message = 2131558803;
			
			public const int tv_bird = 2131558604;
			
			public const int tv_bird_name = 2131558712;
			
			public const int tv_bird_types = 2131558605;
			
			public const int tv_cancel_btn_text = 2131558958;
			
			public const int tv_change_password = 2131559102;
			
			public const int tv_chat_button_text = 2131559012;
			
			public const int tv_completed_total = 2131558890;
			
			public const int tv_country_code = 2131558721;
			
			public const int tv_create_new_password_description = 2131558681;
			
			public const int tv_create_new_password_title = 2131558680;
			
			public const int tv_date = 2131558610;
			
			public const int tv_date_of_event = 2131559110;
			
			public const int tv_date_of_last_event = 2131558886;
			
			public const int tv_date_of_the_event = 2131559025;
			
			public const int tv_day = 2131558638;
			
			public const int tv_debug_view = 2131558866;
			
			public const int tv_description = 2131558591;
			
			public const int tv_dialog_title = 2131558895;
			
			public const int tv_directory_message = 2131558709;
			
			public const int tv_distance_to_location = 2131558765;
			
			public const int tv_empty_screen_subtitle = 2131558674;
			
			public const int tv_empty_screen_title = 2131558673;
			
			public const int tv_empty_subtitle_guns = 2131558817;
			
			public const int tv_empty_subtitle_syndicate = 2131558812;
			
			public const int tv_empty_title = 2131558978;
			
			public const int tv_empty_title_gun = 2131558816;
			
			public const int tv_empty_title_syndicate = 2131558811;
			
			public const int tv_error = 2131558694;
			
			public const int tv_event_date = 2131558994;
			
			public const int tv_event_status = 2131558992;
			
			public const int tv_expires_in = 2131558935;
			
			public const int tv_feedback_subtitle = 2131558773;
			
			public const int tv_feedback_title = 2131558772;
			
			public const int tv_feedback_type = 2131558777;
			
			public const int tv_feedback_type_button_text = 2131558775;
			
			public const int tv_forgot_password = 2131558865;
			
			public const int tv_forgot_password_description = 2131558786;
			
			public const int tv_forgot_password_title = 2131558785;
			
			public const int tv_friday = 2131558644;
			
			public const int tv_get_direction_button_name = 2131558854;
			
			public const int tv_guideline_description = 2131559008;
			
			public const int tv_guidelines = 2131559004;
			
			public const int tv_gun_name = 2131558747;
			
			public const int tv_guns = 2131558613;
			
			public const int tv_guns_count = 2131558903;
			
			public const int tv_guns_in_common = 2131558837;
			
			public const int tv_guns_in_common_amount = 2131558836;
			
			public const int tv_hint = 2131558692;
			
			public const int tv_info_box_title = 2131558943;
			
			public const int tv_invite_gun = 2131558686;
			
			public const int tv_invite_gun_button_text = 2131558825;
			
			public const int tv_invites_received = 2131558953;
			
			public const int tv_invites_sent = 2131558955;
			
			public const int tv_last_message = 2131558792;
			
			public const int tv_last_message_time = 2131558791;
			
			public const int tv_leave_blank = 2131558846;
			
			public const int tv_location = 2131558600;
			
			public const int tv_location_description = 2131558851;
			
			public const int tv_location_disabled = 2131558758;
			
			public const int tv_location_featured = 2131558589;
			
			public const int tv_location_name = 2131558762;
			
			public const int tv_location_title = 2131559109;
			
			public const int tv_login_title = 2131558864;
			
			public const int tv_logout_option = 2131558912;
			
			public const int tv_main_text = 2131558845;
			
			public const int tv_max_bag = 2131558769;
			
			public const int tv_max_bag_size_value = 2131558730;
			
			public const int tv_message = 2131558963;
			
			public const int tv_min_bag_size_value = 2131558729;
			
			public const int tv_monday = 2131558640;
			
			public const int tv_month_one = 2131558632;
			
			public const int tv_month_two = 2131558633;
			
			public const int tv_most_recent_text = 2131559111;
			
			public const int tv_next_month = 2131558635;
			
			public const int tv_noShoot_subtitle = 2131559022;
			
			public const int tv_noShoot_title = 2131559021;
			
			public const int tv_no_note = 2131558750;
			
			public const int tv_no_notes_title = 2131558753;
			
			public const int tv_no_notification_subtitle = 2131558598;
			
			public const int tv_no_notification_title = 2131558597;
			
			public const int tv_no_quarry_entered = 2131559085;
			
			public const int tv_no_score = 2131559031;
			
			public const int tv_note_message = 2131558749;
			
			public const int tv_notification_amount = 2131558829;
			
			public const int tv_notification_message = 2131559046;
			
			public const int tv_notification_total_count = 2131558894;
			
			public const int tv_offline_banner_view = 2131558936;
			
			public const int tv_on_board_description = 2131558949;
			
			public const int tv_on_board_title = 2131558948;
			
			public const int tv_option_name = 2131558784;
			
			public const int tv_page_title = 2131558873;
			
			public const int tv_paragraph_three = 2131558941;
			
			public const int tv_paragraph_two = 2131558940;
			
			public const int tv_phone_number_description = 2131559100;
			
			public const int tv_previous_month = 2131558629;
			
			public const int tv_quarry_count = 2131558719;
			
			public const int tv_quarry_name = 2131558718;
			
			public const int tv_recommend_button_name = 2131558857;
			
			public const int tv_remaining_guns = 2131558619;
			
			public const int tv_remove_btn_text = 2131559002;
			
			public const int tv_required = 2131558693;
			
			public const int tv_saturday = 2131558645;
			
			public const int tv_screenTitle = 2131558593;
			
			public const int tv_search_locations = 2131558966;
			
			public const int tv_section = 2131558675;
			
			public const int tv_select_date = 2131558611;
			
			public const int tv_select_photo_button_text = 2131558900;
			
			public const int tv_selected_date = 2131558612;
			
			public const int tv_selected_guns = 2131558614;
			
			public const int tv_selected_location = 2131558601;
			
			public const int tv_shoot_in_progress = 2131559024;
			
			public const int tv_shoot_name = 2131558885;
			
			public const int tv_shoot_status = 2131558883;
			
			public const int tv_shoots_count = 2131558902;
			
			public const int tv_shoots_in_common = 2131558834;
			
			public const int tv_shoots_in_common_amount = 2131558833;
			
			public const int tv_shoots_total = 2131558889;
			
			public const int tv_shotgun_licence_option = 2131558907;
			
			public const int tv_show_hidden = 2131558975;
			
			public const int tv_signin = 2131559095;
			
			public const int tv_start_entering_totals = 2131559086;
			
			public const int tv_status_description = 2131558724;
			
			public const int tv_status_title = 2131558723;
			
			public const int tv_sunday = 2131558646;
			
			public const int tv_syndicate_name = 2131558616;
			
			public const int tv_syndicates = 2131558807;
			
			public const int tv_take_photo_button_text = 2131558897;
			
			public const int tv_thursday = 2131558643;
			
			public const int tv_time_stamp = 2131558987;
			
			public const int tv_timestamp = 2131558961;
			
			public const int tv_title = 2131558588;
			
			public const int tv_toggle_analytics = 2131559104;
			
			public const int tv_top_button_email = 2131558668;
			
			public const int tv_top_button_phone = 2131558664;
			
			public const int tv_total_bag = 2131559000;
			
			public const int tv_total_bag_count = 2131559030;
			
			public const int tv_total_shoots = 2131558888;
			
			public const int tv_tuesday = 2131558641;
			
			public const int tv_type_of_feedback = 2131558776;
			
			public const int tv_update_account_details_option = 2131558905;
			
			public const int tv_uploaded_by = 2131558985;
			
			public const int tv_uploader_name = 2131558986;
			
			public const int tv_uploading = 2131558658;
			
			public const int tv_user_email = 2131558678;
			
			public const int tv_user_email_text_description = 2131559098;
			
			public const int tv_user_name = 2131558677;
			
			public const int tv_wednesday = 2131558642;
			
			public const int tv_welcome_view = 2131558881;
			
			public const int tv_year_calendar = 2131558626;
			
			public const int tv_you = 2131558819;
			
			public const int tv_you_and_gun = 2131558832;
			
			public const int tv_your_name = 2131559097;
			
			public const int tv_your_phone_number = 2131559099;
			
			public const int ua_iam_banner_content_left_image = 2131559064;
			
			public const int ua_iam_modal_header_body_media = 2131559076;
			
			public const int uniform = 2131558465;
			
			public const int unlabeled = 2131558492;
			
			public const int up = 2131558409;
			
			public const int useLogo = 2131558458;
			
			public const int v_circular_indicator = 2131558639;
			
			public const int v_disabled_overlay = 2131558827;
			
			public const int v_divider = 2131558793;
			
			public const int vertical = 2131558533;
			
			public const int view1 = 2131558690;
			
			public const int view_background = 2131558659;
			
			public const int view_background_bottom = 2131558717;
			
			public const int view_black_overlay = 2131558656;
			
			public const int view_bottom_divider_email = 2131558670;
			
			public const int view_bottom_divider_phone = 2131558666;
			
			public const int view_bottom_part = 2131559026;
			
			public const int view_chat_separator = 2131558898;
			
			public const int view_divider = 2131559114;
			
			public const int view_empty_space = 2131559112;
			
			public const int view_empty_space_dropdown = 2131559107;
			
			public const int view_grey_overlay = 2131559016;
			
			public const int view_info_box = 2131558942;
			
			public const int view_info_card = 2131558983;
			
			public const int view_offset_helper = 2131558427;
			
			public const int view_padding_title = 2131559079;
			
			public const int view_text_underscore_email = 2131558669;
			
			public const int view_text_underscore_phone = 2131558665;
			
			public const int view_top_background = 2131558939;
			
			public const int view_top_bar_divider = 2131559041;
			
			public const int visible = 2131559118;
			
			public const int vp_navigation_screens = 2131558870;
			
			public const int vp_on_board = 2131558945;
			
			public const int web_view = 2131559072;
			
			public const int wide = 2131558447;
			
			public const int withText = 2131558480;
			
			public const int wrap = 2131558518;
			
			public const int wrap_content = 2131558466;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Integer {
			
			// aapt resource value: 0x7f0a0001
			public const int abc_config_activityDefaultDur = 2131361793;
			
			// aapt resource value: 0x7f0a0002
			public const int abc_config_activityShortDur = 2131361794;
			
			// aapt resource value: 0x7f0a0006
			public const int app_bar_elevation_anim_duration = 2131361798;
			
			// aapt resource value: 0x7f0a0007
			public const int bottom_sheet_slide_duration = 2131361799;
			
			// aapt resource value: 0x7f0a0003
			public const int cancel_button_image_alpha = 2131361795;
			
			// aapt resource value: 0x7f0a0004
			public const int config_tooltipAnimTime = 2131361796;
			
			// aapt resource value: 0x7f0a0005
			public const int design_snackbar_text_max_lines = 2131361797;
			
			// aapt resource value: 0x7f0a0008
			public const int design_tab_indicator_anim_duration_ms = 2131361800;
			
			// aapt resource value: 0x7f0a0000
			public const int google_play_services_version = 2131361792;
			
			// aapt resource value: 0x7f0a0009
			public const int hide_password_duration = 2131361801;
			
			// aapt resource value: 0x7f0a000a
			public const int mtrl_btn_anim_delay_ms = 2131361802;
			
			// aapt resource value: 0x7f0a000b
			public const int mtrl_btn_anim_duration_ms = 2131361803;
			
			// aapt resource value: 0x7f0a000c
			public const int mtrl_chip_anim_duration = 2131361804;
			
			// aapt resource value: 0x7f0a000d
			public const int mtrl_tab_indicator_anim_duration_ms = 2131361805;
			
			// aapt resource value: 0x7f0a000e
			public const int show_password_duration = 2131361806;
			
			// aapt resource value: 0x7f0a000f
			public const int status_bar_notification_info_maxnum = 2131361807;
			
			// aapt resource value: 0x7f0a0010
			public const int ua_iam_animation_duration = 2131361808;
			
			static Integer() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		public class Interpolator {
			
			// aapt resource value: 0x7f060000
			public const int mtrl_fast_out_linear_in = 2131099648;
			
			// aapt resource value: 0x7f060001
			public const int mtrl_fast_out_slow_in = 2131099649;
			
			// aapt resource value: 0x7f060002
			public const int mtrl_linear = 2131099650;
			
			// aapt resource value: 0x7f060003
			public const int mtrl_linear_out_slow_in = 2131099651;
			
			static Interpolator() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Interpolator() {
			}
		}
		
		public class Layout {
			
			// aapt resource value: 0x7f0300cf
			public const int DialogFragment_Search = 2130903247;
			
			// aapt resource value: 0x7f0300d0
			public const int EditBagView = 2130903248;
			
			// aapt resource value: 0x7f0300d1
			public const int EventNoteView = 2130903249;
			
			// aapt resource value: 0x7f0300d2
			public const int Fragment_CreateSyndicate = 2130903250;
			
			// aapt resource value: 0x7f0300d3
			public const int GunInviteItem = 2130903251;
			
			// aapt resource value: 0x7f0300d4
			public const int GunLicenceView = 2130903252;
			
			// aapt resource value: 0x7f0300d5
			public const int LoginView = 2130903253;
			
			// aapt resource value: 0x7f0300d6
			public const int NotificationAlertItem = 2130903254;
			
			// aapt resource value: 0x7f0300d7
			public const int Pager_OnboardingItem = 2130903255;
			
			// aapt resource value: 0x7f0300d8
			public const int SelectShootView = 2130903256;
			
			// aapt resource value: 0x7f0300d9
			public const int ShootAlertListItem = 2130903257;
			
			// aapt resource value: 0x7f0300da
			public const int ShootGalleryView = 2130903258;
			
			// aapt resource value: 0x7f0300db
			public const int StartupLayout = 2130903259;
			
			// aapt resource value: 0x7f0300dc
			public const int a_bit_later_list_item = 2130903260;
			
			// aapt resource value: 0x7f030000
			public const int abc_action_bar_title_item = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int abc_action_bar_up_container = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int abc_action_menu_item_layout = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int abc_action_menu_layout = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int abc_action_mode_bar = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int abc_action_mode_close_item_material = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int abc_activity_chooser_view = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int abc_activity_chooser_view_list_item = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int abc_alert_dialog_button_bar_material = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int abc_alert_dialog_material = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int abc_alert_dialog_title_material = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public const int abc_cascading_menu_item_layout = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public const int abc_dialog_title_material = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public const int abc_expanded_menu_layout = 2130903053;
			
			// aapt resource value: 0x7f03000e
			public const int abc_list_menu_item_checkbox = 2130903054;
			
			// aapt resource value: 0x7f03000f
			public const int abc_list_menu_item_icon = 2130903055;
			
			// aapt resource value: 0x7f030010
			public const int abc_list_menu_item_layout = 2130903056;
			
			// aapt resource value: 0x7f030011
			public const int abc_list_menu_item_radio = 2130903057;
			
			// aapt resource value: 0x7f030012
			public const int abc_popup_menu_header_item_layout = 2130903058;
			
			// aapt resource value: 0x7f030013
			public const int abc_popup_menu_item_layout = 2130903059;
			
			// aapt resource value: 0x7f030014
			public const int abc_screen_content_include = 2130903060;
			
			// aapt resource value: 0x7f030015
			public const int abc_screen_simple = 2130903061;
			
			// aapt resource value: 0x7f030016
			public const int abc_screen_simple_overlay_action_mode = 2130903062;
			
			// aapt resource value: 0x7f030017
			public const int abc_screen_toolbar = 2130903063;
			
			// aapt resource value: 0x7f030018
			public const int abc_search_dropdown_item_icons_2line = 2130903064;
			
			// aapt resource value: 0x7f030019
			public const int abc_search_view = 2130903065;
			
			// aapt resource value: 0x7f03001a
			public const int abc_select_dialog_material = 2130903066;
			
			// aapt resource value: 0x7f03001b
			public const int abc_tooltip = 2130903067;
			
			// aapt resource value: 0x7f03001c
			public const int AdvertItemView = 2130903068;
			
			// aapt resource value: 0x7f03001d
			public const int AlertsFragment = 2130903069;
			
			// aapt resource value: 0x7f03001e
			public const int ArrangeShootFragment = 2130903070;
			
			// aapt resource value: 0x7f0300dd
			public const int activity_calendar = 2130903261;
			
			// aapt resource value: 0x7f0300de
			public const int activity_explore_details_container = 2130903262;
			
			// aapt resource value: 0x7f0300df
			public const int activity_guns_container = 2130903263;
			
			// aapt resource value: 0x7f0300e0
			public const int activity_more_container = 2130903264;
			
			// aapt resource value: 0x7f0300e1
			public const int activity_shoots_container = 2130903265;
			
			// aapt resource value: 0x7f0300e2
			public const int activity_upload_photo_to = 2130903266;
			
			// aapt resource value: 0x7f03001f
			public const int browser_actions_context_menu_page = 2130903071;
			
			// aapt resource value: 0x7f030020
			public const int browser_actions_context_menu_row = 2130903072;
			
			// aapt resource value: 0x7f030021
			public const int CalendarActivity = 2130903073;
			
			// aapt resource value: 0x7f030022
			public const int CalendarDayItemView = 2130903074;
			
			// aapt resource value: 0x7f030023
			public const int CalendarMonthItemView = 2130903075;
			
			// aapt resource value: 0x7f030024
			public const int ChatFragment = 2130903076;
			
			// aapt resource value: 0x7f030025
			public const int ConfirmationScreenFragment = 2130903077;
			
			// aapt resource value: 0x7f030026
			public const int ConfirmImageMessageDialogFragment = 2130903078;
			
			// aapt resource value: 0x7f030027
			public const int ContactsAddEmailEditTextView = 2130903079;
			
			// aapt resource value: 0x7f030028
			public const int ContactsFragment = 2130903080;
			
			// aapt resource value: 0x7f030029
			public const int ContactsHeaderSection = 2130903081;
			
			// aapt resource value: 0x7f03002a
			public const int ContactsItemView = 2130903082;
			
			// aapt resource value: 0x7f03002b
			public const int CreateNewPasswordFragment = 2130903083;
			
			// aapt resource value: 0x7f03002c
			public const int CreateSyndicateFragment = 2130903084;
			
			// aapt resource value: 0x7f03002d
			public const int CustomEditTextView = 2130903085;
			
			// aapt resource value: 0x7f0300e3
			public const int chat_layout = 2130903267;
			
			// aapt resource value: 0x7f0300e4
			public const int chat_user_joined_left_item = 2130903268;
			
			// aapt resource value: 0x7f0300e5
			public const int contacts_item_view = 2130903269;
			
			// aapt resource value: 0x7f0300e6
			public const int contacts_title_item_view = 2130903270;
			
			// aapt resource value: 0x7f03002e
			public const int design_bottom_navigation_item = 2130903086;
			
			// aapt resource value: 0x7f03002f
			public const int design_bottom_sheet_dialog = 2130903087;
			
			// aapt resource value: 0x7f030030
			public const int design_layout_snackbar = 2130903088;
			
			// aapt resource value: 0x7f030031
			public const int design_layout_snackbar_include = 2130903089;
			
			// aapt resource value: 0x7f030032
			public const int design_layout_tab_icon = 2130903090;
			
			// aapt resource value: 0x7f030033
			public const int design_layout_tab_text = 2130903091;
			
			// aapt resource value: 0x7f030034
			public const int design_menu_item_action_area = 2130903092;
			
			// aapt resource value: 0x7f030035
			public const int design_navigation_item = 2130903093;
			
			// aapt resource value: 0x7f030036
			public const int design_navigation_item_header = 2130903094;
			
			// aapt resource value: 0x7f030037
			public const int design_navigation_item_separator = 2130903095;
			
			// aapt resource value: 0x7f030038
			public const int design_navigation_item_subheader = 2130903096;
			
			// aapt resource value: 0x7f030039
			public const int design_navigation_menu = 2130903097;
			
			// aapt resource value: 0x7f03003a
			public const int design_navigation_menu_item = 2130903098;
			
			// aapt resource value: 0x7f03003b
			public const int design_text_input_password_icon = 2130903099;
			
			// aapt resource value: 0x7f03003c
			public const int DirectoryFragment = 2130903100;
			
			// aapt resource value: 0x7f03003d
			public const int EditBagFragment = 2130903101;
			
			// aapt resource value: 0x7f03003e
			public const int EditBagItemView = 2130903102;
			
			// aapt resource value: 0x7f03003f
			public const int EditBagQuarryItemView = 2130903103;
			
			// aapt resource value: 0x7f030040
			public const int EditBagSizeFragment = 2130903104;
			
			// aapt resource value: 0x7f030041
			public const int EnquiryCountryCodeItemView = 2130903105;
			
			// aapt resource value: 0x7f030042
			public const int EnquiryFinalFragment = 2130903106;
			
			// aapt resource value: 0x7f030043
			public const int EnquiryFragment = 2130903107;
			
			// aapt resource value: 0x7f030044
			public const int EventNoteFragment = 2130903108;
			
			// aapt resource value: 0x7f030045
			public const int ExploreDetailsContainerActivity = 2130903109;
			
			// aapt resource value: 0x7f030046
			public const int ExploreFragment = 2130903110;
			
			// aapt resource value: 0x7f030047
			public const int FeaturedLocationItemView = 2130903111;
			
			// aapt resource value: 0x7f030048
			public const int FeedbackMainPageFragment = 2130903112;
			
			// aapt resource value: 0x7f030049
			public const int FeedbackSelectTypeItemView = 2130903113;
			
			// aapt resource value: 0x7f03004a
			public const int FeedbackTypeSelectFragment = 2130903114;
			
			// aapt resource value: 0x7f03004b
			public const int FilterFragment = 2130903115;
			
			// aapt resource value: 0x7f03004c
			public const int FilterOptionsFragment = 2130903116;
			
			// aapt resource value: 0x7f03004d
			public const int FilterOptionsItemView = 2130903117;
			
			// aapt resource value: 0x7f03004e
			public const int ForgotPasswordFragment = 2130903118;
			
			// aapt resource value: 0x7f03004f
			public const int GalleryItemView = 2130903119;
			
			// aapt resource value: 0x7f030050
			public const int GalleryLargeItemView = 2130903120;
			
			// aapt resource value: 0x7f030051
			public const int GalleryViewFragment = 2130903121;
			
			// aapt resource value: 0x7f030052
			public const int GuidelinesItemView = 2130903122;
			
			// aapt resource value: 0x7f030053
			public const int GunChatItemView = 2130903123;
			
			// aapt resource value: 0x7f030054
			public const int GunInviteItemView = 2130903124;
			
			// aapt resource value: 0x7f030055
			public const int GunJoinedLeftChatItemView = 2130903125;
			
			// aapt resource value: 0x7f030056
			public const int GunLicenceFragment = 2130903126;
			
			// aapt resource value: 0x7f030057
			public const int GunsContainerActivity = 2130903127;
			
			// aapt resource value: 0x7f030058
			public const int GunsFragment = 2130903128;
			
			// aapt resource value: 0x7f030059
			public const int GunsInviteFragment = 2130903129;
			
			// aapt resource value: 0x7f03005a
			public const int GunsInviteGunItemView = 2130903130;
			
			// aapt resource value: 0x7f03005b
			public const int GunsInviteSyndicateGalleryItemView = 2130903131;
			
			// aapt resource value: 0x7f03005c
			public const int GunsInviteSyndicateItemView = 2130903132;
			
			// aapt resource value: 0x7f03005d
			public const int IconTextTabView = 2130903133;
			
			// aapt resource value: 0x7f03005e
			public const int InCommonFragment = 2130903134;
			
			// aapt resource value: 0x7f03005f
			public const int InCommonGunItemView = 2130903135;
			
			// aapt resource value: 0x7f030060
			public const int InCommonListFragment = 2130903136;
			
			// aapt resource value: 0x7f030061
			public const int InCommonShootItemView = 2130903137;
			
			// aapt resource value: 0x7f030062
			public const int InvitationMessageFragment = 2130903138;
			
			// aapt resource value: 0x7f030063
			public const int LocationDetailsFragment = 2130903139;
			
			// aapt resource value: 0x7f030064
			public const int LocationFeaturedSelectionItemView = 2130903140;
			
			// aapt resource value: 0x7f030065
			public const int LocationItemView = 2130903141;
			
			// aapt resource value: 0x7f030066
			public const int LocationMapFragment = 2130903142;
			
			// aapt resource value: 0x7f030067
			public const int LocationSelectionFragment = 2130903143;
			
			// aapt resource value: 0x7f030068
			public const int LocationSelectionItemView = 2130903144;
			
			// aapt resource value: 0x7f030069
			public const int LoginFragment = 2130903145;
			
			// aapt resource value: 0x7f03006a
			public const int MainScreenActivity = 2130903146;
			
			// aapt resource value: 0x7f03006b
			public const int MainScreenPhotoOptionsDialog = 2130903147;
			
			// aapt resource value: 0x7f03006c
			public const int MoreContainerActivity = 2130903148;
			
			// aapt resource value: 0x7f03006d
			public const int MoreFragment = 2130903149;
			
			// aapt resource value: 0x7f0300e7
			public const int dialog_fragment_confirm_image_message = 2130903271;
			
			// aapt resource value: 0x7f0300e8
			public const int enquiry_final_view = 2130903272;
			
			// aapt resource value: 0x7f0300e9
			public const int enquiry_view = 2130903273;
			
			// aapt resource value: 0x7f0300ea
			public const int fragment_alerts = 2130903274;
			
			// aapt resource value: 0x7f0300eb
			public const int fragment_arrange_shoot = 2130903275;
			
			// aapt resource value: 0x7f0300ec
			public const int fragment_confirmation_screen_layout = 2130903276;
			
			// aapt resource value: 0x7f0300ed
			public const int fragment_contacts = 2130903277;
			
			// aapt resource value: 0x7f0300ee
			public const int fragment_createNewPassword = 2130903278;
			
			// aapt resource value: 0x7f0300ef
			public const int fragment_directory = 2130903279;
			
			// aapt resource value: 0x7f0300f0
			public const int fragment_edit_bag_size = 2130903280;
			
			// aapt resource value: 0x7f0300f1
			public const int fragment_explore = 2130903281;
			
			// aapt resource value: 0x7f0300f2
			public const int fragment_feedback_main_page = 2130903282;
			
			// aapt resource value: 0x7f0300f3
			public const int fragment_feedback_type_select = 2130903283;
			
			// aapt resource value: 0x7f0300f4
			public const int fragment_filters = 2130903284;
			
			// aapt resource value: 0x7f0300f5
			public const int fragment_forgot_password = 2130903285;
			
			// aapt resource value: 0x7f0300f6
			public const int fragment_gallery_view = 2130903286;
			
			// aapt resource value: 0x7f0300f7
			public const int fragment_in_common = 2130903287;
			
			// aapt resource value: 0x7f0300f8
			public const int fragment_in_common_list = 2130903288;
			
			// aapt resource value: 0x7f0300f9
			public const int fragment_invitation_message = 2130903289;
			
			// aapt resource value: 0x7f0300fa
			public const int fragment_invite_to_gun = 2130903290;
			
			// aapt resource value: 0x7f0300fb
			public const int fragment_loading_shoot = 2130903291;
			
			// aapt resource value: 0x7f0300fc
			public const int fragment_location_details = 2130903292;
			
			// aapt resource value: 0x7f0300fd
			public const int fragment_location_selection = 2130903293;
			
			// aapt resource value: 0x7f0300fe
			public const int fragment_offers = 2130903294;
			
			// aapt resource value: 0x7f0300ff
			public const int fragment_offline_create_gamecard = 2130903295;
			
			// aapt resource value: 0x7f030100
			public const int fragment_offline_info_screen = 2130903296;
			
			// aapt resource value: 0x7f030101
			public const int fragment_onboard_container = 2130903297;
			
			// aapt resource value: 0x7f030102
			public const int fragment_selection = 2130903298;
			
			// aapt resource value: 0x7f030103
			public const int fragment_shooting_guidelines = 2130903299;
			
			// aapt resource value: 0x7f030104
			public const int fragment_signin = 2130903300;
			
			// aapt resource value: 0x7f030105
			public const int fragment_signup = 2130903301;
			
			// aapt resource value: 0x7f030106
			public const int fragment_upcoming_shoot = 2130903302;
			
			// aapt resource value: 0x7f030107
			public const int fragment_update_user_details = 2130903303;
			
			// aapt resource value: 0x7f030108
			public const int guns_fragment = 2130903304;
			
			// aapt resource value: 0x7f030109
			public const int item_calendar_day = 2130903305;
			
			// aapt resource value: 0x7f03010a
			public const int item_caption = 2130903306;
			
			// aapt resource value: 0x7f03010b
			public const int item_chat = 2130903307;
			
			// aapt resource value: 0x7f03010c
			public const int item_gallery_image = 2130903308;
			
			// aapt resource value: 0x7f03010d
			public const int item_gallery_large = 2130903309;
			
			// aapt resource value: 0x7f03010e
			public const int item_gallery_preview = 2130903310;
			
			// aapt resource value: 0x7f03010f
			public const int item_gallery_small = 2130903311;
			
			// aapt resource value: 0x7f030110
			public const int item_gun_invite = 2130903312;
			
			// aapt resource value: 0x7f030111
			public const int item_note = 2130903313;
			
			// aapt resource value: 0x7f030112
			public const int item_offer = 2130903314;
			
			// aapt resource value: 0x7f030113
			public const int item_pending_invitation = 2130903315;
			
			// aapt resource value: 0x7f030114
			public const int item_quarry = 2130903316;
			
			// aapt resource value: 0x7f030115
			public const int item_search = 2130903317;
			
			// aapt resource value: 0x7f030116
			public const int item_section_header_for_full_width = 2130903318;
			
			// aapt resource value: 0x7f030117
			public const int item_selection = 2130903319;
			
			// aapt resource value: 0x7f030118
			public const int item_shoot_list_of_guns = 2130903320;
			
			// aapt resource value: 0x7f030119
			public const int item_syndicate_invite = 2130903321;
			
			// aapt resource value: 0x7f03011a
			public const int item_upcoming_shoot_quarry = 2130903322;
			
			// aapt resource value: 0x7f03011b
			public const int item_upload_photo_to = 2130903323;
			
			// aapt resource value: 0x7f03011c
			public const int layout_advertisment_item = 2130903324;
			
			// aapt resource value: 0x7f03011d
			public const int layout_featured_location_item = 2130903325;
			
			// aapt resource value: 0x7f03011e
			public const int layout_invite_participants_view = 2130903326;
			
			// aapt resource value: 0x7f03011f
			public const int layout_location_item = 2130903327;
			
			// aapt resource value: 0x7f030120
			public const int layout_page_indicator_item = 2130903328;
			
			// aapt resource value: 0x7f030121
			public const int layout_single_shoots_item = 2130903329;
			
			// aapt resource value: 0x7f030122
			public const int list_item_chat_image_received = 2130903330;
			
			// aapt resource value: 0x7f030123
			public const int list_item_chat_image_sent = 2130903331;
			
			// aapt resource value: 0x7f030124
			public const int list_item_chat_received = 2130903332;
			
			// aapt resource value: 0x7f030125
			public const int list_item_chat_received_reommend = 2130903333;
			
			// aapt resource value: 0x7f030126
			public const int list_item_chat_sent = 2130903334;
			
			// aapt resource value: 0x7f030127
			public const int list_item_chat_sent_reommend = 2130903335;
			
			// aapt resource value: 0x7f030128
			public const int list_item_gun_in_common = 2130903336;
			
			// aapt resource value: 0x7f030129
			public const int list_item_user_in_common = 2130903337;
			
			// aapt resource value: 0x7f03006e
			public const int mtrl_layout_snackbar = 2130903150;
			
			// aapt resource value: 0x7f03006f
			public const int mtrl_layout_snackbar_include = 2130903151;
			
			// aapt resource value: 0x7f030070
			public const int NoteItemView = 2130903152;
			
			// aapt resource value: 0x7f030071
			public const int notification_action = 2130903153;
			
			// aapt resource value: 0x7f030072
			public const int notification_action_tombstone = 2130903154;
			
			// aapt resource value: 0x7f030073
			public const int notification_media_action = 2130903155;
			
			// aapt resource value: 0x7f030074
			public const int notification_media_cancel_action = 2130903156;
			
			// aapt resource value: 0x7f030075
			public const int notification_template_big_media = 2130903157;
			
			// aapt resource value: 0x7f030076
			public const int notification_template_big_media_custom = 2130903158;
			
			// aapt resource value: 0x7f030077
			public const int notification_template_big_media_narrow = 2130903159;
			
			// aapt resource value: 0x7f030078
			public const int notification_template_big_media_narrow_custom = 2130903160;
			
			// aapt resource value: 0x7f030079
			public const int notification_template_custom_big = 2130903161;
			
			// aapt resource value: 0x7f03007a
			public const int notification_template_icon_group = 2130903162;
			
			// aapt resource value: 0x7f03007b
			public const int notification_template_lines_media = 2130903163;
			
			// aapt resource value: 0x7f03007c
			public const int notification_template_media = 2130903164;
			
			// aapt resource value: 0x7f03007d
			public const int notification_template_media_custom = 2130903165;
			
			// aapt resource value: 0x7f03007e
			public const int notification_template_part_chronometer = 2130903166;
			
			// aapt resource value: 0x7f03007f
			public const int notification_template_part_time = 2130903167;
			
			// aapt resource value: 0x7f030080
			public const int NotificationAlertItemView = 2130903168;
			
			// aapt resource value: 0x7f030081
			public const int OfferItemView = 2130903169;
			
			// aapt resource value: 0x7f030082
			public const int OffersFragment = 2130903170;
			
			// aapt resource value: 0x7f030083
			public const int OfflineBanner = 2130903171;
			
			// aapt resource value: 0x7f030084
			public const int OfflineEmptyGameCardFragment = 2130903172;
			
			// aapt resource value: 0x7f030085
			public const int OfflineInfoScreenFragment = 2130903173;
			
			// aapt resource value: 0x7f030086
			public const int OnBoardFragment = 2130903174;
			
			// aapt resource value: 0x7f030087
			public const int OnBoardItemView = 2130903175;
			
			// aapt resource value: 0x7f030088
			public const int PendingInvitationFragment = 2130903176;
			
			// aapt resource value: 0x7f030089
			public const int PendingInvitationItemView = 2130903177;
			
			// aapt resource value: 0x7f03008a
			public const int PhotoSelectionOptionsDialog = 2130903178;
			
			// aapt resource value: 0x7f03008b
			public const int QuarryItemView = 2130903179;
			
			// aapt resource value: 0x7f03008c
			public const int ReceivedImageItemView = 2130903180;
			
			// aapt resource value: 0x7f03008d
			public const int ReceivedMessageItemView = 2130903181;
			
			// aapt resource value: 0x7f03008e
			public const int ReceivedRecommendItemView = 2130903182;
			
			// aapt resource value: 0x7f03008f
			public const int SearchDialogFragment = 2130903183;
			
			// aapt resource value: 0x7f030090
			public const int SearchItemView = 2130903184;
			
			// aapt resource value: 0x7f03012a
			public const int pending_invitations_view = 2130903338;
			
			// aapt resource value: 0x7f03012b
			public const int screen_mainScreen = 2130903339;
			
			// aapt resource value: 0x7f03012c
			public const int screen_more = 2130903340;
			
			// aapt resource value: 0x7f030091
			public const int select_dialog_item_material = 2130903185;
			
			// aapt resource value: 0x7f030092
			public const int select_dialog_multichoice_material = 2130903186;
			
			// aapt resource value: 0x7f030093
			public const int select_dialog_singlechoice_material = 2130903187;
			
			// aapt resource value: 0x7f030094
			public const int SelectShootFragment = 2130903188;
			
			// aapt resource value: 0x7f030095
			public const int SentImageItemView = 2130903189;
			
			// aapt resource value: 0x7f030096
			public const int SentMessageItemView = 2130903190;
			
			// aapt resource value: 0x7f030097
			public const int SentRecommendItemView = 2130903191;
			
			// aapt resource value: 0x7f030098
			public const int ShootEventGalleryFragment = 2130903192;
			
			// aapt resource value: 0x7f030099
			public const int ShootEventGalleryLargeItemView = 2130903193;
			
			// aapt resource value: 0x7f03009a
			public const int ShootEventGalleryPreviewFragment = 2130903194;
			
			// aapt resource value: 0x7f03009b
			public const int ShootEventGallerySmallItemView = 2130903195;
			
			// aapt resource value: 0x7f03009c
			public const int ShootEventItemView = 2130903196;
			
			// aapt resource value: 0x7f03009d
			public const int ShootEventPreviewOptionsDialog = 2130903197;
			
			// aapt resource value: 0x7f03009e
			public const int ShootEventSectionItemView = 2130903198;
			
			// aapt resource value: 0x7f03009f
			public const int ShootingGuidelinesFragment = 2130903199;
			
			// aapt resource value: 0x7f0300a0
			public const int ShootListOfGunsCustomDialog = 2130903200;
			
			// aapt resource value: 0x7f0300a1
			public const int ShootListOfGunsFragment = 2130903201;
			
			// aapt resource value: 0x7f0300a2
			public const int ShootListOfGunsItemView = 2130903202;
			
			// aapt resource value: 0x7f0300a3
			public const int ShootsContainerActivity = 2130903203;
			
			// aapt resource value: 0x7f0300a4
			public const int ShootsFragment = 2130903204;
			
			// aapt resource value: 0x7f0300a5
			public const int ShootSmallGalleryGunItemView = 2130903205;
			
			// aapt resource value: 0x7f0300a6
			public const int ShootsQuarryCountItemView = 2130903206;
			
			// aapt resource value: 0x7f0300a7
			public const int SignInActivity = 2130903207;
			
			// aapt resource value: 0x7f0300a8
			public const int SignupFragment = 2130903208;
			
			// aapt resource value: 0x7f0300a9
			public const int SimpleGunPickerFragment = 2130903209;
			
			// aapt resource value: 0x7f0300aa
			public const int SmallGalleryItemView = 2130903210;
			
			// aapt resource value: 0x7f0300ab
			public const int SplashScreen = 2130903211;
			
			// aapt resource value: 0x7f03012d
			public const int shoot_event_gallery_large = 2130903341;
			
			// aapt resource value: 0x7f03012e
			public const int shoot_fragment = 2130903342;
			
			// aapt resource value: 0x7f03012f
			public const int shoot_list_of_guns = 2130903343;
			
			// aapt resource value: 0x7f030130
			public const int spinner_countrycode = 2130903344;
			
			// aapt resource value: 0x7f0300ac
			public const int support_simple_spinner_dropdown_item = 2130903212;
			
			// aapt resource value: 0x7f0300ad
			public const int SyncOfflineView = 2130903213;
			
			// aapt resource value: 0x7f0300ae
			public const int SyncSmallView = 2130903214;
			
			// aapt resource value: 0x7f0300af
			public const int SyndicateChatItemView = 2130903215;
			
			// aapt resource value: 0x7f0300b0
			public const int SyndicateInviteItemView = 2130903216;
			
			// aapt resource value: 0x7f0300b1
			public const int TypingItemView = 2130903217;
			
			// aapt resource value: 0x7f0300b2
			public const int ua_activity_channel_capture = 2130903218;
			
			// aapt resource value: 0x7f0300b3
			public const int ua_activity_landing_page = 2130903219;
			
			// aapt resource value: 0x7f0300b4
			public const int ua_fragment_mc = 2130903220;
			
			// aapt resource value: 0x7f0300b5
			public const int ua_fragment_message = 2130903221;
			
			// aapt resource value: 0x7f0300b6
			public const int ua_fragment_message_list = 2130903222;
			
			// aapt resource value: 0x7f0300b7
			public const int ua_fragment_no_message_selected = 2130903223;
			
			// aapt resource value: 0x7f0300b8
			public const int ua_iam_banner_bottom = 2130903224;
			
			// aapt resource value: 0x7f0300b9
			public const int ua_iam_banner_button = 2130903225;
			
			// aapt resource value: 0x7f0300ba
			public const int ua_iam_banner_content_left_media = 2130903226;
			
			// aapt resource value: 0x7f0300bb
			public const int ua_iam_banner_content_right_media = 2130903227;
			
			// aapt resource value: 0x7f0300bc
			public const int ua_iam_banner_top = 2130903228;
			
			// aapt resource value: 0x7f0300bd
			public const int ua_iam_fullscreen_button = 2130903229;
			
			// aapt resource value: 0x7f0300be
			public const int ua_iam_fullscreen_header_body_media = 2130903230;
			
			// aapt resource value: 0x7f0300bf
			public const int ua_iam_fullscreen_header_media_body = 2130903231;
			
			// aapt resource value: 0x7f0300c0
			public const int ua_iam_fullscreen_media_header_body = 2130903232;
			
			// aapt resource value: 0x7f0300c1
			public const int ua_iam_html = 2130903233;
			
			// aapt resource value: 0x7f0300c2
			public const int ua_iam_modal = 2130903234;
			
			// aapt resource value: 0x7f0300c3
			public const int ua_iam_modal_button = 2130903235;
			
			// aapt resource value: 0x7f0300c4
			public const int ua_iam_modal_header_body_media = 2130903236;
			
			// aapt resource value: 0x7f0300c5
			public const int ua_iam_modal_header_media_body = 2130903237;
			
			// aapt resource value: 0x7f0300c6
			public const int ua_iam_modal_media_header_body = 2130903238;
			
			// aapt resource value: 0x7f0300c7
			public const int ua_item_mc = 2130903239;
			
			// aapt resource value: 0x7f0300c8
			public const int ua_item_mc_content = 2130903240;
			
			// aapt resource value: 0x7f0300c9
			public const int ua_item_mc_icon_content = 2130903241;
			
			// aapt resource value: 0x7f0300ca
			public const int UpcomingShootFragment = 2130903242;
			
			// aapt resource value: 0x7f0300cb
			public const int UpdateUserDetailsFragment = 2130903243;
			
			// aapt resource value: 0x7f0300cc
			public const int UploadDropDownView = 2130903244;
			
			// aapt resource value: 0x7f0300cd
			public const int UploadPhotoToCellView = 2130903245;
			
			// aapt resource value: 0x7f0300ce
			public const int UploadPhotoToFragment = 2130903246;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class Menu {
			
			// aapt resource value: 0x7f110000
			public const int EmptyPopupMenu = 2131820544;
			
			// aapt resource value: 0x7f110004
			public const int ImageOptions = 2131820548;
			
			// aapt resource value: 0x7f110005
			public const int avatar_options = 2131820549;
			
			// aapt resource value: 0x7f110001
			public const int gun_options = 2131820545;
			
			// aapt resource value: 0x7f110002
			public const int ShootEventGalleryOptions = 2131820546;
			
			// aapt resource value: 0x7f110006
			public const int popup_menu_main = 2131820550;
			
			// aapt resource value: 0x7f110003
			public const int ua_mc_action_mode = 2131820547;
			
			static Menu() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Menu() {
			}
		}
		
		public partial class Mipmap {
			
			// aapt resource value: 0x7f120000
			public const int ic_launcher = 2131886080;
			
			static Mipmap() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Mipmap() {
			}
		}
		
		public class Plurals {
			
			// aapt resource value: 0x7f100000
			public const int ua_selected_count = 2131755008;
			
			static Plurals() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Plurals() {
			}
		}
		
		public class Raw {
			
			// aapt resource value: 0x7f080000
			public const int ua_native_bridge = 2131230720;
			
			static Raw() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Raw() {
			}
		}
		
		public class String {
			
			// aapt resource value: 0x7f09008f
			public const int DrawerCloseDescriptionText = 2131296399;
			
			// aapt resource value: 0x7f090090
			public const int DrawerOpenDescriptionText = 2131296400;
			
			// aapt resource value: 0x7f09001a
			public const int abc_action_bar_home_description = 2131296282;
			
			// aapt resource value: 0x7f09001b
			public const int abc_action_bar_up_description = 2131296283;
			
			// aapt resource value: 0x7f09001c
			public const int abc_action_menu_overflow_description = 2131296284;
			
			// aapt resource value: 0x7f09001d
			public const int abc_action_mode_done = 2131296285;
			
			// aapt resource value: 0x7f09001e
			public const int abc_activity_chooser_view_see_all = 2131296286;
			
			// aapt resource value: 0x7f09001f
			public const int abc_activitychooserview_choose_application = 2131296287;
			
			// aapt resource value: 0x7f090020
			public const int abc_capital_off = 2131296288;
			
			// aapt resource value: 0x7f090021
			public const int abc_capital_on = 2131296289;
			
			// aapt resource value: 0x7f090036
			public const int abc_font_family_body_1_material = 2131296310;
			
			// aapt resource value: 0x7f090037
			public const int abc_font_family_body_2_material = 2131296311;
			
			// aapt resource value: 0x7f090038
			public const int abc_font_family_button_material = 2131296312;
			
			// aapt resource value: 0x7f090039
			public const int abc_font_family_caption_material = 2131296313;
			
			// aapt resource value: 0x7f09003a
			public const int abc_font_family_display_1_material = 2131296314;
			
			// aapt resource value: 0x7f09003b
			public const int abc_font_family_display_2_material = 2131296315;
			
			// aapt resource value: 0x7f09003c
			public const int abc_font_family_display_3_material = 2131296316;
			
			// aapt resource value: 0x7f09003d
			public const int abc_font_family_display_4_material = 2131296317;
			
			// aapt resource value: 0x7f09003e
			public const int abc_font_family_headline_material = 2131296318;
			
			// aapt resource value: 0x7f09003f
			public const int abc_font_family_menu_material = 2131296319;
			
			// aapt resource value: 0x7f090040
			public const int abc_font_family_subhead_material = 2131296320;
			
			// aapt resource value: 0x7f090041
			public const int abc_font_family_title_material = 2131296321;
			
			// aapt resource value: 0x7f090022
			public const int abc_menu_alt_shortcut_label = 2131296290;
			
			// aapt resource value: 0x7f090023
			public const int abc_menu_ctrl_shortcut_label = 2131296291;
			
			// aapt resource value: 0x7f090024
			public const int abc_menu_delete_shortcut_label = 2131296292;
			
			// aapt resource value: 0x7f090025
			public const int abc_menu_enter_shortcut_label = 2131296293;
			
			// aapt resource value: 0x7f090026
			public const int abc_menu_function_shortcut_label = 2131296294;
			
			// aapt resource value: 0x7f090027
			public const int abc_menu_meta_shortcut_label = 2131296295;
			
			// aapt resource value: 0x7f090028
			public const int abc_menu_shift_shortcut_label = 2131296296;
			
			// aapt resource value: 0x7f090029
			public const int abc_menu_space_shortcut_label = 2131296297;
			
			// aapt resource value: 0x7f09002a
			public const int abc_menu_sym_shortcut_label = 2131296298;
			
			// aapt resource value: 0x7f09002b
			public const int abc_prepend_shortcut_label = 2131296299;
			
			// aapt resource value: 0x7f09002c
			public const int abc_search_hint = 2131296300;
			
			// aapt resource value: 0x7f09002d
			public const int abc_searchview_description_clear = 2131296301;
			
			// aapt resource value: 0x7f09002e
			public const int abc_searchview_description_query = 2131296302;
			
			// aapt resource value: 0x7f09002f
			public const int abc_searchview_description_search = 2131296303;
			
			// aapt resource value: 0x7f090030
			public const int abc_searchview_description_submit = 2131296304;
			
			// aapt resource value: 0x7f090031
			public const int abc_searchview_description_voice = 2131296305;
			
			// aapt resource value: 0x7f090032
			public const int abc_shareactionprovider_share_with = 2131296306;
			
			// aapt resource value: 0x7f090033
			public const int abc_shareactionprovider_share_with_application = 2131296307;
			
			// aapt resource value: 0x7f090034
			public const int abc_toolbar_collapse_description = 2131296308;
			
			// aapt resource value: 0x7f09008a
			public const int app_name = 2131296394;
			
			// aapt resource value: 0x7f090042
			public const int appbar_scrolling_view_behavior = 2131296322;
			
			// aapt resource value: 0x7f090043
			public const int bottom_sheet_behavior = 2131296323;
			
			// aapt resource value: 0x7f090044
			public const int character_counter_content_description = 2131296324;
			
			// aapt resource value: 0x7f090045
			public const int character_counter_pattern = 2131296325;
			
			// aapt resource value: 0x7f090009
			public const int common_google_play_services_enable_button = 2131296265;
			
			// aapt resource value: 0x7f09000a
			public const int common_google_play_services_enable_text = 2131296266;
			
			// aapt resource value: 0x7f09000b
			public const int common_google_play_services_enable_title = 2131296267;
			
			// aapt resource value: 0x7f09000c
			public const int common_google_play_services_install_button = 2131296268;
			
			// aapt resource value: 0x7f09000d
			public const int common_google_play_services_install_text = 2131296269;
			
			// aapt resource value: 0x7f09000e
			public const int common_google_play_services_install_title = 2131296270;
			
			// aapt resource value: 0x7f09000f
			public const int common_google_play_services_notification_ticker = 2131296271;
			
			// aapt resource value: 0x7f090008
			public const int common_google_play_services_unknown_issue = 2131296264;
			
			// aapt resource value: 0x7f090010
			public const int common_google_play_services_unsupported_text = 2131296272;
			
			// aapt resource value: 0x7f090011
			public const int common_google_play_services_update_button = 2131296273;
			
			// aapt resource value: 0x7f090012
			public const int common_google_play_services_update_text = 2131296274;
			
			// aapt resource value: 0x7f090013
			public const int common_google_play_services_update_title = 2131296275;
			
			// aapt resource value: 0x7f090014
			public const int common_google_play_services_updating_text = 2131296276;
			
			// aapt resource value: 0x7f090015
			public const int common_google_play_services_wear_update_text = 2131296277;
			
			// aapt resource value: 0x7f090016
			public const int common_open_on_phone = 2131296278;
			
			// aapt resource value: 0x7f090017
			public const int common_signin_button_text = 2131296279;
			
			// aapt resource value: 0x7f090018
			public const int common_signin_button_text_long = 2131296280;
			
			// aapt resource value: 0x7f090002
			public const int default_web_client_id = 2131296258;
			
			// aapt resource value: 0x7f09008e
			public const int demo_max_label = 2131296398;
			
			// aapt resource value: 0x7f09008d
			public const int demo_min_label = 2131296397;
			
			// aapt resource value: 0x7f090046
			public const int fab_transformation_scrim_behavior = 2131296326;
			
			// aapt resource value: 0x7f090047
			public const int fab_transformation_sheet_behavior = 2131296327;
			
			// aapt resource value: 0x7f090019
			public const int fcm_fallback_notification_channel_label = 2131296281;
			
			// aapt resource value: 0x7f090003
			public const int firebase_database_url = 2131296259;
			
			// aapt resource value: 0x7f090000
			public const int gcm_defaultSenderId = 2131296256;
			
			// aapt resource value: 0x7f090007
			public const int gcm_fallback_notification_channel_label = 2131296263;
			
			// aapt resource value: 0x7f090004
			public const int google_api_key = 2131296260;
			
			// aapt resource value: 0x7f090001
			public const int google_app_id = 2131296257;
			
			// aapt resource value: 0x7f090005
			public const int google_crash_reporting_api_key = 2131296261;
			
			// aapt resource value: 0x7f090006
			public const int google_storage_bucket = 2131296262;
			
			// aapt resource value: 0x7f090089
			public const int hello = 2131296393;
			
			// aapt resource value: 0x7f090048
			public const int hide_bottom_view_on_scroll_behavior = 2131296328;
			
			// aapt resource value: 0x7f09008c
			public const int left_hand_menu_close = 2131296396;
			
			// aapt resource value: 0x7f09008b
			public const int left_hand_menu_open = 2131296395;
			
			// aapt resource value: 0x7f090049
			public const int mtrl_chip_close_icon_content_description = 2131296329;
			
			// aapt resource value: 0x7f090091
			public const int offline_banner = 2131296401;
			
			// aapt resource value: 0x7f09004a
			public const int password_toggle_content_description = 2131296330;
			
			// aapt resource value: 0x7f09004b
			public const int path_password_eye = 2131296331;
			
			// aapt resource value: 0x7f09004c
			public const int path_password_eye_mask_strike_through = 2131296332;
			
			// aapt resource value: 0x7f09004d
			public const int path_password_eye_mask_visible = 2131296333;
			
			// aapt resource value: 0x7f09004e
			public const int path_password_strike_through = 2131296334;
			
			// aapt resource value: 0x7f090035
			public const int search_menu_title = 2131296309;
			
			// aapt resource value: 0x7f09004f
			public const int status_bar_notification_info_overflow = 2131296335;
			
			// aapt resource value: 0x7f090092
			public const int typing_indicator = 2131296402;
			
			// aapt resource value: 0x7f090050
			public const int ua_cancel = 2131296336;
			
			// aapt resource value: 0x7f090051
			public const int ua_channel_copy_toast = 2131296337;
			
			// aapt resource value: 0x7f090052
			public const int ua_channel_id = 2131296338;
			
			// aapt resource value: 0x7f090053
			public const int ua_channel_notification_ticker = 2131296339;
			
			// aapt resource value: 0x7f090054
			public const int ua_connection_error = 2131296340;
			
			// aapt resource value: 0x7f090055
			public const int ua_content_error = 2131296341;
			
			// aapt resource value: 0x7f090056
			public const int ua_default_channel_description = 2131296342;
			
			// aapt resource value: 0x7f090057
			public const int ua_default_channel_name = 2131296343;
			
			// aapt resource value: 0x7f090058
			public const int ua_delete = 2131296344;
			
			// aapt resource value: 0x7f090059
			public const int ua_empty_message_list = 2131296345;
			
			// aapt resource value: 0x7f09005a
			public const int ua_mark_read = 2131296346;
			
			// aapt resource value: 0x7f09005b
			public const int ua_mc_failed_to_load = 2131296347;
			
			// aapt resource value: 0x7f09005c
			public const int ua_mc_no_longer_available = 2131296348;
			
			// aapt resource value: 0x7f09005d
			public const int ua_message_center_title = 2131296349;
			
			// aapt resource value: 0x7f09005e
			public const int ua_message_not_selected = 2131296350;
			
			// aapt resource value: 0x7f09005f
			public const int ua_notification_button_accept = 2131296351;
			
			// aapt resource value: 0x7f090060
			public const int ua_notification_button_add = 2131296352;
			
			// aapt resource value: 0x7f090061
			public const int ua_notification_button_add_to_calendar = 2131296353;
			
			// aapt resource value: 0x7f090062
			public const int ua_notification_button_book_now = 2131296354;
			
			// aapt resource value: 0x7f090063
			public const int ua_notification_button_buy_now = 2131296355;
			
			// aapt resource value: 0x7f090064
			public const int ua_notification_button_copy = 2131296356;
			
			// aapt resource value: 0x7f090065
			public const int ua_notification_button_decline = 2131296357;
			
			// aapt resource value: 0x7f090066
			public const int ua_notification_button_dislike = 2131296358;
			
			// aapt resource value: 0x7f090067
			public const int ua_notification_button_download = 2131296359;
			
			// aapt resource value: 0x7f090068
			public const int ua_notification_button_follow = 2131296360;
			
			// aapt resource value: 0x7f090069
			public const int ua_notification_button_less_like = 2131296361;
			
			// aapt resource value: 0x7f09006a
			public const int ua_notification_button_like = 2131296362;
			
			// aapt resource value: 0x7f09006b
			public const int ua_notification_button_more_like = 2131296363;
			
			// aapt resource value: 0x7f09006c
			public const int ua_notification_button_no = 2131296364;
			
			// aapt resource value: 0x7f09006d
			public const int ua_notification_button_opt_in = 2131296365;
			
			// aapt resource value: 0x7f09006e
			public const int ua_notification_button_opt_out = 2131296366;
			
			// aapt resource value: 0x7f09006f
			public const int ua_notification_button_rate_now = 2131296367;
			
			// aapt resource value: 0x7f090070
			public const int ua_notification_button_remind = 2131296368;
			
			// aapt resource value: 0x7f090071
			public const int ua_notification_button_save = 2131296369;
			
			// aapt resource value: 0x7f090072
			public const int ua_notification_button_search = 2131296370;
			
			// aapt resource value: 0x7f090073
			public const int ua_notification_button_send_info = 2131296371;
			
			// aapt resource value: 0x7f090074
			public const int ua_notification_button_share = 2131296372;
			
			// aapt resource value: 0x7f090075
			public const int ua_notification_button_shop_now = 2131296373;
			
			// aapt resource value: 0x7f090076
			public const int ua_notification_button_tell_me_more = 2131296374;
			
			// aapt resource value: 0x7f090077
			public const int ua_notification_button_unfollow = 2131296375;
			
			// aapt resource value: 0x7f090078
			public const int ua_notification_button_yes = 2131296376;
			
			// aapt resource value: 0x7f090079
			public const int ua_ok = 2131296377;
			
			// aapt resource value: 0x7f09007a
			public const int ua_open = 2131296378;
			
			// aapt resource value: 0x7f09007b
			public const int ua_rate_app_action_default_body = 2131296379;
			
			// aapt resource value: 0x7f09007c
			public const int ua_rate_app_action_default_rate_negative_button = 2131296380;
			
			// aapt resource value: 0x7f09007d
			public const int ua_rate_app_action_default_rate_positive_button = 2131296381;
			
			// aapt resource value: 0x7f09007e
			public const int ua_rate_app_action_default_title = 2131296382;
			
			// aapt resource value: 0x7f09007f
			public const int ua_rate_app_action_generic_display_name = 2131296383;
			
			// aapt resource value: 0x7f090080
			public const int ua_refresh = 2131296384;
			
			// aapt resource value: 0x7f090081
			public const int ua_retry_button = 2131296385;
			
			// aapt resource value: 0x7f090082
			public const int ua_select_all = 2131296386;
			
			// aapt resource value: 0x7f090083
			public const int ua_select_none = 2131296387;
			
			// aapt resource value: 0x7f090084
			public const int ua_share_dialog_title = 2131296388;
			
			// aapt resource value: 0x7f090085
			public const int ua_emoji_happy = 2131296389;
			
			// aapt resource value: 0x7f090086
			public const int ua_emoji_sad = 2131296390;
			
			// aapt resource value: 0x7f090087
			public const int ua_emoji_thumbs_down = 2131296391;
			
			// aapt resource value: 0x7f090088
			public const int ua_emoji_thumbs_up = 2131296392;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public partial class Style {
			
			// aapt resource value: 0x7f0f0000
			public const int AppTheme = 2131689472;
			
			// aapt resource value: 0x7f0f0001
			public const int ChatTheme = 2131689473;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
		
		public partial class Styleable {
			
			public static int[] RangeSliderControl = new int[] {
					2130771968,
					2130771969};
			
			// aapt resource value: 0
			public const int RangeSliderControl_absoluteMaxValue = 0;
			
			// aapt resource value: 1
			public const int RangeSliderControl_absoluteMinValue = 1;
			
			static Styleable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}
		
		public partial class Xml {
			
			// aapt resource value: 0x7f070000
			public const int Empty = 2131165184;
			
			// aapt resource value: 0x7f070001
			public const int file_paths = 2131165185;
			
			// aapt resource value: 0x7f070002
			public const int ua_default_actions = 2131165186;
			
			// aapt resource value: 0x7f070003
			public const int ua_notification_button_overrides = 2131165187;
			
			// aapt resource value: 0x7f070004
			public const int ua_notification_buttons = 2131165188;
			
			// aapt resource value: 0x7f070005
			public const int xamarin_essentials_fileprovider_file_paths = 2131165189;
			
			static Xml() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml() {
			}
		}
	}
}
#pragma warning restore 1591
