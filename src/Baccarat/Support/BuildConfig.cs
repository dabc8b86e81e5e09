/*
 * Holds compile-time build settings for the client: which server and logging mode to use, the app
 * and product identity, the platform and social labels, and the client version string. Nothing
 * reads or changes these values at run time.
 */
using UnityEngine;

namespace  Baccarat.Support {
	public class BuildConfig {
		public const string TargetServerAddress = "http://game-server.example";
		public const string AppName = "Baccarat";
		public const string FanpageUrl = "https://www.facebook.com/examplefanpage";
		public const float HeartBeatRate = 60f;
		/// <summary>
		/// LoggingMode and LogginModeStr are separate constants, and nothing ties them together, so
		/// a change to one needs a matching change to the other.
		/// </summary>
		public const LoggingSetting LoggingMode = LoggingSetting.Logging;
		public enum LoggingSetting{
			Logging = 0, 
			NonLogging
		}
		public const string LogginModeStr = "Logging";

		/// <summary>
		/// TargetServerStr and TargetServerCode sit beside this enum constant but are not derived
		/// from it.
		/// </summary>
		public const TargetServerType TargetServer = TargetServerType.DEV;
		public enum TargetServerType{
			DEV=0,
		}
		public const string ProductName = "baccarat_DEV";
		public const string TargetBundleIdentifier = "com.dalvino.baccarat.dev";
		public const string TargetServerStr = "DEV";
		public const string TargetServerCode = "D";

		public const string DisplayPlatformName = "Android";

		public const string ClientVersion = "AD1.2.6";
		public const string ClientPlatform = "ANDROID";
		public const string SocialPlatform = "FACEBOOK";

		public const string AppCode = "GLOBAL";
	}
}
