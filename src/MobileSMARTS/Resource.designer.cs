#pragma warning disable 1591

[assembly: global::Android.Runtime.ResourceDesignerAttribute("MobileSMARTS.Resource", IsApplication=true)]

namespace MobileSMARTS {
	
	
	/// <summary>
	///  Wrapper class to allow support for Resource.* style identifiers in code behind
	/// </summary>
	public partial class Resource {

		public partial class Attribute {
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			private Attribute() {
			}
		}
		
		public partial class Animation {
			
			// aapt resource value: 0x7f020000
			public const int slide_down = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int slide_up = 2130837505;
			
			static Animation() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation() {
			}
		}
		
		public class Boolean {
			
			// aapt resource value: 0x7f040000
			public const int abc_action_bar_embed_tabs = 2131034112;
			
			// aapt resource value: 0x7f040001
			public const int abc_allow_stacked_button_bar = 2131034113;
			
			// aapt resource value: 0x7f040002
			public const int abc_config_actionMenuItemAllCaps = 2131034114;
			
			// aapt resource value: 0x7f040003
			public const int config_materialPreferenceIconSpaceReserved = 2131034115;
			
			// aapt resource value: 0x7f040004
			public const int enable_system_alarm_service_default = 2131034116;
			
			// aapt resource value: 0x7f040005
			public const int enable_system_job_service_default = 2131034117;
			
			// aapt resource value: 0x7f040006
			public const int mtrl_btn_textappearance_all_caps = 2131034118;
			
			// aapt resource value: 0x7f040007
			public const int workmanager_test_configuration = 2131034119;
			
			static Boolean() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Boolean() {
			}
		}
		
		public class Color {
			
			// aapt resource value: 0x7f060001
			public const int abc_background_cache_hint_selector_material_dark = 2131099649;
			
			// aapt resource value: 0x7f060002
			public const int abc_background_cache_hint_selector_material_light = 2131099650;
			
			// aapt resource value: 0x7f060003
			public const int abc_btn_colored_borderless_text_material = 2131099651;
			
			// aapt resource value: 0x7f060004
			public const int abc_btn_colored_text_material = 2131099652;
			
			// aapt resource value: 0x7f060005
			public const int abc_color_highlight_material = 2131099653;
			
			// aapt resource value: 0x7f060006
			public const int abc_hint_foreground_material_dark = 2131099654;
			
			// aapt resource value: 0x7f060007
			public const int abc_hint_foreground_material_light = 2131099655;
			
			// aapt resource value: 0x7f060008
			public const int abc_input_method_navigation_guard = 2131099656;
			
			// aapt resource value: 0x7f060009
			public const int abc_primary_text_disable_only_material_dark = 2131099657;
			
			// aapt resource value: 0x7f06000a
			public const int abc_primary_text_disable_only_material_light = 2131099658;
			
			// aapt resource value: 0x7f06000b
			public const int abc_primary_text_material_dark = 2131099659;
			
			// aapt resource value: 0x7f06000c
			public const int abc_primary_text_material_light = 2131099660;
			
			// aapt resource value: 0x7f06000d
			public const int abc_search_url_text = 2131099661;
			
			// aapt resource value: 0x7f06000e
			public const int abc_search_url_text_normal = 2131099662;
			
			// aapt resource value: 0x7f06000f
			public const int abc_search_url_text_pressed = 2131099663;
			
			// aapt resource value: 0x7f060010
			public const int abc_search_url_text_selected = 2131099664;
			
			// aapt resource value: 0x7f060011
			public const int abc_secondary_text_material_dark = 2131099665;
			
			// aapt resource value: 0x7f060012
			public const int abc_secondary_text_material_light = 2131099666;
			
			// aapt resource value: 0x7f060013
			public const int abc_tint_btn_checkable = 2131099667;
			
			// aapt resource value: 0x7f060014
			public const int abc_tint_default = 2131099668;
			
			// aapt resource value: 0x7f060015
			public const int abc_tint_edittext = 2131099669;
			
			// aapt resource value: 0x7f060016
			public const int abc_tint_seek_thumb = 2131099670;
			
			// aapt resource value: 0x7f060017
			public const int abc_tint_spinner = 2131099671;
			
			// aapt resource value: 0x7f060018
			public const int abc_tint_switch_track = 2131099672;
			
			// aapt resource value: 0x7f060019
			public const int accent_material_dark = 2131099673;
			
			// aapt resource value: 0x7f06001a
			public const int accent_material_light = 2131099674;
			
			// aapt resource value: 0x7f060000
			public const int ActionColorPrimary = 2131099648;
			
			// aapt resource value: 0x7f06001b
			public const int background_color = 2131099675;
			
			// aapt resource value: 0x7f06001c
			public const int background_floating_material_dark = 2131099676;
			
			// aapt resource value: 0x7f06001d
			public const int background_floating_material_light = 2131099677;
			
			// aapt resource value: 0x7f06001e
			public const int background_material_dark = 2131099678;
			
			// aapt resource value: 0x7f06001f
			public const int background_material_light = 2131099679;
			
			// aapt resource value: 0x7f060020
			public const int borderless_color = 2131099680;
			
			// aapt resource value: 0x7f060021
			public const int borderline_color = 2131099681;
			
			// aapt resource value: 0x7f060022
			public const int bright_foreground_disabled_material_dark = 2131099682;
			
			// aapt resource value: 0x7f060023
			public const int bright_foreground_disabled_material_light = 2131099683;
			
			// aapt resource value: 0x7f060024
			public const int bright_foreground_inverse_material_dark = 2131099684;
			
			// aapt resource value: 0x7f060025
			public const int bright_foreground_inverse_material_light = 2131099685;
			
			// aapt resource value: 0x7f060026
			public const int bright_foreground_material_dark = 2131099686;
			
			// aapt resource value: 0x7f060027
			public const int bright_foreground_material_light = 2131099687;
			
			// aapt resource value: 0x7f060028
			public const int button_material_dark = 2131099688;
			
			// aapt resource value: 0x7f060029
			public const int button_material_light = 2131099689;
			
			// aapt resource value: 0x7f06002a
			public const int cardview_dark_background = 2131099690;
			
			// aapt resource value: 0x7f06002b
			public const int cardview_light_background = 2131099691;
			
			// aapt resource value: 0x7f06002c
			public const int cardview_shadow_end_color = 2131099692;
			
