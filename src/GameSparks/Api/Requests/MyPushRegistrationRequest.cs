using GameSparks.Api.Responses;

namespace GameSparks.Api.Requests
{
	public class MyPushRegistrationRequest : PushRegistrationRequest {
		public MyPushRegistrationRequest() : base() {}

		/// <summary>
		/// Sets the deviceOS property
		/// </summary>
		/// <param name = "deviceOS">The Operating System the device is using: ANDROID or IOS</param>
		public PushRegistrationRequest SetDeviceOS( string deviceOS )
		{
			request.AddString("deviceOS", deviceOS);
			return this;
		}
	}
}
