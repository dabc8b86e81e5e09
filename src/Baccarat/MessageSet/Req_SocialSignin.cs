/*
 * Handles social sign-in: Req_SocialSignin serializes a social account id and token with device,
 * client and app details into a flat JSON object for socialsignin. Res_SocialSignin reads the
 * reply into a result message, an auto-login profile token, the HTTP and WebSocket addresses, the
 * secured user id, a server status and the maintenance countdown. Unlike the other requests in
 * this namespace, it sends no requestCode, clientStatus or requestDate. The AAS constants list the
 * outcome codes a reply can carry, from success to forced update, server move and maintenance.
 */
using System;
using System.Collections.Generic;

using MiniJSON;

namespace Baccarat.MessageSet
{
	public class Req_SocialSignin
	{
		public static readonly string TargetUrl = "socialsignin";

		public string socialId; // SocialID
		public string socialToken;	// Social Token
		public string clientVersion;	// 	게임 버전
		public string clientPlatform;  // 	안드
		public string socialPlatform;  // 	Social ID 플랫폼 Google, Facebook, Naver
		public string deviceId;
		public string deviceName;
		public string appCode;

		public string WriteToJson()
		{
			// Every field is sent even when null, and MiniJSON writes a null as JSON null.
			var client = new Dictionary<string, object> { 
				{"deviceId", deviceId}, 
				{"clientPlatform", clientPlatform},
				{"deviceName", deviceName},
				{"socialId", socialId},
				{"socialToken", socialToken},
				{"clientVersion", clientVersion},
				{"socialPlatform", socialPlatform},
				{"appCode", appCode},
		    };
			
			return Json.Serialize(client);
		}
		
	}
	
	public class Res_SocialSignin
	{
		public static readonly string ResCodeSuccess = "AAS1000";			//정상
		public static readonly string ResCodeFailed = "AAS1001";			//오류
		public static readonly string ResCodeSocialFailed = "AAS1002";	  	//소셜회원 토큰값 조작
		public static readonly string ResCodeVersionFailed = "AAS1003";		//비정상 버전 클라이언드 호출
		public static readonly string ResCodeNeedUpdate = "AAS2000";		//강제 업데이트
		public static readonly string ResCodeServerMove = "AAS3000";		//서버이동
		public static readonly string ResCodeMaintenance = "AAS9999";		//서비스 점검중
		
		public string requestCode;
		public string message;
		
		public string currentProfile;                   //유저 자동로그인 토큰
		public string httpUrl;						//HTTP URL
		public string websocketUrl;					//WebSocket URL
		public string securedUserId;                    //암호화 유저 식별자
		public string serverStatus;						//서버 상태값
		//0: 서비스중
		//1: 게임서버점검
		//2: 시스템점검
		//3: 긴급점검
		//4: 데이타센터이전
		public int maintanenceRemainTime;              //서버점검일경우 남은시간(초) 0이면 서비스중
		public string statusDesc;
		public string responseDate;
		public string eventMobileImageUrl;    // 접속시 나타낼 이벤트 이미지
		
		public void ReadFromJson(String json) {
			// Each key read below must be present or the indexer throws KeyNotFoundException; null
			// values become empty strings, or 0 for maintanenceRemainTime.
			Dictionary<string, object> resDic = (Dictionary<string, object>) Json.Deserialize(json);
			serverStatus = string.Concat(resDic["serverStatus"], string.Empty);
			requestCode = string.Concat(resDic["requestCode"], string.Empty);
			message = string.Concat(resDic["message"], string.Empty);
			currentProfile = string.Concat(resDic["currentProfile"], string.Empty);
			httpUrl = string.Concat(resDic["httpUrl"], string.Empty);
			websocketUrl = string.Concat(resDic["websocketUrl"], string.Empty);
			securedUserId = string.Concat(resDic["securedUserId"], string.Empty);
			serverStatus = string.Concat(resDic["serverStatus"], string.Empty);
			// Convert.ToInt32 throws OverflowException for a number beyond the int range, e.g.
			// 3000000000 seconds.
			maintanenceRemainTime = Convert.ToInt32(resDic["maintanenceRemainTime"]);
			statusDesc = string.Concat(resDic["statusDesc"], string.Empty);
			responseDate = string.Concat(resDic["responseDate"], string.Empty);
			eventMobileImageUrl = string.Concat(resDic["eventMobileImageUrl"], string.Empty);              
		}
	}
}