			// aapt resource value: 0x7f06002d
			public const int cardview_shadow_start_color = 2131099693;
			
			// aapt resource value: 0x7f06002e
			public const int colorAccent = 2131099694;
			
			// aapt resource value: 0x7f06002f
			public const int colorError = 2131099695;
			
			// aapt resource value: 0x7f060030
			public const int colorOnPrimary = 2131099696;
			
			// aapt resource value: 0x7f060031
			public const int colorPrimary = 2131099697;
			
			// aapt resource value: 0x7f060032
			public const int colorPrimaryDark = 2131099698;
			
			// aapt resource value: 0x7f060033
			public const int colorPrimaryOp12 = 2131099699;
			
			// aapt resource value: 0x7f060034
			public const int colorPrimaryOp24 = 2131099700;
			
			// aapt resource value: 0x7f060035
			public const int contents_text = 2131099701;
			
			// aapt resource value: 0x7f060036
			public const int design_bottom_navigation_shadow_color = 2131099702;
			
			// aapt resource value: 0x7f060037
			public const int design_default_color_primary = 2131099703;
			
			// aapt resource value: 0x7f060038
			public const int design_default_color_primary_dark = 2131099704;
			
			// aapt resource value: 0x7f060039
			public const int design_error = 2131099705;
			
			// aapt resource value: 0x7f06003a
			public const int design_fab_shadow_end_color = 2131099706;
			
			// aapt resource value: 0x7f06003b
			public const int design_fab_shadow_mid_color = 2131099707;
			
			// aapt resource value: 0x7f06003c
			public const int design_fab_shadow_start_color = 2131099708;
			
			// aapt resource value: 0x7f06003d
			public const int design_fab_stroke_end_inner_color = 2131099709;
			
			// aapt resource value: 0x7f06003e
			public const int design_fab_stroke_end_outer_color = 2131099710;
			
			// aapt resource value: 0x7f06003f
			public const int design_fab_stroke_top_inner_color = 2131099711;
			
			// aapt resource value: 0x7f060040
			public const int design_fab_stroke_top_outer_color = 2131099712;
			
			// aapt resource value: 0x7f060041
			public const int design_snackbar_background_color = 2131099713;
			
			// aapt resource value: 0x7f060042
			public const int design_tint_password_toggle = 2131099714;
			
			// aapt resource value: 0x7f060043
			public const int dim_foreground_disabled_material_dark = 2131099715;
			
			// aapt resource value: 0x7f060044
			public const int dim_foreground_disabled_material_light = 2131099716;
			
			// aapt resource value: 0x7f060045
			public const int dim_foreground_material_dark = 2131099717;
			
			// aapt resource value: 0x7f060046
			public const int dim_foreground_material_light = 2131099718;
			
			// aapt resource value: 0x7f060047
			public const int dsb_disabled_color = 2131099719;
			
			// aapt resource value: 0x7f060048
			public const int dsb_progress_color = 2131099720;
			
			// aapt resource value: 0x7f060049
			public const int dsb_progress_color_list = 2131099721;
			
			// aapt resource value: 0x7f06004a
			public const int dsb_ripple_color_focused = 2131099722;
			
			// aapt resource value: 0x7f06004b
			public const int dsb_ripple_color_list = 2131099723;
			
			// aapt resource value: 0x7f06004c
			public const int dsb_ripple_color_pressed = 2131099724;
			
			// aapt resource value: 0x7f06004d
			public const int dsb_track_color = 2131099725;
			
			// aapt resource value: 0x7f06004e
			public const int dsb_track_color_list = 2131099726;
			
			// aapt resource value: 0x7f06004f
			public const int encode_view = 2131099727;
			
			// aapt resource value: 0x7f060050
			public const int error_color_material_dark = 2131099728;
			
			// aapt resource value: 0x7f060051
			public const int error_color_material_light = 2131099729;
			
			// aapt resource value: 0x7f060052
			public const int foreground_material_dark = 2131099730;
			
			// aapt resource value: 0x7f060053
			public const int foreground_material_light = 2131099731;
			
			// aapt resource value: 0x7f060054
			public const int highlighted_text_material_dark = 2131099732;
			
			// aapt resource value: 0x7f060055
			public const int highlighted_text_material_light = 2131099733;
			
			// aapt resource value: 0x7f060056
			public const int material_blue_grey_800 = 2131099734;
			
			// aapt resource value: 0x7f060057
			public const int material_blue_grey_900 = 2131099735;
			
			// aapt resource value: 0x7f060058
			public const int material_blue_grey_950 = 2131099736;
			
			// aapt resource value: 0x7f060059
			public const int material_deep_teal_200 = 2131099737;
			
			// aapt resource value: 0x7f06005a
			public const int material_deep_teal_500 = 2131099738;
			
			// aapt resource value: 0x7f06005b
			public const int material_grey_100 = 2131099739;
			
			// aapt resource value: 0x7f06005c
			public const int material_grey_300 = 2131099740;
			
			// aapt resource value: 0x7f06005d
			public const int material_grey_50 = 2131099741;
			
			// aapt resource value: 0x7f06005e
			public const int material_grey_600 = 2131099742;
			
			// aapt resource value: 0x7f06005f
			public const int material_grey_800 = 2131099743;
			
			// aapt resource value: 0x7f060060
			public const int material_grey_850 = 2131099744;
			
			// aapt resource value: 0x7f060061
			public const int material_grey_900 = 2131099745;
			
			// aapt resource value: 0x7f060062
			public const int mtrl_bottom_nav_colored_item_tint = 2131099746;
			
			// aapt resource value: 0x7f060063
			public const int mtrl_bottom_nav_item_tint = 2131099747;
			
			// aapt resource value: 0x7f060064
			public const int mtrl_btn_bg_color_disabled = 2131099748;
			
			// aapt resource value: 0x7f060065
			public const int mtrl_btn_bg_color_selector = 2131099749;
			
			// aapt resource value: 0x7f060066
			public const int mtrl_btn_ripple_color = 2131099750;
			
			// aapt resource value: 0x7f060067
			public const int mtrl_btn_stroke_color_selector = 2131099751;
			
			// aapt resource value: 0x7f060068
			public const int mtrl_btn_text_btn_ripple_color = 2131099752;
			
