using UnityEngine;

public class Constants {
		//For Android Push
		public const string GoogleProjectNo ="YOUR_GOOGLE_PROJECT_NUMBER";
		//GCM Method name to be configured to receive response for push notifications
		public const string CallBackMethod="Success";
		/// <summary>
		/// The value is read once, when the class is first used.
		/// </summary>
		public static string UserId=SystemInfo.deviceUniqueIdentifier;
		//For Delete Push 
		public const string DeviceType="Android";
}
