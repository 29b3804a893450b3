#pragma warning disable 1591

namespace BriteRen.Droid {
	
	
	public partial class Resource {
		
		public partial class Id {
			
			public const int ALT = 2131558470;
			
			public const int CTRL = 2131558471;
			
			public const int FUNCTION = 2131558472;
			
			public const int META = 2131558473;
			
			public const int MvvmCrossTagId = 2131558436;
			
			public const int MvxBindingTagUnique = 2131558437;
			
			public const int SHIFT = 2131558474;
			
			public const int SYM = 2131558475;
			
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
		}
	}
}
#pragma warning restore 1591