			// aapt resource value: 0x7f060069
			public const int mtrl_btn_text_color_disabled = 2131099753;
			
			// aapt resource value: 0x7f06006a
			public const int mtrl_btn_text_color_selector = 2131099754;
			
			// aapt resource value: 0x7f06006b
			public const int mtrl_btn_transparent_bg_color = 2131099755;
			
			// aapt resource value: 0x7f06006c
			public const int mtrl_chip_background_color = 2131099756;
			
			// aapt resource value: 0x7f06006d
			public const int mtrl_chip_close_icon_tint = 2131099757;
			
			// aapt resource value: 0x7f06006e
			public const int mtrl_chip_ripple_color = 2131099758;
			
			// aapt resource value: 0x7f06006f
			public const int mtrl_chip_text_color = 2131099759;
			
			// aapt resource value: 0x7f060070
			public const int mtrl_fab_ripple_color = 2131099760;
			
			// aapt resource value: 0x7f060071
			public const int mtrl_scrim_color = 2131099761;
			
			// aapt resource value: 0x7f060072
			public const int mtrl_tabs_colored_ripple_color = 2131099762;
			
			// aapt resource value: 0x7f060073
			public const int mtrl_tabs_icon_color_selector = 2131099763;
			
			// aapt resource value: 0x7f060074
			public const int mtrl_tabs_icon_color_selector_colored = 2131099764;
			
			// aapt resource value: 0x7f060075
			public const int mtrl_tabs_legacy_text_color_selector = 2131099765;
			
			// aapt resource value: 0x7f060076
			public const int mtrl_tabs_ripple_color = 2131099766;
			
			// aapt resource value: 0x7f060077
			public const int mtrl_text_btn_text_color_selector = 2131099767;
			
			// aapt resource value: 0x7f060078
			public const int mtrl_textinput_default_box_stroke_color = 2131099768;
			
			// aapt resource value: 0x7f060079
			public const int mtrl_textinput_disabled_color = 2131099769;
			
			// aapt resource value: 0x7f06007a
			public const int mtrl_textinput_filled_box_default_background_color = 2131099770;
			
			// aapt resource value: 0x7f06007b
			public const int mtrl_textinput_hovered_box_stroke_color = 2131099771;
			
			// aapt resource value: 0x7f06007c
			public const int notification_action_color_filter = 2131099772;
			
			// aapt resource value: 0x7f06007d
			public const int notification_icon_bg_color = 2131099773;
			
			// aapt resource value: 0x7f06007e
			public const int possible_result_points = 2131099774;
			
			// aapt resource value: 0x7f06007f
			public const int preference_fallback_accent_color = 2131099775;
			
			// aapt resource value: 0x7f060080
			public const int primary_dark_material_dark = 2131099776;
			
			// aapt resource value: 0x7f060081
			public const int primary_dark_material_light = 2131099777;
			
			// aapt resource value: 0x7f060082
			public const int primary_material_dark = 2131099778;
			
			// aapt resource value: 0x7f060083
			public const int primary_material_light = 2131099779;
			
			// aapt resource value: 0x7f060084
			public const int primary_text_default_material_dark = 2131099780;
			
			// aapt resource value: 0x7f060085
			public const int primary_text_default_material_light = 2131099781;
			
			// aapt resource value: 0x7f060086
			public const int primary_text_disabled_material_dark = 2131099782;
			
			// aapt resource value: 0x7f060087
			public const int primary_text_disabled_material_light = 2131099783;
			
			// aapt resource value: 0x7f060088
			public const int result_minor_text = 2131099784;
			
			// aapt resource value: 0x7f060089
			public const int result_points = 2131099785;
			
			// aapt resource value: 0x7f06008a
			public const int result_text = 2131099786;
			
			// aapt resource value: 0x7f06008b
			public const int result_view = 2131099787;
			
			// aapt resource value: 0x7f06008c
			public const int ripple_material_dark = 2131099788;
			
			// aapt resource value: 0x7f06008d
			public const int ripple_material_light = 2131099789;
			
			// aapt resource value: 0x7f06008e
			public const int secondary_text_default_material_dark = 2131099790;
			
			// aapt resource value: 0x7f06008f
			public const int secondary_text_default_material_light = 2131099791;
			
			// aapt resource value: 0x7f060090
			public const int secondary_text_disabled_material_dark = 2131099792;
			
			// aapt resource value: 0x7f060091
			public const int secondary_text_disabled_material_light = 2131099793;
			
			// aapt resource value: 0x7f060092
			public const int sel_borderline_color = 2131099794;
			
			// aapt resource value: 0x7f060093
			public const int status_text = 2131099795;
			
			// aapt resource value: 0x7f060094
			public const int switch_thumb_disabled_material_dark = 2131099796;
			
			// aapt resource value: 0x7f060095
			public const int switch_thumb_disabled_material_light = 2131099797;
			
			// aapt resource value: 0x7f060096
			public const int switch_thumb_material_dark = 2131099798;
			
			// aapt resource value: 0x7f060097
			public const int switch_thumb_material_light = 2131099799;
			
			// aapt resource value: 0x7f060098
			public const int switch_thumb_normal_material_dark = 2131099800;
			
			// aapt resource value: 0x7f060099
			public const int switch_thumb_normal_material_light = 2131099801;
			
			// aapt resource value: 0x7f06009a
			public const int textColorPrimary = 2131099802;
			
			// aapt resource value: 0x7f06009b
			public const int textColorSecondary = 2131099803;
			
			// aapt resource value: 0x7f06009c
			public const int tooltip_background_dark = 2131099804;
			
			// aapt resource value: 0x7f06009d
			public const int tooltip_background_light = 2131099805;
			
			// aapt resource value: 0x7f06009e
			public const int transparent = 2131099806;
			
			// aapt resource value: 0x7f06009f
			public const int viewfinder_laser = 2131099807;
			
