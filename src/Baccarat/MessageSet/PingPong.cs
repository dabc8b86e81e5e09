using MiniJSON;

namespace Baccarat.MessageSet
{
		public class Req_PingPong
		{
				public static readonly string TargetUrl = "heartbeat";
				//<!> 유일하게 requestCode, clientStatus 을 가지지 않는 프로토콜
		
				public string WriteToJson()
				{
						// The heartbeat sends an empty body, not even an empty JSON object.
						string json = string.Empty;

						return json;
				}
		}

		public class Res_PingPong
		{
				//<!> 유일하게 requestCode, clientStatus 을 가지지 않는 프로토콜
		}
}
