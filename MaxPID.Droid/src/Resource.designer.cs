#pragma warning disable 1591

namespace MaxPID.Droid {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues() {
		}
		
		public class Attribute {
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class Dimension {
			
			// aapt resource value: 0x7f050001
			public const int button_height = 2131034113;
			
			// aapt resource value: 0x7f050002
			public const int button_width = 2131034114;
			
			// aapt resource value: 0x7f050003
			public const int editTextSize = 2131034115;
			
			// aapt resource value: 0x7f050000
			public const int logo_height = 2131034112;
			
			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
		
		public class Drawable {
			
			// aapt resource value: 0x7f020000
			public const int applyicon = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int fenmezo = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int applysplash = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int button_background = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int Icon = 2130837508;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public class Id {
			
			// aapt resource value: 0x7f080000
			public const int email_input = 2131230720;
			
			// aapt resource value: 0x7f080001
			public const int forgot_pass_button = 2131230721;
			
			// aapt resource value: 0x7f080003
			public const int login_button = 2131230723;
			
			// aapt resource value: 0x7f080004
			public const int logo = 2131230724;
			
			// aapt resource value: 0x7f080002
			public const int password_input = 2131230722;
			
			// aapt resource value: 0x7f080005
			public const int webView = 2131230725;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Layout {
			
			// aapt resource value: 0x7f040000
			public const int ForgotPassword = 2130968576;
			
			// aapt resource value: 0x7f040001
			public const int Login = 2130968577;
			
			// aapt resource value: 0x7f040002
			public const int SplashScreen = 2130968578;
			
			// aapt resource value: 0x7f040003
			public const int WebViewer = 2130968579;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public class Mipmap {
			
			// aapt resource value: 0x7f030000
			public const int ic_launcher = 2130903040;
			
			static Mipmap() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Mipmap() {
			}
		}
		
		public class String {
			
			// aapt resource value: 0x7f060000
			public const int email = 2131099648;
			
			// aapt resource value: 0x7f060006
			public const int email_sent = 2131099654;
			
			// aapt resource value: 0x7f060008
			public const int error_empty_field = 2131099656;
			
			// aapt resource value: 0x7f06000b
			public const int error_invalid_email = 2131099659;
			
			// aapt resource value: 0x7f060009
			public const int error_no_internet = 2131099657;
			
			// aapt resource value: 0x7f06000a
			public const int error_request_failed = 2131099658;
			
			// aapt resource value: 0x7f060007
			public const int error_unauthorized = 2131099655;
			
			// aapt resource value: 0x7f060005
			public const int forgot_password = 2131099653;
			
			// aapt resource value: 0x7f060002
			public const int password = 2131099650;
			
			// aapt resource value: 0x7f060003
			public const int submit = 2131099651;
			
			// aapt resource value: 0x7f060001
			public const int username = 2131099649;
			
			// aapt resource value: 0x7f060004
			public const int working = 2131099652;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public class Style {
			
			// aapt resource value: 0x7f070001
			public const int ButtonStyle = 2131165185;
			
			// aapt resource value: 0x7f070000
			public const int NoTitleBarTheme = 2131165184;
			
			static Style() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style() {
			}
		}
	}
}
#pragma warning restore 1591
