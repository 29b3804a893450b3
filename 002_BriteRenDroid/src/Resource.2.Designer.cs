#pragma warning disable 1591

namespace BriteRen.Droid {
	
	
	public partial class Resource {
		
		public partial class Id {
			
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
			
			// aapt resource value: 0x7f110001
			public const int gun_options = 2131820545;
			
			// aapt resource value: 0x7f110002
			public const int ShootEventGalleryOptions = 2131820546;
			
			// aapt resource value: 0x7f110003
			public const int ua_mc_action_mode = 2131820547;
			
			static Menu() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Menu() {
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
	}
}

#pragma warning restore 1591
