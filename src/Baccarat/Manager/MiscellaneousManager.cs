/*
 * Registers the device for push messages at construction. It also runs a heartbeat that pings the
 * server through MasterManager's httpManager every 60 seconds while logged in. The timeline calls
 * Update each frame, and StartHeartBeat and StopHeartBeat only move the countdown, with
 * float.MaxValue meaning stopped.
 */
using UnityEngine;
using Baccarat.Common;
using Baccarat.Manager;
using UnionAssets.FLE;
using Baccarat.MessageSet;

namespace Baccarat.Manager
{
	public sealed class MiscellaneousManager : AbstractManager, IUpdatable
	{
		public string RegistrationKey { get; private set; }
		
		// ハートビートの出力間隔
		private const float HeartBeatInterval = 60.0f;
		// ハートビートの正常応答
		private const string PingpongAlive = "alive";
		// disable価の値を 0 未満にしないように動的に代入するのは仕様上好ましくないが
		// ハートビートの停止フラグとして使用している。
		private float heartBeatTime = float.MaxValue;
		
		/// <summary>
		/// コンストラクタ。
		/// </summary>
		public MiscellaneousManager(MasterManager masterManager)
			: base(masterManager)
		{
			RegistrationKey = string.Empty;

			// Any exception during push setup is logged and swallowed, and RegistrationKey keeps
			// its initial value.
			try {
				// Android
				SA_Singleton<GoogleCloudMessageService>.instance.RgisterDevice();
				SA_Singleton<GoogleCloudMessageService>.instance.addEventListener(
					"cloud_message_service_registration_recived",
					delegate() {
						// The key arrives asynchronously, only when the registration event fires.
						RegistrationKey = SA_Singleton<GoogleCloudMessageService>.instance.registrationId;
					}
				);
			
				SA_Singleton<GoogleCloudMessageService>.instance.addEventListener(
					"cloud_message_service_registration_failed",
					delegate() {
					}
				);
				
				SA_Singleton<GoogleCloudMessageService>.instance.addEventListener(
					"cloud_message_loaded",
					delegate() {
					}
				);
			}
			catch {
				Debug.Log("GCM Initialize failed..");
			}

		}

		#region IUpdatable
		public void Update(float dt)
		{
			// Starting from float.MaxValue, a frame's dt is lost to rounding, so a stopped
			// countdown never goes below zero.
			heartBeatTime -= dt;
			if (heartBeatTime < 0) {
				Debug.Log("heartBeatTime");
				// The countdown is reset before sending, so a slow reply cannot trigger another
				// ping on the next frame. Each reply other than alive triggers one more ping, up
				// to three in total. Only when all three fail is loginFailed shown, unless it is
				// already active.
				heartBeatTime = HeartBeatInterval;
				// ハートビート処理が失敗した場合は最大3回までリトライ処理を行う
				masterManager.httpManager.RequestHtml(Req_PingPong.TargetUrl, string.Empty,
					delegate(string response) {
					if (response != PingpongAlive) {
						masterManager.httpManager.RequestHtml(Req_PingPong.TargetUrl, string.Empty,
							delegate(string response2) {
							if (response2 != PingpongAlive) {
								masterManager.httpManager.RequestHtml(Req_PingPong.TargetUrl, string.Empty,
										delegate(string response3) {
											if (response3 != PingpongAlive) {
												if (GameObjectProvider.Instance.GetObject("loginFailed").activeSelf == false) {
													GameObjectProvider.Instance.StartupObject("loginFailed");
												}
											}
										}, true);
							}
						}, true);
					}
				}, true);
			}
		}
		#endregion
		
		/// <summary>
		/// ハートビートを送信を開始する。
		/// </summary>
		public void StartHeartBeat()
		{
			heartBeatTime = HeartBeatInterval;
		}
		
		/// <summary>
		/// ハートビートの送信を（一時的に）停止する。
		/// </summary>
		public void StopHeartBeat()
		{
			heartBeatTime = float.MaxValue;
		}
		
	}

}