			// aapt resource value: 0x7f0600a0
			public const int viewfinder_mask = 2131099808;
			
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public class Dimension {
			
			// aapt resource value: 0x7f070000
			public const int abc_action_bar_content_inset_material = 2131165184;
			
			// aapt resource value: 0x7f070001
			public const int abc_action_bar_content_inset_with_nav = 2131165185;
			
			// aapt resource value: 0x7f070002
			public const int abc_action_bar_default_height_material = 2131165186;
			
			// aapt resource value: 0x7f070003
			public const int abc_action_bar_default_padding_end_material = 2131165187;
			
			// aapt resource value: 0x7f070004
			public const int abc_action_bar_default_padding_start_material = 2131165188;
			
			// aapt resource value: 0x7f070005
			public const int abc_action_bar_elevation_material = 2131165189;
			
			// aapt resource value: 0x7f070006
			public const int abc_action_bar_icon_vertical_padding_material = 2131165190;
			
			// aapt resource value: 0x7f070007
			public const int abc_action_bar_overflow_padding_end_material = 2131165191;
			
			// aapt resource value: 0x7f070008
			public const int abc_action_bar_overflow_padding_start_material = 2131165192;
			
			// aapt resource value: 0x7f070009
			public const int abc_action_bar_stacked_max_height = 2131165193;
			
			// aapt resource value: 0x7f07000a
			public const int abc_action_bar_stacked_tab_max_width = 2131165194;
			
			// aapt resource value: 0x7f07000b
			public const int abc_action_bar_subtitle_bottom_margin_material = 2131165195;
			
			// aapt resource value: 0x7f07000c
			public const int abc_action_bar_subtitle_top_margin_material = 2131165196;
			
			// aapt resource value: 0x7f07000d
			public const int abc_action_button_min_height_material = 2131165197;
			
			// aapt resource value: 0x7f07000e
			public const int abc_action_button_min_width_material = 2131165198;
			
			// aapt resource value: 0x7f07000f
			public const int abc_action_button_min_width_overflow_material = 2131165199;
			
			// aapt resource value: 0x7f070010
			public const int abc_alert_dialog_button_bar_height = 2131165200;
			
			// aapt resource value: 0x7f070011
			public const int abc_alert_dialog_button_dimen = 2131165201;
			
			// aapt resource value: 0x7f070012
			public const int abc_button_inset_horizontal_material = 2131165202;
			
			// aapt resource value: 0x7f070013
			public const int abc_button_inset_vertical_material = 2131165203;
			
			// aapt resource value: 0x7f070014
			public const int abc_button_padding_horizontal_material = 2131165204;
			
			// aapt resource value: 0x7f070015
			public const int abc_button_padding_vertical_material = 2131165205;
			
			// aapt resource value: 0x7f070016
			public const int abc_cascading_menus_min_smallest_width = 2131165206;
			
			// aapt resource value: 0x7f070017
			public const int abc_config_prefDialogWidth = 2131165207;
			
			// aapt resource value: 0x7f070018
			public const int abc_control_corner_material = 2131165208;
			
			// aapt resource value: 0x7f070019
			public const int abc_control_inset_material = 2131165209;
			
			// aapt resource value: 0x7f07001a
			public const int abc_control_padding_material = 2131165210;
			
			// aapt resource value: 0x7f07001b
			public const int abc_dialog_corner_radius_material = 2131165211;
			
			// aapt resource value: 0x7f07001c
			public const int abc_dialog_fixed_height_major = 2131165212;
			
			// aapt resource value: 0x7f07001d
			public const int abc_dialog_fixed_height_minor = 2131165213;
			
			// aapt resource value: 0x7f07001e
			public const int abc_dialog_fixed_width_major = 2131165214;
			
			// aapt resource value: 0x7f07001f
			public const int abc_dialog_fixed_width_minor = 2131165215;
			
			// aapt resource value: 0x7f070020
			public const int abc_dialog_list_padding_bottom_no_buttons = 2131165216;
			
			// aapt resource value: 0x7f070021
			public const int abc_dialog_list_padding_top_no_title = 2131165217;
			
			// aapt resource value: 0x7f070022
			public const int abc_dialog_min_width_major = 2131165218;
			
			// aapt resource value: 0x7f070023
			public const int abc_dialog_min_width_minor = 2131165219;
			
			// aapt resource value: 0x7f070024
			public const int abc_dialog_padding_material = 2131165220;
			
			// aapt resource value: 0x7f070025
			public const int abc_dialog_padding_top_material = 2131165221;
			
			// aapt resource value: 0x7f070026
			public const int abc_dialog_title_divider_material = 2131165222;
			
			// aapt resource value: 0x7f070027
			public const int abc_disabled_alpha_material_dark = 2131165223;
			
			// aapt resource value: 0x7f070028
			public const int abc_disabled_alpha_material_light = 2131165224;
			
			// aapt resource value: 0x7f070029
			public const int abc_dropdownitem_icon_width = 2131165225;
			
			// aapt resource value: 0x7f07002a
			public const int abc_dropdownitem_text_padding_left = 2131165226;
			
			// aapt resource value: 0x7f07002b
			public const int abc_dropdownitem_text_padding_right = 2131165227;
			
			// aapt resource value: 0x7f07002c
			public const int abc_edit_text_inset_bottom_material = 2131165228;
			
			// aapt resource value: 0x7f07002d
			public const int abc_edit_text_inset_horizontal_material = 2131165229;
			
			// aapt resource value: 0x7f07002e
			public const int abc_edit_text_inset_top_material = 2131165230;
			
			// aapt resource value: 0x7f07002f
			public const int abc_floating_window_z = 2131165231;
			
			// aapt resource value: 0x7f070030
			public const int abc_list_item_padding_horizontal_material = 2131165232;
			
			// aapt resource value: 0x7f070031
			public const int abc_panel_menu_list_width = 2131165233;
			
			// aapt resource value: 0x7f070032
			public const int abc_progress_bar_height_material = 2131165234;
			
			// aapt resource value: 0x7f070033
			public const int abc_search_view_preferred_height = 2131165235;
			
			// aapt resource value: 0x7f070034
			public const int abc_search_view_preferred_width = 2131165236;
			
			// aapt resource value: 0x7f070035
			public const int abc_seekbar_track_background_height_material = 2131165237;
			
			// aapt resource value: 0x7f070036
			public const int abc_seekbar_track_progress_height_material = 2131165238;
			
			// aapt resource value: 0x7f070037
			public const int abc_select_dialog_padding_start_material = 2131165239;
			
			// aapt resource value: 0x7f070038
			public const int abc_switch_padding = 2131165240;
			
			// aapt resource value: 0x7f070039
			public const int abc_text_size_body_1_material = 2131165241;
			
			// aapt resource value: 0x7f07003a
			public const int abc_text_size_body_2_material = 2131165242;
			
			// aapt resource value: 0x7f07003b
			public const int abc_text_size_button_material = 2131165243;
			
			// aapt resource value: 0x7f07003c
			public const int abc_text_size_caption_material = 2131165244;
			
			// aapt resource value: 0x7f07003d
			public const int abc_text_size_display_1_material = 2131165245;
			
			// aapt resource value: 0x7f07003e
			public const int abc_text_size_display_2_material = 2131165246;
			
			// aapt resource value: 0x7f07003f
			public const int abc_text_size_display_3_material = 2131165247;
			
			// aapt resource value: 0x7f070040
			public const int abc_text_size_display_4_material = 2131165248;
			
			// aapt resource value: 0x7f070041
			public const int abc_text_size_headline_material = 2131165249;
			
			// aapt resource value: 0x7f070042
			public const int abc_text_size_large_material = 2131165250;
			
			// aapt resource value: 0x7f070043
			public const int abc_text_size_medium_material = 2131165251;
			
			// aapt resource value: 0x7f070044
			public const int abc_text_size_menu_header_material = 2131165252;
			
			// aapt resource value: 0x7f070045
			public const int abc_text_size_menu_material = 2131165253;
			
			// aapt resource value: 0x7f070046
			public const int abc_text_size_small_material = 2131165254;
			
			// aapt resource value: 0x7f070047
			public const int abc_text_size_subhead_material = 2131165255;
			
			// aapt resource value: 0x7f070048
			public const int abc_text_size_subtitle_material_toolbar = 2131165256;
			
			// aapt resource value: 0x7f070049
			public const int abc_text_size_title_material = 2131165257;
			
			// aapt resource value: 0x7f07004a
			public const int abc_text_size_title_material_toolbar = 2131165258;
			
			// aapt resource value: 0x7f07004b
			public const int activity_horizontal_margin = 2131165259;
			
			// aapt resource value: 0x7f07004c
			public const int activity_vertical_margin = 2131165260;
			
			// aapt resource value: 0x7f07004d
			public const int cardview_compat_inset_shadow = 2131165261;
			
			// aapt resource value: 0x7f07004e
			public const int cardview_default_elevation = 2131165262;
			
			// aapt resource value: 0x7f07004f
			public const int cardview_default_radius = 2131165263;
			
			// aapt resource value: 0x7f070050
			public const int compat_button_inset_horizontal_material = 2131165264;
			
			// aapt resource value: 0x7f070051
			public const int compat_button_inset_vertical_material = 2131165265;
			
			// aapt resource value: 0x7f070052
			public const int compat_button_padding_horizontal_material = 2131165266;
			
			// aapt resource value: 0x7f070053
			public const int compat_button_padding_vertical_material = 2131165267;
			
			// aapt resource value: 0x7f070054
			public const int compat_control_corner_material = 2131165268;
			
			// aapt resource value: 0x7f070055
			public const int compat_notification_large_icon_max_height = 2131165269;
			
			// aapt resource value: 0x7f070056
			public const int compat_notification_large_icon_max_width = 2131165270;
			
			// aapt resource value: 0x7f070057
			public const int design_appbar_elevation = 2131165271;
			
			// aapt resource value: 0x7f070058
			public const int design_bottom_navigation_active_item_max_width = 2131165272;
			
			// aapt resource value: 0x7f070059
			public const int design_bottom_navigation_active_item_min_width = 2131165273;
			
			// aapt resource value: 0x7f07005a
			public const int design_bottom_navigation_active_text_size = 2131165274;
			
			// aapt resource value: 0x7f07005b
			public const int design_bottom_navigation_elevation = 2131165275;
			
			// aapt resource value: 0x7f07005c
			public const int design_bottom_navigation_height = 2131165276;
			
			// aapt resource value: 0x7f07005d
			public const int design_bottom_navigation_icon_size = 2131165277;
			
			// aapt resource value: 0x7f07005e
			public const int design_bottom_navigation_item_max_width = 2131165278;
			
			// aapt resource value: 0x7f07005f
			public const int design_bottom_navigation_item_min_width = 2131165279;
			
			// aapt resource value: 0x7f070060
			public const int design_bottom_navigation_margin = 2131165280;
			
			// aapt resource value: 0x7f070061
			public const int design_bottom_navigation_shadow_height = 2131165281;
			
			// aapt resource value: 0x7f070062
			public const int design_bottom_navigation_text_size = 2131165282;
			
			// aapt resource value: 0x7f070063
			public const int design_bottom_sheet_modal_elevation = 2131165283;
			
			// aapt resource value: 0x7f070064
			public const int design_bottom_sheet_peek_height_min = 2131165284;
			
			// aapt resource value: 0x7f070065
			public const int design_fab_border_width = 2131165285;
			
			// aapt resource value: 0x7f070066
			public const int design_fab_elevation = 2131165286;
			
			// aapt resource value: 0x7f070067
			public const int design_fab_image_size = 2131165287;
			
			// aapt resource value: 0x7f070068
			public const int design_fab_size_mini = 2131165288;
			
			// aapt resource value: 0x7f070069
			public const int design_fab_size_normal = 2131165289;
			
			// aapt resource value: 0x7f07006a
			public const int design_fab_translation_z_hovered_focused = 2131165290;
			
			// aapt resource value: 0x7f07006b
			public const int design_fab_translation_z_pressed = 2131165291;
			
			// aapt resource value: 0x7f07006c
			public const int design_navigation_elevation = 2131165292;
			
			// aapt resource value: 0x7f07006d
			public const int design_navigation_icon_padding = 2131165293;
			
			// aapt resource value: 0x7f07006e
			public const int design_navigation_icon_size = 2131165294;
			
			// aapt resource value: 0x7f07006f
			public const int design_navigation_item_horizontal_padding = 2131165295;
			
			// aapt resource value: 0x7f070070
			public const int design_navigation_item_icon_padding = 2131165296;
			
			// aapt resource value: 0x7f070071
			public const int design_navigation_max_width = 2131165297;
			
			// aapt resource value: 0x7f070072
			public const int design_navigation_padding_bottom = 2131165298;
			
			// aapt resource value: 0x7f070073
			public const int design_navigation_separator_vertical_padding = 2131165299;
			
			// aapt resource value: 0x7f070074
			public const int design_snackbar_action_inline_max_width = 2131165300;
			
			// aapt resource value: 0x7f070075
			public const int design_snackbar_background_corner_radius = 2131165301;
			
			// aapt resource value: 0x7f070076
			public const int design_snackbar_elevation = 2131165302;
			
			// aapt resource value: 0x7f070077
			public const int design_snackbar_extra_spacing_horizontal = 2131165303;
			
			// aapt resource value: 0x7f070078
			public const int design_snackbar_max_width = 2131165304;
			
			// aapt resource value: 0x7f070079
			public const int design_snackbar_min_width = 2131165305;
			
			// aapt resource value: 0x7f07007a
			public const int design_snackbar_padding_horizontal = 2131165306;
			
			// aapt resource value: 0x7f07007b
			public const int design_snackbar_padding_vertical = 2131165307;
			
			// aapt resource value: 0x7f07007c
			public const int design_snackbar_padding_vertical_2lines = 2131165308;
			
			// aapt resource value: 0x7f07007d
			public const int design_snackbar_text_size = 2131165309;
			
			// aapt resource value: 0x7f07007e
			public const int design_tab_max_width = 2131165310;
			
			// aapt resource value: 0x7f07007f
			public const int design_tab_scrollable_min_width = 2131165311;
			
			// aapt resource value: 0x7f070080
			public const int design_tab_text_size = 2131165312;
			
			// aapt resource value: 0x7f070081
			public const int design_tab_text_size_2line = 2131165313;
			
			// aapt resource value: 0x7f070082
			public const int design_textinput_caption_translate_y = 2131165314;
			
			// aapt resource value: 0x7f070083
			public const int disabled_alpha_material_dark = 2131165315;
			
			// aapt resource value: 0x7f070084
			public const int disabled_alpha_material_light = 2131165316;
			
			// aapt resource value: 0x7f070085
			public const int dy = 2131165317;
			
			// aapt resource value: 0x7f070086
			public const int fastscroll_default_thickness = 2131165318;
			
			// aapt resource value: 0x7f070087
			public const int fastscroll_margin = 2131165319;
			
			// aapt resource value: 0x7f070088
			public const int fastscroll_minimum_range = 2131165320;
			
			// aapt resource value: 0x7f070089
			public const int half_padding = 2131165321;
			
			// aapt resource value: 0x7f07008a
			public const int highlight_alpha_material_colored = 2131165322;
			
			// aapt resource value: 0x7f07008b
			public const int highlight_alpha_material_dark = 2131165323;
			
			// aapt resource value: 0x7f07008c
			public const int highlight_alpha_material_light = 2131165324;
			
			// aapt resource value: 0x7f07008d
			public const int hint_alpha_material_dark = 2131165325;
			
			// aapt resource value: 0x7f07008e
			public const int hint_alpha_material_light = 2131165326;
			
			// aapt resource value: 0x7f07008f
			public const int hint_pressed_alpha_material_dark = 2131165327;
			
			// aapt resource value: 0x7f070090
			public const int hint_pressed_alpha_material_light = 2131165328;
			
			// aapt resource value: 0x7f070091
			public const int indicator_text_size = 2131165329;
			
			// aapt resource value: 0x7f070092
			public const int item_touch_helper_max_drag_scroll_per_frame = 2131165330;
			
			// aapt resource value: 0x7f070093
			public const int item_touch_helper_swipe_escape_max_velocity = 2131165331;
			
			// aapt resource value: 0x7f070094
			public const int item_touch_helper_swipe_escape_velocity = 2131165332;
			
			// aapt resource value: 0x7f070095
			public const int largeFontSize = 2131165333;
			
			// aapt resource value: 0x7f070096
			public const int mtrl_bottomappbar_fabOffsetEndMode = 2131165334;
			
			// aapt resource value: 0x7f070097
			public const int mtrl_bottomappbar_fab_cradle_margin = 2131165335;
			
			// aapt resource value: 0x7f070098
			public const int mtrl_bottomappbar_fab_cradle_rounded_corner_radius = 2131165336;
			
			// aapt resource value: 0x7f070099
			public const int mtrl_bottomappbar_fab_cradle_vertical_offset = 2131165337;
			
			// aapt resource value: 0x7f07009a
			public const int mtrl_bottomappbar_height = 2131165338;
			
			// aapt resource value: 0x7f07009b
			public const int mtrl_btn_corner_radius = 2131165339;
			
			// aapt resource value: 0x7f07009c
			public const int mtrl_btn_dialog_btn_min_width = 2131165340;
			
			// aapt resource value: 0x7f07009d
			public const int mtrl_btn_disabled_elevation = 2131165341;
			
			// aapt resource value: 0x7f07009e
			public const int mtrl_btn_disabled_z = 2131165342;
			
			// aapt resource value: 0x7f07009f
			public const int mtrl_btn_elevation = 2131165343;
			
			// aapt resource value: 0x7f0700a0
			public const int mtrl_btn_focused_z = 2131165344;
			
			// aapt resource value: 0x7f0700a1
			public const int mtrl_btn_hovered_z = 2131165345;
			
			// aapt resource value: 0x7f0700a2
			public const int mtrl_btn_icon_btn_padding_left = 2131165346;
			
			// aapt resource value: 0x7f0700a3
			public const int mtrl_btn_icon_padding = 2131165347;
			
			// aapt resource value: 0x7f0700a4
			public const int mtrl_btn_inset = 2131165348;
			
			// aapt resource value: 0x7f0700a5
			public const int mtrl_btn_letter_spacing = 2131165349;
			
			// aapt resource value: 0x7f0700a6
			public const int mtrl_btn_padding_bottom = 2131165350;
			
			// aapt resource value: 0x7f0700a7
			public const int mtrl_btn_padding_left = 2131165351;
			
			// aapt resource value: 0x7f0700a8
			public const int mtrl_btn_padding_right = 2131165352;
			
			// aapt resource value: 0x7f0700a9
			public const int mtrl_btn_padding_top = 2131165353;
			
			// aapt resource value: 0x7f0700aa
			public const int mtrl_btn_pressed_z = 2131165354;
			
			// aapt resource value: 0x7f0700ab
			public const int mtrl_btn_stroke_size = 2131165355;
			
			// aapt resource value: 0x7f0700ac
			public const int mtrl_btn_text_btn_icon_padding = 2131165356;
			
			// aapt resource value: 0x7f0700ad
			public const int mtrl_btn_text_btn_padding_left = 2131165357;
			
			// aapt resource value: 0x7f0700ae
			public const int mtrl_btn_text_btn_padding_right = 2131165358;
			
			// aapt resource value: 0x7f0700af
			public const int mtrl_btn_text_size = 2131165359;
			
			// aapt resource value: 0x7f0700b0
			public const int mtrl_btn_z = 2131165360;
			
			// aapt resource value: 0x7f0700b1
			public const int mtrl_card_elevation = 2131165361;
			
			// aapt resource value: 0x7f0700b2
			public const int mtrl_card_spacing = 2131165362;
			
			// aapt resource value: 0x7f0700b3
			public const int mtrl_chip_pressed_translation_z = 2131165363;
			
			// aapt resource value: 0x7f0700b4
			public const int mtrl_chip_text_size = 2131165364;
			
			// aapt resource value: 0x7f0700b5
			public const int mtrl_fab_elevation = 2131165365;
			
			// aapt resource value: 0x7f0700b6
			public const int mtrl_fab_translation_z_hovered_focused = 2131165366;
			
			// aapt resource value: 0x7f0700b7
			public const int mtrl_fab_translation_z_pressed = 2131165367;
			
			// aapt resource value: 0x7f0700b8
			public const int mtrl_navigation_elevation = 2131165368;
			
			// aapt resource value: 0x7f0700b9
			public const int mtrl_navigation_item_horizontal_padding = 2131165369;
			
			// aapt resource value: 0x7f0700ba
			public const int mtrl_navigation_item_icon_padding = 2131165370;
			
			// aapt resource value: 0x7f0700bb
			public const int mtrl_snackbar_background_corner_radius = 2131165371;
			
			// aapt resource value: 0x7f0700bc
			public const int mtrl_snackbar_margin = 2131165372;
			
			// aapt resource value: 0x7f0700bd
			public const int mtrl_textinput_box_bottom_offset = 2131165373;
			
			// aapt resource value: 0x7f0700be
			public const int mtrl_textinput_box_corner_radius_medium = 2131165374;
			
			// aapt resource value: 0x7f0700bf
			public const int mtrl_textinput_box_corner_radius_small = 2131165375;
			
			// aapt resource value: 0x7f0700c0
			public const int mtrl_textinput_box_label_cutout_padding = 2131165376;
			
			// aapt resource value: 0x7f0700c1
			public const int mtrl_textinput_box_padding_end = 2131165377;
			
			// aapt resource value: 0x7f0700c2
			public const int mtrl_textinput_box_stroke_width_default = 2131165378;
			
			// aapt resource value: 0x7f0700c3
			public const int mtrl_textinput_box_stroke_width_focused = 2131165379;
			
			// aapt resource value: 0x7f0700c4
			public const int mtrl_textinput_outline_box_expanded_padding = 2131165380;
			
			// aapt resource value: 0x7f0700c5
			public const int mtrl_toolbar_default_height = 2131165381;
			
			// aapt resource value: 0x7f0700c6
			public const int nav_header_height = 2131165382;
			
			// aapt resource value: 0x7f0700c7
			public const int nav_header_vertical_spacing = 2131165383;
			
			// aapt resource value: 0x7f0700c8
			public const int normalFontSize = 2131165384;
			
			// aapt resource value: 0x7f0700c9
			public const int normalSmallFontSize = 2131165385;
			
			// aapt resource value: 0x7f0700ca
			public const int notification_action_icon_size = 2131165386;
			
			// aapt resource value: 0x7f0700cb
			public const int notification_action_text_size = 2131165387;
			
			// aapt resource value: 0x7f0700cc
			public const int notification_big_circle_margin = 2131165388;
			
			// aapt resource value: 0x7f0700cd
			public const int notification_content_margin_start = 2131165389;
			
			// aapt resource value: 0x7f0700ce
			public const int notification_large_icon_height = 2131165390;
			
			// aapt resource value: 0x7f0700cf
			public const int notification_large_icon_width = 2131165391;
			
			// aapt resource value: 0x7f0700d0
			public const int notification_main_column_padding_top = 2131165392;
			
			// aapt resource value: 0x7f0700d1
			public const int notification_media_narrow_margin = 2131165393;
			
			// aapt resource value: 0x7f0700d2
			public const int notification_right_icon_size = 2131165394;
			
			// aapt resource value: 0x7f0700d3
			public const int notification_right_side_padding_top = 2131165395;
			
			// aapt resource value: 0x7f0700d4
			public const int notification_small_icon_background_padding = 2131165396;
			
			// aapt resource value: 0x7f0700d5
			public const int notification_small_icon_size_as_large = 2131165397;
			
			// aapt resource value: 0x7f0700d6
			public const int notification_subtext_size = 2131165398;
			
			// aapt resource value: 0x7f0700d7
			public const int notification_top_pad = 2131165399;
			
			// aapt resource value: 0x7f0700d8
			public const int notification_top_pad_large_text = 2131165400;
			
			// aapt resource value: 0x7f0700d9
			public const int padding_min_width = 2131165401;
			
			// aapt resource value: 0x7f0700da
			public const int padding_start_end = 2131165402;
			
			// aapt resource value: 0x7f0700db
			public const int padding_top_bottom = 2131165403;
			
			// aapt resource value: 0x7f0700dc
			public const int preference_category_padding_start = 2131165404;
			
			// aapt resource value: 0x7f0700dd
			public const int preference_icon_minWidth = 2131165405;
			
			// aapt resource value: 0x7f0700de
			public const int preference_no_icon_padding_start = 2131165406;
			
			// aapt resource value: 0x7f0700df
			public const int preference_seekbar_padding_end = 2131165407;
			
			// aapt resource value: 0x7f0700e0
			public const int preference_seekbar_padding_start = 2131165408;
			
			// aapt resource value: 0x7f0700e1
			public const int preference_seekbar_value_width = 2131165409;
			
			// aapt resource value: 0x7f0700e2
			public const int rm_slim_design_height = 2131165410;
			
			// aapt resource value: 0x7f0700e3
			public const int rm_switch_android_height = 2131165411;
			
			// aapt resource value: 0x7f0700e4
			public const int rm_switch_android_width = 2131165412;
			
			// aapt resource value: 0x7f0700e5
			public const int rm_switch_standard_height = 2131165413;
			
			// aapt resource value: 0x7f0700e6
			public const int rm_switch_standard_width = 2131165414;
			
			// aapt resource value: 0x7f0700e7
			public const int rm_triswitch_android_width = 2131165415;
			
			// aapt resource value: 0x7f0700e8
			public const int rm_triswitch_standard_width = 2131165416;
			
			// aapt resource value: 0x7f0700e9
			public const int smallFontSize = 2131165417;
			
			// aapt resource value: 0x7f0700ea
			public const int standard_padding = 2131165418;
			
			// aapt resource value: 0x7f0700eb
			public const int tooltip_corner_radius = 2131165419;
			
			// aapt resource value: 0x7f0700ec
			public const int tooltip_horizontal_padding = 2131165420;
			
			// aapt resource value: 0x7f0700ed
			public const int tooltip_margin = 2131165421;
			
			// aapt resource value: 0x7f0700ee
			public const int tooltip_precise_anchor_extra_offset = 2131165422;
			
			// aapt resource value: 0x7f0700ef
			public const int tooltip_precise_anchor_threshold = 2131165423;
			
			// aapt resource value: 0x7f0700f0
			public const int tooltip_vertical_padding = 2131165424;
			
			// aapt resource value: 0x7f0700f1
			public const int tooltip_y_offset_non_touch = 2131165425;
			
			// aapt resource value: 0x7f0700f2
			public const int tooltip_y_offset_touch = 2131165426;
			
			// aapt resource value: 0x7f0700f3
			public const int navigation_header_topbar_height = 2131165427;
			
			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
		
		public partial class Drawable {
			
			// aapt resource value: 0x7f080000
			public const int BtnDefault = 2131230720;
			
			// aapt resource value: 0x7f080001
			public const int BtnFocused = 2131230721;
			
			// aapt resource value: 0x7f080002
			public const int BtnPressed = 2131230722;
			
			// aapt resource value: 0x7f080003
			public const int ButtonBackground = 2131230723;
			
			// aapt resource value: 0x7f080004
			public const int Camera = 2131230724;
			
			// aapt resource value: 0x7f080005
			public const int CheckButton = 2131230725;
			
			// aapt resource value: 0x7f080006
			public const int CheckList = 2131230726;
			
			// aapt resource value: 0x7f080007
			public const int CollapseExpand = 2131230727;
			
			// aapt resource value: 0x7f080008
			public const int FlatButtonBlueBackground = 2131230728;
			
			// aapt resource value: 0x7f080009
			public const int FlatButtonGreenBackground = 2131230729;
			
			// aapt resource value: 0x7f08000a
			public const int FlatButtonGreyBackground = 2131230730;
			
			// aapt resource value: 0x7f08000b
			public const int Scan = 2131230731;
			
			// aapt resource value: 0x7f08000c
			public const int TextShapeDemo = 2131230732;
			
			// aapt resource value: 0x7f08000d
			public const int ToggleBtnMain = 2131230733;
			
			// aapt resource value: 0x7f08000e
			public const int ic_add_white_36dp = 2131230734;
			
			// aapt resource value: 0x7f08000f
			public const int ic_barcode_scan = 2131230735;
			
			// aapt resource value: 0x7f080010
			public const int ic_menu_back = 2131230736;
			
			// aapt resource value: 0x7f080011
			public const int ic_menu_overflow = 2131230737;
			
			// aapt resource value: 0x7f080012
			public const int ic_menu_save = 2131230738;
			
			// aapt resource value: 0x7f080013
			public const int ic_search = 2131230739;
			
			// aapt resource value: 0x7f080014
			public const int listItemSelected = 2131230740;
			
			// aapt resource value: 0x7f080015
			public const int logoCaptionCE05 = 2131230741;
			
			// aapt resource value: 0x7f080016
			public const int logoCaptionCE1 = 2131230742;
			
			// aapt resource value: 0x7f080017
			public const int logoCaptionCE15 = 2131230743;
			
			// aapt resource value: 0x7f080018
			public const int logoSideCE05 = 2131230744;
			
			// aapt resource value: 0x7f080019
			public const int logoSideCE1 = 2131230745;
			
			// aapt resource value: 0x7f08001a
			public const int logoSideCE15 = 2131230746;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public partial class Id {
			
			// aapt resource value: 0x7f090000
			public const int MainMenuItemLayout = 2131296256;
			
			// aapt resource value: 0x7f090001
			public const int drawer_layout = 2131296257;
			
			// aapt resource value: 0x7f090002
			public const int ivLogo = 2131296258;
			
			// aapt resource value: 0x7f090003
			public const int main = 2131296259;
			
			// aapt resource value: 0x7f090004
			public const int search_close_btn = 2131296260;
			
			// aapt resource value: 0x7f090005
			public const int search_mag_icon = 2131296261;
			
			// aapt resource value: 0x7f090006
			public const int search_src_text = 2131296262;
			
			// aapt resource value: 0x7f090007
			public const int toolbar = 2131296263;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public partial class Layout {
			
			// aapt resource value: 0x7f0b0000
			public const int DrawerLayoutPanel = 2131427328;
			
			// aapt resource value: 0x7f0b0001
			public const int HeaderView = 2131427329;
			
			// aapt resource value: 0x7f0b0002
			public const int LinearLayoutPanel = 2131427330;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class Mipmap {
			
			// aapt resource value: 0x7f0c0000
			public const int ResourceBarcode = 2131492864;
			
			// aapt resource value: 0x7f0c0001
			public const int ResourceBatteryRunOut = 2131492865;
			
			// aapt resource value: 0x7f0c0002
			public const int ResourceCell = 2131492866;
			
			// aapt resource value: 0x7f0c0003
			public const int ResourceError = 2131492867;
			
			// aapt resource value: 0x7f0c0004
			public const int ResourceIncoming = 2131492868;
			
			// aapt resource value: 0x7f0c0005
			public const int ResourceMessage = 2131492869;
			
			// aapt resource value: 0x7f0c0006
			public const int ResourceRFID = 2131492870;
			
			// aapt resource value: 0x7f0c0007
			public const int ic_add_white_36dp = 2131492871;
			
			static Mipmap() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Mipmap() {
			}
		}
	}
}
#pragma warning restore 1591
