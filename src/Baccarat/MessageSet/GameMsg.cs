/*
 * Defines the JSON messages a baccarat table client exchanges with its server: joining, sitting,
 * standing, getting ready, starting, clearing bets, chatting, leaving and querying one's own seat,
 * plus a bet-complete reply. For each request class, the caller fills the public fields, copies
 * one of the static request codes into requestCode, and then calls WriteToJson to get a MiniJSON
 * string. Each response class takes the raw reply text in ReadFromJson, deserializes it into a
 * string-keyed dictionary and copies each key into a field. Table snapshots are handed to
 * GameDetailInfo, GameUserDetailInfo and GameScoreDetailInfo, which read from dictionaries that
 * are already parsed. Every key a reader names must be present in the reply, because each one is
 * fetched with the dictionary indexer, which throws KeyNotFoundException for an absent key even
 * when a null value would have been accepted.
 */
using System;
using System.Collections.Generic;
using MiniJSON;

namespace Baccarat.MessageSet
{
    /// <summary>
    /// 배팅 완료
    /// </summary>
    public class Res_BetComplete
    {
		/// <summary>
		/// ReadFromJson never looks at this constant; callers compare parsed fields against it
		/// themselves.
		/// </summary>
		public static readonly string ResCodeSuccess 						= "GGS0000";

		/// <summary>
		/// Every string field here is filled by concatenation with "", so none of them is null
		/// after a successful read.
		/// </summary>
		public string 				serverStatus 							        ;
		public string 				requestCode 							        ;
		public string 				statusDesc 							;
		public string 				message 							;
		public string 				securedUserId 						;
		public string 				tableId 							;
        /// <summary>
        /// Never null after ReadFromJson. If tableDetail is null or not an object, this is a
        /// default GameDetailInfo whose round count is 0 and whose two lists are still null.
        /// </summary>
        public GameDetailInfo	    gameDetails                         ; //테이블진행내역.......
		/// <summary>
		/// Always a non-null list after ReadFromJson. It is empty when tableUserDetails is null or
		/// not an array, and otherwise keeps the server's order.
		/// </summary>
		public System.Collections.Generic.List<GameUserDetailInfo> gameUserDetails ;	//사용자 정보.........
		public System.Collections.Generic.List<GameUserDetailInfo> gameObserverDetails ;//관전자 정보.........

        /// <summary>
        /// Parses the reply, copies six scalar fields, then builds the table snapshot and the
        /// seated and observer lists in that order. Fields are assigned one after another, so if
        /// any step throws, the fields before it already hold new values and the ones after it keep
        /// their old values.
        /// </summary>
        public void ReadFromJson(string json)
        {
            // MiniJSON returns a Dictionary<string, object> for a JSON object, so any other
            // top-level value makes this cast throw InvalidCastException. A null result makes the
            // first indexer access below throw NullReferenceException.
            Dictionary<string, object> Items = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);

            // Appending "" turns a JSON null into an empty string and any other value into its
            // ToString text. For example, a numeric 200 parsed by MiniJSON as a long becomes
            // "200".
            serverStatus 					= Items["serverStatus"] 			+ "";
			requestCode 					= Items["requestCode"] 				+ "";
			statusDesc	 					= Items["statusDesc"] 				+ "";
			message		 					= Items["message"] 					+ "";
            securedUserId					= Items["securedUserId"]			+ "";
            tableId							= Items["tableId"]					+ "";

            // The tableDetail key must exist. The as cast only absorbs a null value or a
            // non-object value, and in that case gameDetails stays a fresh default instance.
            Dictionary<string, object> t_items = Items["tableDetail"] as Dictionary<string, object>;
            gameDetails = new GameDetailInfo();
            if (t_items != null)
            {
				gameDetails.ReadFromJson(t_items);
            }

			// The inner braces only scope t_objs and nCount, so the observer block below can reuse
			// the same names.
			List<GameUserDetailInfo> list_user = new List<GameUserDetailInfo>();
			{
				// Each array element must be a JSON object. Any other element makes t_item null,
				// and GameUserDetailInfo.ReadFromJson then throws when it indexes into it.
				List<object> t_objs = Items["tableUserDetails"] as List<object>;
				if( t_objs != null )
				{
					int nCount = t_objs.Count;
					for( int i = 0; i < nCount; i++ )
					{
						Dictionary<string, object> t_item = t_objs[i] as Dictionary<string, object>;
						GameUserDetailInfo user = new GameUserDetailInfo();
						user.ReadFromJson( t_item );
						list_user.Add(user);
					}
				}
			}
			gameUserDetails = list_user;

			// Same loop as the seated users, applied to tableObserverDetails and stored in a
			// separate list.
			List<GameUserDetailInfo> list_observer = new List<GameUserDetailInfo>();
			{
				List<object> t_objs = Items["tableObserverDetails"] as List<object>;
				if( t_objs != null )
				{
					int nCount = t_objs.Count;
					for( int i = 0; i < nCount; i++ )
					{
						Dictionary<string, object> t_item = t_objs[i] as Dictionary<string, object>;
						GameUserDetailInfo user = new GameUserDetailInfo();
						user.ReadFromJson( t_item );
						list_observer.Add(user);
					}
				}
			}
			gameObserverDetails = list_observer;


			
        }


    }
}


namespace Baccarat.MessageSet
{
    /// <summary>
    /// 베팅 초기화
    /// </summary>
    public class Req_BetClear
    {
        /// <summary>
        /// Two request codes share this class. WriteToJson sends whatever requestCode holds, so the
        /// caller must copy one of these two into that field first.
        /// </summary>
        public static readonly string ReqCode = "GCC0000";
		public static readonly string ReqCodeOut = "GCC1000";
		
        public string   clientStatus                ; //클라이언트 상태
        public string   serverStatus                ; //서버 상태
        public string   requestCode                 ; //타입
        public string   requestDate                 ; //요청 시간
        public string   securedUserId               ; //사용자id
        public string   tableId 	                ; //게임 테이블 ID
        /// <summary>
        /// Sent as a JSON number; if it is left unset, 0 is sent.
        /// </summary>
        public int      chairNumber                 ; //의자번호

        /// <summary>
        /// Builds a flat JSON object from the seven fields. String fields that are still null are
        /// passed to MiniJSON as null values rather than being skipped.
        /// </summary>
        public string WriteToJson()
        {
            return Json.Serialize(new Dictionary<string, object>
            {
                {"requestCode"  	    , requestCode },
                {"serverStatus"  	    , serverStatus },
                {"clientStatus"  	    , clientStatus },
                {"requestDate"  	    , requestDate },
                {"securedUserId"  	    , securedUserId },
                {"tableId"  	        , tableId },
                {"chairNumber"  	    , chairNumber },
            });
        }

    }
}


namespace Baccarat.MessageSet
{
    /// <summary>
    /// 베팅 취소 응답...
    /// </summary>
    public class Res_BetClear
    {
		/// <summary>
		/// Outcome codes for a bet clear. Only the constants are defined here; matching a reply
		/// against them is up to the caller.
		/// </summary>
		public static readonly string ResCodeSuccess 						= "GCS0000"; //베팅취소 성공
		public static readonly string ResCodeFailed 						= "GCS0001"; //베팅취소 실패
		public static readonly string ResCodeNotClear						= "GCS0002"; //베팅불가
		public static readonly string ResCodeNoPlayer 						= "GCS0003"; //테이블에 참석중이지 않음

		public string 				serverStatus 							        ;
		public string 				requestCode 							        ;
		public string               responseDate                                    ;
		public string 				statusDesc 							;
		public string 				message 							;
		public string 				securedUserId 						;
		public long 				userId                     					;
		public string 				tableId 							;
		public int 					chairNumber 						;
		public long 				userChip 							;

        /// <summary>
        /// Reads a flat reply with no nested parts. Numeric keys go through Convert, where a JSON
        /// null becomes 0 and a value outside the target range throws OverflowException. For
        /// example, 3000000000 for chairNumber exceeds Int32.MaxValue, which is 2147483647.
        /// </summary>
        public void ReadFromJson(string json)
        {
            Dictionary<string, object> Items = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);

            serverStatus 					= Items["serverStatus"] 			+ "";
			requestCode 					= Items["requestCode"] 				+ "";
			statusDesc 					= Items["statusDesc"] 				+ "";
			message 					= Items["message"] 					+ "";
			// Convert.ToInt64 also accepts numeric strings, so both "42" and 42 give 42, while a
			// non-numeric string throws FormatException.
			userId 					= System.Convert.ToInt64( Items["userId"] );
            securedUserId					= Items["securedUserId"]			+ "";
			tableId 					= Items["tableId"] 					+ "";
			// responseDate is kept as text; no date parsing happens here.
			responseDate					= Items["responseDate"]					+ "";
			chairNumber 							= System.Convert.ToInt32      ( Items["chairNumber"] );
			userChip 							= System.Convert.ToInt64 ( Items["userChip"] );
        }
    }
}


namespace Baccarat.MessageSet
{
    /// <summary>
    /// 채팅 메시지 요청전문
    /// </summary>
    public class Req_Chat
    {
        /// <summary>
        /// The single chat code still has to be copied into requestCode by the caller before
        /// serializing.
        /// </summary>
        public static readonly string ReqCode = "SDC0000";
		
        public string   clientStatus                ; //클라이언트 상태
        public string   requestCode                 ; //타입
        public string   requestDate                 ; //요청 시간
        public string   securedUserId               ; //사용자id
        public string   chatMessage                 ; //채팅 메시지
        public string   tableId                     ; //게임 테이블 ID

        /// <summary>
        /// Serializes six fields. chatMessage is passed as it is, and MiniJSON escapes any quotes,
        /// backslashes and control characters inside it.
        /// </summary>
        public string WriteToJson()
        {
            return Json.Serialize(new Dictionary<string, object>
            {
                {"clientStatus"     , clientStatus },
                {"requestCode"      , requestCode },
                {"requestDate"      , requestDate },
                {"securedUserId"    , securedUserId },
                {"tableId"          , tableId },
                {"chatMessage"      , chatMessage },
            });
        }

    }
}


namespace Baccarat.MessageSet
{
    /// <summary>
    /// 채팅 메시지 응답전문
    /// </summary>
    public class Res_Chat
    {
		/// <summary>
		/// Outcome codes for sending a chat message; ReadFromJson does not compare the reply
		/// against them.
		/// </summary>
		public static readonly string ResCodeSuccess 						= "SDS0000"; //메시지 보내기 성공
		public static readonly string ResCodeFailed 						= "SDS0001"; //메시지 보내기 실패

		public string 				serverStatus 							        ;
		public string 				requestCode 							        ;
		public string 				message 							;
		public string 				securedUserId 						;
		public long 				userId 							;
		public string 				userName 							;
		public string 				chatMessage 					;

        /// <summary>
        /// Mixes Convert.ToString with string concatenation. For object-typed values both turn a
        /// JSON null into "", so every string field here is non-null after a read.
        /// </summary>
        public void ReadFromJson(string json)
        {
            Dictionary<string, object> Items = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);

            serverStatus 					= Convert.ToString( Items["serverStatus"] );
			requestCode 					= Convert.ToString( Items["requestCode"] );
			message 						= Convert.ToString( Items["message"] );
			securedUserId 					= Convert.ToString( Items["securedUserId"] );
			userName 							= Items   ["userName"] 			+ "";
			chatMessage 					= Items   ["chatMessage"] 					+ "";
			// userId is converted last, so a bad value throws only after all the string fields
			// have been set.
			userId 					= Convert.ToInt64( Items["userId"] );
        }
    }
}

namespace Baccarat.MessageSet
{
    /// <summary>
    /// 테이블참가 요청
    /// </summary>
    public class Req_Join
    {
        /// <summary>
        /// ReqCode and ReqRoomCode are alternative codes for this one payload. Which one reaches
        /// the server depends only on what the caller puts into requestCode.
        /// </summary>
        public static readonly string ReqCode = "GJC0000";
	public static readonly string ReqRoomCode = "GJC1000";
		
        public string   clientStatus                ; //클라이언트 상태
        public string   requestCode                 ; //타입
        public string   requestDate                 ; //요청 시간
        public string   securedUserId               ; //사용자id
        public string   tableId 	                ; //참가하고자 하는 tableId
        /// <summary>
        /// Serialized as a JSON boolean, true or false, not as a string.
        /// </summary>
        public bool   isTableUnlock                 ; //잠금방 여부

        public string WriteToJson()
        {
            return Json.Serialize(new Dictionary<string, object>
            {
                {"requestCode"          	, requestCode },
                {"clientStatus"  	, clientStatus },
                {"requestDate"  		, requestDate },
                {"securedUserId"  	, securedUserId },
                {"tableId"  		, tableId },
                {"isTableUnlock"  		, isTableUnlock },
		
            });
        }

    }
}


namespace Baccarat.MessageSet
{
    /// <summary>
    /// 테이블참가 응답
    /// </summary>
    public class Res_Join
    {
		/// <summary>
		/// Two code families share this class: GJS0xxx and GJS1xxx. A handler that must cover
		/// replies to both request codes has to check both sets.
		/// </summary>
		public static readonly string ResCodeSuccess						= "GJS0000"; //방 참가 성공
		public static readonly string ResCodeFailed 						= "GJS0001"; //방참가 실패
		public static readonly string ResCodeNotEnoughtMoney 				= "GJS0002"; //자금 부족
		public static readonly string ResCodeEnter							= "GJS0003"; //방만 참가
		public static readonly string ResCodeSit							= "GJS0004"; //방에 착석하여 참가
		public static readonly string ResCodeNotItem						= "GJS0005"; //보유하지 않은 아이템

		public static readonly string ResRoomCodeSuccess 					= "GJS1000";//	방입력 성공
		public static readonly string ResRoomCodeFailed 					= "GJS1001"; //방입력 실패

		public string 				serverStatus 							        ;
		public string 				requestCode 							        ;
		public string 				message 							;
		public string 				securedUserId 						;
		public long 				userId 							;
		public string 				tableId 							;
		/// <summary>
		/// Limits for main bets and pair bets are read as longs. A JSON null gives 0, so a zero
		/// limit and a null limit look the same after parsing.
		/// </summary>
		public long 				minBetValue 							;
		public long 				maxBetValue 							;
		public long 				minBetPairValue 						;
		public long 				maxBetPairValue 						;
		public string 				scores 						;
		public string 				roomId 						;
		public int 					minUserLevel 						;
		public int 					gameSetId 							;
		public int 					roundCount 							;
		public string 				createDate 						;

		public GameDetailInfo	    gameDetails                         ; //테이블진행내역.......
		public GameScoreDetailInfo	scoreDetails                        ; //점수내역.......

		public System.Collections.Generic.List<GameUserDetailInfo> gameUserDetails ;	//사용자 정보.........
		public System.Collections.Generic.List<GameUserDetailInfo> gameObserverDetails ;//관전자 정보.........


        /// <summary>
        /// Reads the largest reply in this file. Scalar limits and table metadata come first, then
        /// the table snapshot, the seated users, the score totals and the observers, in that order.
        /// Every listed key must exist even when its value is null, because each one is fetched
        /// with the indexer.
        /// </summary>
        public void ReadFromJson(string json)
        {
            Dictionary<string, object> Items = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);

            serverStatus 					= Items["serverStatus"] 			+ "";
			requestCode 					= Items["requestCode"] 				+ "";
			message 					= Items["message"]					+ "";
			userId 						= System.Convert.ToInt64       ( Items["userId"] );
			securedUserId					= Items["securedUserId"]			+ "";
			tableId 					= Items["tableId"] 					+ "";
			minBetValue 							= System.Convert.ToInt64       ( Items["minBetValue"] );
			maxBetValue 							= System.Convert.ToInt64       ( Items["maxBetValue"] );
			minBetPairValue 							= System.Convert.ToInt64       ( Items["minBetPairValue"] );
			maxBetPairValue 							= System.Convert.ToInt64       ( Items["maxBetPairValue"] );
			// scores, roomId and createDate stay as strings. Convert.ToString turns a number into
			// its digits, so 12 becomes "12", and turns a JSON null into "".
			scores 					= Convert.ToString(Items["scores"]);
			roomId 					= Convert.ToString(Items["roomId"]);
			// These three are Int32 values. A JSON number with a fractional part is parsed by
			// MiniJSON as a double, and Convert rounds it to the nearest integer, with ties going
			// to the even one; for example, 2.5 becomes 2 and 3.5 becomes 4.
			minUserLevel 							= System.Convert.ToInt32       ( Items["minUserLevel"] );
			gameSetId 							= System.Convert.ToInt32       ( Items["gameSetId"] );
			roundCount 							= System.Convert.ToInt32       ( Items["roundCount"] );
			createDate 						= Convert.ToString(Items["createDate"]);
            
            // As in the other readers, gameDetails is never null, but its lists stay null when
            // tableDetail is not an object.
            Dictionary<string, object> t_items = Items["tableDetail"] as Dictionary<string, object>;
            gameDetails = new GameDetailInfo();
            if (t_items != null)
            {
				gameDetails.ReadFromJson(t_items);
            }

			List<GameUserDetailInfo> list_user = new List<GameUserDetailInfo>();
			{
				List<object> t_objs = Items["tableUserDetails"] as List<object>;
				if( t_objs != null )
				{
					int nCount = t_objs.Count;
					for( int i = 0; i < nCount; i++ )
					{
						Dictionary<string, object> t_item = t_objs[i] as Dictionary<string, object>;
						GameUserDetailInfo user = new GameUserDetailInfo();
						user.ReadFromJson( t_item );
						list_user.Add(user);
					}
				}
			}
			gameUserDetails = list_user;


            // scoreDetails is likewise always allocated. Without a scoreDetail object, all five of
            // its counts read 0.
            Dictionary<string, object> scoreDetail = Items["scoreDetail"] as Dictionary<string, object>;
            scoreDetails = new GameScoreDetailInfo();
            if (scoreDetail != null)
            {
                scoreDetails.ReadFromJson(scoreDetail);
            }

            // Observers are parsed after the score block. If the score parsing throws,
            // gameObserverDetails keeps whatever value it had before.
            List<GameUserDetailInfo> list_observer = new List<GameUserDetailInfo>();
			{
				List<object> t_objs = Items["tableObserverDetails"] as List<object>;
				if( t_objs != null )
				{
					int nCount = t_objs.Count;
					for( int i = 0; i < nCount; i++ )
					{
						Dictionary<string, object> t_item = t_objs[i] as Dictionary<string, object>;
						GameUserDetailInfo user = new GameUserDetailInfo();
						user.ReadFromJson( t_item );
						list_observer.Add(user);
					}
				}
			}
			gameObserverDetails = list_observer;

		}
    }
}

namespace Baccarat.MessageSet
{
    /// <summary>
    /// 테이블 정보 테이블 정보
    /// </summary>
    public class GameDetailInfo
    {
		public int gameRoundCount                                       ; //게임붹회수.........
		/// <summary>
		/// Stored as raw text; nothing in this class checks it against the states named in the
		/// comment.
		/// </summary>
		public string gameState                                         ; //테이블상태. NotPlaying, WaitingForResult, ResultComplete
		
		/// <summary>
		/// Both lists are assigned only inside ReadFromJson. They stay null on an instance whose
		/// ReadFromJson was never called, which is the case when a reply's tableDetail is not an
		/// object.
		/// </summary>
		public System.Collections.Generic.List<string> gameResultHands  ; //게임결과 드로잉리스트.........
		public System.Collections.Generic.List<WinPlayer> jackpotPlayers; //시간대별잭팟당첨자 리스트.........
		/// <summary>
		/// A single string, not a list; whatever text the server sends is copied unchanged.
		/// </summary>
		public string jackpotCards					                    ; //시간대별잭팟당첨자 핸드카드 리스트.........
		public string playerHandCard01			                        ; //판카드3장중 앞에거.........
		public string playerHandCard02		                            ; //판카드3장중 가운데거.........
		public string playerHandCard03		                            ; //판카드3장중 뒤에거.........
		public string bankerHandCard01		                            ; //뱅크카드3장중 앞에거.........
		public string bankerHandCard02		                            ; //뱅크카드3장중 가운데거.........
		public string bankerHandCard03		                            ; //뱅크카드3장중 뒤에거..
		

        /// <summary>
        /// items must be non-null, or the first indexer access throws. Scalars are read first. Then
        /// gameResultHands and jackpotPlayers are rebuilt as new lists, so a second call replaces
        /// the earlier results instead of appending to them.
        /// </summary>
        public void ReadFromJson(Dictionary<string, object> items)
        {
            gameRoundCount						= System.Convert.ToInt32 ( items["gameRoundCount"] );
			gameState							= items["gameState"] + "";
			playerHandCard01					= items["playerHandCard01"]		+ "";
			playerHandCard02					= items["playerHandCard02"] + "";
			playerHandCard03					= items["playerHandCard03"] + "";
			bankerHandCard01					= items["bankerHandCard01"] + "";
			bankerHandCard02					= items["bankerHandCard02"] + "";
			bankerHandCard03					= items["bankerHandCard03"] + "";
			jackpotCards						= items["jackpotCards"] + "";
			
			List<string> list_result = new List<string>();
			{
				// A gameResultHands value that is null or not an array yields an empty list, not
				// null.
				List<object> t_objs = items["gameResultHands"] as List<object>;
				if( t_objs != null )
				{
					int nCount = t_objs.Count;
					for( int i = 0; i < nCount; i++ )
					{
						// Each entry is turned into a string, so a numeric entry 7 becomes "7" and
						// a JSON null entry becomes "".
						string result = System.Convert.ToString( t_objs[i] );
						list_result.Add(result);
					}
				}
			}
			gameResultHands = list_result;
			
			List<WinPlayer> list_jackpotPlayer = new List<WinPlayer>();
			{
				List<object> t_objs = items["jackpotPlayers"] as List<object>;
				if( t_objs != null )
				{
					int nCount = t_objs.Count;
					for( int i = 0; i < nCount; i++ )
					{
						// A jackpot entry that is not an object makes t_item null, and
						// WinPlayer.ReadFromJson then throws.
						Dictionary<string, object> t_item = t_objs[i] as Dictionary<string, object>;
						WinPlayer winPlayer = new WinPlayer();
						winPlayer.ReadFromJson( t_item );
						list_jackpotPlayer.Add(winPlayer);
					}
				}
			}
			jackpotPlayers = list_jackpotPlayer;

		}


		/// <summary>
		/// Nested inside GameDetailInfo and filled only through the jackpotPlayers loop. Its userId
		/// is text, while GameUserDetailInfo.userId is a long, so matching the two needs a
		/// conversion.
		/// </summary>
		public class WinPlayer
		{
			public string 				userId 							        ; //사용자 고유 아이디.........
			public int 					chairNumber 						    ; //의자번호.........
			public long 				winChip 						        ; //당첨금액.........
			public string 				betType 						        ; //배팅타입.........


			/// <summary>
			/// All four keys must be present. A JSON null gives "" for the string fields and 0 for
			/// chairNumber and winChip.
			/// </summary>
			public void ReadFromJson(Dictionary<string, object> items)
			{
				userId							= Convert.ToString( items["userId"] );
				chairNumber						= System.Convert.ToInt32( items["chairNumber"] );
				winChip							= System.Convert.ToInt64( items["winChip"] );
				betType							= Convert.ToString( items["betType"] );
			}
		}
    }
}

namespace Baccarat.MessageSet
{
    /// <summary>
    /// 테이블 정보 사용자 정보
    /// </summary>
    public class GameUserDetailInfo
    {
		public int chairNumber						        ; //의자 숫자.........
		public long userId 						            ; //사용자 ID.........
		public long userChip 						        ; //사용자 칩.........
		public int userLevel 						        ; //사용자 레벨.........
		public int userGrade 						        ; //사용자 등급.........
		public string name 					                ; //사용자 명.........
		public string imageUrl 					            ; //사용자 이미지.........
		public bool isPlaying 						        ; //게임 참석 여부.........
		public bool isReady 						        ; //준비 여부.........
		public bool isVirtual                               ; //가상자리여부.........
		public string insuranceItem                         ; //배팅보험구매아이템.(GND30:페어스톱) 구매하지 않았다면 null
		public long 				    playerBetChip 						    ; //플레이어 승리 배팅칩.........
		public long 				    bankerBetChip 						    ; //뱅커 승리 배팅칩.........
		public long 				    tieBetChip 						    ; //타이 배팅칩.........
		public long 				    playerPairBetChip 						   ; //플레이어 쌍 배팅칩.........
		public long 				    bankerPairBetChip 						   ; //뱅커 쌍 배팅칩.........

		public int winningStreakCount                                       ; //연승수.........
		public int gameCount                                                ; //게임횟수.........
		public int winCount                                                 ; //승리횟수.........
		public long resultChips                                             ; //게이결과 잔여금액........

        /// <summary>
        /// Reads twenty keys from one element of tableUserDetails or tableObserverDetails, and
        /// every key is required. Convert.ToBoolean accepts a JSON true or false, a number (0 is
        /// false, anything else is true) or the strings "true" and "false" in any letter case, and
        /// gives false for a JSON null.
        /// </summary>
        public void ReadFromJson(Dictionary<string, object> items)
        {
			chairNumber							= System.Convert.ToInt32 ( items["chairNumber"] );
			userId 								= System.Convert.ToInt64 ( items["userId"] );
			userChip 							= System.Convert.ToInt64 ( items["userChip"] );
			userLevel 							= System.Convert.ToInt32 ( items["userLevel"] );
			userGrade 							= System.Convert.ToInt32 ( items["userGrade"] );
			// Concatenation makes name and imageUrl empty rather than null when the server sends
			// null.
			name 						= items["name"]						+ "";
			imageUrl 					= items["imageUrl"] 				+ "";
			isPlaying							= System.Convert.ToBoolean ( items["isPlaying"] );
			isReady								= System.Convert.ToBoolean ( items["isReady"] );
			// Convert.ToString on an object returns an empty string for a JSON null, so this field
			// holds "" rather than null after a read.
			insuranceItem						= Convert.ToString( items["insuranceItem"] );
			// The five bet amounts are separate longs; nothing here adds them up or checks them
			// against userChip.
			playerBetChip 						= System.Convert.ToInt64 ( items["playerBetChip"] );
			bankerBetChip 						= System.Convert.ToInt64 ( items["bankerBetChip"] );
			tieBetChip 							= System.Convert.ToInt64 ( items["tieBetChip"] );
			playerPairBetChip 					= System.Convert.ToInt64 ( items["playerPairBetChip"] );
			bankerPairBetChip 					= System.Convert.ToInt64 ( items["bankerPairBetChip"] );
			winningStreakCount 					= System.Convert.ToInt32 ( items["winningStreakCount"] );
			gameCount 							= System.Convert.ToInt32 ( items["gameCount"] );
			winCount 							= System.Convert.ToInt32 ( items["winCount"] );
			isVirtual 							= System.Convert.ToBoolean ( items["isVirtual"] );
			// resultChips is read last, so it is the field most likely to keep a stale value if an
			// earlier conversion throws.
			resultChips 						= System.Convert.ToInt64 ( items["resultChips"] );
        }
    }
}

namespace Baccarat.MessageSet
{
    /// <summary>
    /// 테이블 정보 점수 정보
    /// </summary>
    public class GameScoreDetailInfo
    {
        public int tieCount                                              ; //TIE 점수
        public int playerCount                                           ; //PLAYER 점수
        public int bankerCount                                           ; //BANKER 점수
        public int pPairCount                                            ; //PPAIR 점수
        public int bPairCount                                            ; //BPAIR 점수

        /// <summary>
        /// Copies five counters from the scoreDetail object. A value outside Int32 range throws
        /// OverflowException, and a JSON null becomes 0.
        /// </summary>
        public void ReadFromJson(Dictionary<string, object> items)
        {
            tieCount                                         = System.Convert.ToInt32(items["tieCount"]);
            playerCount                                      = System.Convert.ToInt32(items["playerCount"]);
            bankerCount                                      = System.Convert.ToInt32(items["bankerCount"]);
            pPairCount                                       = System.Convert.ToInt32(items["pPairCount"]);
            bPairCount                                       = System.Convert.ToInt32(items["bPairCount"]);
        }
    }
}



namespace Baccarat.MessageSet
{
    /// <summary>
    /// 퇴장 요청
    /// </summary>
    public class Req_Out
    {
		/// <summary>
		/// WriteToJson does not fill requestCode itself, so the caller must copy this value into
		/// it.
		/// </summary>
		public static readonly string ReqCode 								= "GOC0000";
		
        public string   clientStatus                                        ; //클라이언트 상태
        public string   requestCode                                         ; //타입
        public string   requestDate                                         ; //요청 시간
        public string   securedUserId                                       ; //사용자id
        public string   tableId 	                                        ; //나가하고자 하는 tableId

        /// <summary>
        /// Serializes five string fields; any that are still null go to MiniJSON as null values.
        /// </summary>
        public string WriteToJson()
        {
            return Json.Serialize(new Dictionary<string, object>
            {
                {"requestCode"          , requestCode },
                {"clientStatus"  , clientStatus },
                {"requestDate"  , requestDate },
                {"securedUserId"  , securedUserId },
                {"tableId"  , tableId },
		
            });
        }

    }
}


namespace Baccarat.MessageSet
{
    /// <summary>
    /// 퇴장 응답
    /// </summary>
    public class Res_Out
    {
		public static readonly string ResCodeSuccess						= "GOS0000"; //방 퇴장 성공
		public static readonly string ResCodeFailed 						= "GOS0001"; //방 퇴장 실패
		public static readonly string ResCodeNoPlayer 						= "GOS0002"; //사용자 아님
		public static readonly string ResCodeMaintenance					= "GOS0003"; //서버 공사중
		public static readonly string ResCodeError 							= "GOS9999"; //서버 예기치 못한 오류

		public string 				serverStatus 							        ;
		public string 				requestCode 							        ;
		public string 				statusDesc 							;
		public string 				message 							;
		public string 				securedUserId 						;
		public string 				tableId 							;
		public long 				userId 							;

        /// <summary>
        /// Reads seven flat keys. userId is the only numeric one and is converted last, after all
        /// the strings have been copied.
        /// </summary>
        public void ReadFromJson(string json)
        {
            Dictionary<string, object> Items = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);

            serverStatus 					= Items["serverStatus"] 			+ "";
			requestCode 					= Items["requestCode"] 				+ "";
			statusDesc 					= Items["statusDesc"] 				+ "";
			message 						= Items["message"] 				+ "";
			securedUserId					= Items["securedUserId"]			+ "";
			tableId 						= Items["tableId"] 				+ "";
			userId 							= System.Convert.ToInt64       ( Items["userId"] );
        }
    }
}

namespace Baccarat.MessageSet
{
    /// <summary>
    /// 준비 요청
    /// </summary>
    public class Req_Ready
    {
		/// <summary>
		/// The caller copies this code into requestCode before calling WriteToJson.
		/// </summary>
		public static readonly string ReqCode 								= "GRC0000";
		
        public string   clientStatus                ; //클라이언트 상태
        public string   requestCode                 ; //타입
        public string   requestDate                 ; //요청 시간
        public string   securedUserId               ; //사용자id
        public string   tableId 	                ; //게임 테이블 ID
        public int      chairNumber                 ; //의자번호

        /// <summary>
        /// Six keys, with chairNumber sent as a JSON number and the rest as strings or null.
        /// </summary>
        public string WriteToJson()
        {
            return Json.Serialize(new Dictionary<string, object>
            {
                {"requestCode"  	    , requestCode },
                {"clientStatus"  	    , clientStatus },
                {"requestDate"  	    , requestDate },
                {"securedUserId"  	    , securedUserId },
                {"tableId"  	        , tableId },
                {"chairNumber"  	    , chairNumber },
            });
        }

    }
}


namespace Baccarat.MessageSet
{
    /// <summary>
    /// 준비 응답
    /// </summary>
    public class Res_Ready
    {
		public static readonly string ResCodeSuccess 						= "GRS0000"; //준비 성공
		public static readonly string ResCodeFailed 						= "GRS0001"; //준비 실패
		public static readonly string ResCodeReady 							= "GRS0002"; //이미 준비완료상태
		public static readonly string ResCodeBetError 						= "GRS0003"; //베팅정보가 잘못
		public static readonly string ResCodeNoPlayer 						= "GRS0004"; //사용자가 존재하지 않음
		public static readonly string ResCodeNoReady 						= "GRS0005"; //사용자가 대기중이 아님
		public static readonly string ResCodeError 							= "GRS9999"; //기타 서버 오류

		public string 				serverStatus 							        ;
		public string 				requestCode 							        ;
		public string 				statusDesc 							;
		public string 				message 							;
		public long 				userId 							;
		public string 				tableId 							;

        /// <summary>
        /// Reads six keys. securedUserId is not among them, so a reply without that key is still
        /// accepted.
        /// </summary>
        public void ReadFromJson(string json)
        {
            Dictionary<string, object> Items = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);

            serverStatus 					= Items["serverStatus"] 			+ "";
			requestCode 					= Items["requestCode"] 				+ "";
			statusDesc 					= Items["statusDesc"] 				+ "";
			message 						= Items["message"] 				+ "";
			userId 							= System.Convert.ToInt64       ( Items["userId"] );
			tableId 						= Items["tableId"] 				+ "";
        }
    }
}


namespace Baccarat.MessageSet
{
    /// <summary>
    /// 착석 요청
    /// </summary>
    public class Req_Sit
    {
		/// <summary>
		/// The caller copies this code into requestCode; it is not filled automatically.
		/// </summary>
		public static readonly string ReqCode								= "GSC0000";
		
        public string   clientStatus                ; //클라이언트 상태
        public string   requestCode                 ; //타입
        public string   requestDate                 ; //요청 시간
        public string   securedUserId               ; //사용자id
        public string   tableId 	                ; //게임 테이블 ID
        /// <summary>
        /// The seat to take. It is sent as a number, and 0 is sent when it is left unset.
        /// </summary>
        public int chairNumber                      ;

        public string WriteToJson()
        {
            return Json.Serialize(new Dictionary<string, object>
            {
                {"requestCode"  	    , requestCode },
                {"clientStatus"  	    , clientStatus },
                {"requestDate"  	    , requestDate },
                {"securedUserId"  	    , securedUserId },
                {"tableId"  	        , tableId },
                {"chairNumber"       , chairNumber },
            });
        }

    }
}


namespace Baccarat.MessageSet
{
    /// <summary>
    /// 착석 응답
    /// </summary>
    public class Res_Sit
    {
		public static readonly string ResCodeSuccess						= "GSS0000"; //착석 성공
		public static readonly string ResCodeFailed 						= "GSS0001"; //착석 실패
		public static readonly string ResCodeNotEnoughtMoney 				= "GSS0002"; //자금부족
		public static readonly string ResCodeNotValidGame					= "GSS0003"; //착석이 불가능한 상황(판이 배팅중등)
		public static readonly string ResCodeNoPlayer						= "GSS0004"; //테이블에 없는 사용자.
		public static readonly string ResCodeError 						    = "GSS9999"; //기타 서버 오류

		public string 				serverStatus 							        ;
		public string 				requestCode                                     ;
		public string               statusDesc                                      ;
		public string 				message 							;
		public string 				securedUserId 						;
		public long 				userId 							;
		public string 				tableId 							;
		public string 				name 							;
		public string 				imageUrl 						;
		public int 					remainBetSeconds 					;
		public int 					chairNumber 						;
		public long 				userChip 							;
		public long                 buyinChip 							;

		public GameDetailInfo	    gameDetails                         ; //테이블진행내역.......

		public System.Collections.Generic.List<GameUserDetailInfo> gameUserDetails ;	//사용자 정보.........
		public System.Collections.Generic.List<GameUserDetailInfo> gameObserverDetails ;//관전자 정보.........

        /// <summary>
        /// Reads thirteen scalar keys, then the table snapshot and both user lists. Here the
        /// GameDetailInfo is built in a local variable and assigned only after parsing, so
        /// gameDetails keeps its old value if GameDetailInfo.ReadFromJson throws.
        /// </summary>
        public void ReadFromJson(string json)
        {
            Dictionary<string, object> Items = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);

            serverStatus 					= Items["serverStatus"] 			+ "";
			requestCode 					= Items["requestCode"] 				+ "";
			statusDesc 					= Items["statusDesc"] 				+ "";
			message 					= Items["message"] 					+ "";
			userId 					= System.Convert.ToInt64( Items["userId"] );
			securedUserId					= Items["securedUserId"]			+ "";
			tableId 					= Items["tableId"] 					+ "";
			name 						= Items["name"] 					+ "";
			imageUrl 					= Items["imageUrl"] 				+ "";
			// Converted as it is with no clamping, so a negative or zero remaining time passes
			// through unchanged.
			remainBetSeconds						= System.Convert.ToInt32( Items["remainBetSeconds"] );
			chairNumber 							= System.Convert.ToInt32      ( Items["chairNumber"] );
			userChip 							= System.Convert.ToInt64 ( Items["userChip"] );
			// buyinChip and userChip are read independently; nothing here relates one to the
			// other.
			buyinChip 							= System.Convert.ToInt64 ( Items["buyinChip"] );
			
            Dictionary<string, object> t_items = Items["tableDetail"] as Dictionary<string, object>;
            GameDetailInfo gameDetail = new GameDetailInfo();
            if (t_items != null)
            {
				gameDetail.ReadFromJson( t_items );
            }
			gameDetails = gameDetail;

			List<GameUserDetailInfo> list_user = new List<GameUserDetailInfo>();
			{
				// Each entry must be a JSON object, as in the other user lists, or the element
				// reader throws.
				List<object> t_objs = Items["tableUserDetails"] as List<object>;
				if( t_objs != null )
				{
					int nCount = t_objs.Count;
					for( int i = 0; i < nCount; i++ )
					{
						Dictionary<string, object> t_item = t_objs[i] as Dictionary<string, object>;
						GameUserDetailInfo user = new GameUserDetailInfo();
						user.ReadFromJson( t_item );
						list_user.Add(user);
					}
				}
			}
			gameUserDetails = list_user;

			List<GameUserDetailInfo> list_observer = new List<GameUserDetailInfo>();
			{
				List<object> t_objs = Items["tableObserverDetails"] as List<object>;
				if( t_objs != null )
				{
					int nCount = t_objs.Count;
					for( int i = 0; i < nCount; i++ )
					{
						Dictionary<string, object> t_item = t_objs[i] as Dictionary<string, object>;
						GameUserDetailInfo user = new GameUserDetailInfo();
						user.ReadFromJson( t_item );
						list_observer.Add(user);
					}
				}
			}
			gameObserverDetails = list_observer;


        }
    }
}

namespace Baccarat.MessageSet
{
    /// <summary>
    /// 관전자 -> 사용자 전환 요청
    /// </summary>
    public class Req_Stand
    {
		/// <summary>
		/// A single request code; the caller must place it in requestCode before serializing.
		/// </summary>
		public static readonly string ReqCode 								= "GNC0000";
		
        public string   clientStatus                ; //클라이언트 상태
        public string   requestCode                 ; //타입
        public string   requestDate                 ; //요청 시간
        public string   securedUserId               ; //사용자id
        public string   tableId 	                ; //게임 테이블 ID
        public int      chairNumber                 ; //의자번호

        public string WriteToJson()
        {
            return Json.Serialize(new Dictionary<string, object>
            {
                {"requestCode"  	    , requestCode },
                {"clientStatus"  	    , clientStatus },
                {"requestDate"  	    , requestDate },
                {"securedUserId"  	    , securedUserId },
                {"tableId"  	        , tableId },
                {"chairNumber"       , chairNumber },
            });
        }

    }
}


namespace Baccarat.MessageSet
{
    /// <summary>
    /// 관전자 -> 사용자 전환 응답
    /// </summary>
    public class Res_Stand
    {
		public static readonly string ResCodeSuccess 						= "GNS0000"; //사용자전환 성공
		public static readonly string ResCodeNoPlayer 						= "GNS0001"; //테이블에 없는 사용자.
		public static readonly string ResCodeNoChip 						= "GNS0002"; //자금부족
		public static readonly string ResCodeStandup 						= "GNS0003"; //관찰자로 전환
		public static readonly string ResCodeNotValid 						= "GNS0004"; //부적절한 상황이므로 착석할 수 없음
		public static readonly string ResCodeError 							= "GNS9999"; //기타 서버 오류

		public string 				serverStatus 							        ;
		public string               statusDesc                                      ;
		public string 				requestCode 							        ;
		public string 				responseDate 							        ;
		public string 				message 							;
		public string 				securedUserId 						;
		public long 				userId 							;
		public string 				tableId 							;
		public string 				name 							;
		public int 					chairNumber 						;
		public long 				userChip 							;

        /// <summary>
        /// Reads eleven flat keys, including responseDate, which stays as text. chairNumber and
        /// userChip are converted last, so a bad number there leaves every string field already
        /// updated.
        /// </summary>
        public void ReadFromJson(string json)
        {
            Dictionary<string, object> Items = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);

            serverStatus 					= Items["serverStatus"] 			+ "";
			requestCode 					= Items["requestCode"] 				+ "";
			statusDesc	 					= Items["statusDesc"] 				+ "";
			message		 					= Items["message"] 					+ "";
			userId 		 					= System.Convert.ToInt64( Items["userId"] );
            securedUserId					= Items["securedUserId"]			+ "";
			tableId 		 				= Items["tableId"] 					+ "";
			responseDate 		 			= Items["responseDate"] 			+ "";
			name 							= Items["name"] 					+ "";
			chairNumber 					= System.Convert.ToInt32 ( Items["chairNumber"] );
			userChip 						= System.Convert.ToInt64 ( Items["userChip"] );
        }
    }
}

namespace Baccarat.MessageSet
{
    /// <summary>
    /// 게임 시작 요청 전문
    /// </summary>
    public class Req_Start
    {
		/// <summary>
		/// The caller copies this code into requestCode before calling WriteToJson.
		/// </summary>
		public static readonly string ReqCode 								= "GTC0000";
		
        public string   clientStatus                ; //클라이언트 상태
        public string   requestCode                 ; //타입
        public string   requestDate                 ; //요청 시간
        public string   securedUserId               ; //사용자id
        public string   tableId                     ; //게임 테이블 ID
        /// <summary>
        /// The round number is sent as a JSON number under gameRound. Res_Start reads its round
        /// back under a different key.
        /// </summary>
        public long     gameRound                   ; //게임라운드수
        /// <summary>
        /// Sent even when null; MiniJSON writes a null value as JSON null rather than leaving the
        /// key out.
        /// </summary>
        public string   itemCode                   ; //아이템 코드

        public string WriteToJson()
        {
            return Json.Serialize(new Dictionary<string, object>
            {
                {"requestCode"  	    , requestCode },
                {"clientStatus"  	    , clientStatus },
                {"requestDate"  	    , requestDate },
                {"securedUserId"  	    , securedUserId },
                {"tableId"  	        , tableId },
                {"gameRound"  	        , gameRound },
                {"itemCode"             , itemCode },
            });
        }

    }
}

namespace Baccarat.MessageSet
{
    /// <summary>
    /// 게임 시작 응답 전문
    /// </summary>
    public class Res_Start
    {
		public static readonly string ResCodeSuccess 						= "GTS0000"; //게임시작 성공
		public static readonly string ResCodeStartBetting 					= "GTS0001"; //게임이 시작되고 배팅을 기다림
		public static readonly string ResCodeNoPlayer 						= "GTS0003";//이미 시작되었음
		public static readonly string ResCodeRestart 						= "GTS0004";//게임이 시작되고 배팅을 기다림

		public string 				serverStatus 							        ;
		public string 				requestCode 							        ;
		public string 		        responseDate                                    ;
		public string 				statusDesc 							            ;
		public string 				message 							            ;
		public string 				securedUserId 						            ;
		public string 				tableId 							            ;
		public int                  remainBetSeconds 					            ;
		public long                 gameRound 						                ;
		public string               scores 						                    ;
		public long                 giftChip 							            ;
		public long                 userChip 							            ;

        /// <summary>
        /// Reads twelve flat keys. Strings are set first, then the numeric fields through Convert,
        /// so a JSON null becomes 0 and a value outside the target range throws.
        /// </summary>
        public void ReadFromJson(string json)
        {
            Dictionary<string, object> Items = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);

            serverStatus 					= Items["serverStatus"] 			+ "";
			requestCode 					= Items["requestCode"] 				+ "";
			responseDate 					= Items["responseDate"] 			+ "";
			statusDesc 					    = Items["statusDesc"] 				+ "";
			message 					    = Items["message"] 					+ "";
			securedUserId 					= Items["securedUserId"] 			+ "";
			tableId 					    = Items["tableId"] 					+ "";
			remainBetSeconds 						    = System.Convert.ToInt32       ( Items["remainBetSeconds"] );
			// The reply key is gameRoundCount, not gameRound, so a reply that carries only
			// gameRound throws KeyNotFoundException here.
			gameRound  						    = System.Convert.ToInt64       ( Items["gameRoundCount"] );
			scores 							    = System.Convert.ToString(Items["scores"]);
			// giftChip and userChip are copied independently; no arithmetic combines them here.
			giftChip 							    = System.Convert.ToInt64       ( Items["giftChip"] );
			userChip 							    = System.Convert.ToInt64       ( Items["userChip"] );
        }
    }
}

namespace Baccarat.MessageSet
{
    /// <summary>
    /// 나의 자리의 현재 상태 요청 전문
    /// </summary>
    public class Req_PlayerStatus
    {
		/// <summary>
		/// The caller copies this code into requestCode before calling WriteToJson.
		/// </summary>
		public static readonly string ReqCode 								= "PSC0000";
		
        public string   clientStatus                ; //클라이언트 상태
        public string   requestCode                 ; //타입
        public string   requestDate                 ; //요청 시간
        public string   securedUserId               ; //사용자id
        public string   tableId                     ; //게임 테이블 ID

        public string WriteToJson()
        {
            return Json.Serialize(new Dictionary<string, object>
            {
                {"requestCode"  	    , requestCode },
                {"clientStatus"  	    , clientStatus },
                {"requestDate"  	    , requestDate },
                {"securedUserId"  	    , securedUserId },
            });
        }

    }
}

namespace Baccarat.MessageSet
{
    /// <summary>
    /// 나의 자리의 현재 상태 응답 전문
    /// </summary>
    public class Res_PlayerStatus
    {
		public static readonly string ResCodeSuccess 						= "PSS0000"; //자신의 현재 상태 응답 성공

		public string 				serverStatus 							        ;
		public string 				requestCode 							        ;
		public string 				message 							            ;
		public string 				securedUserId 						            ;
		public string 				tableId 							            ;
		public long 		        userId 						                ;
		public long                 userChip 							            ;
		public int                 chairNumber 						            ;
		public string               imageUrl 						                ;
		public string               name 						                ;
		public long 		        minBetValue 						            ;
		public long                 maxBetValue 						            ;
		public int                  remainBetSeconds 					            ;

        /// <summary>
        /// Reads thirteen flat keys. Numeric values go through Convert, so a JSON null becomes 0.
        /// Strings go through either concatenation or Convert.ToString, and both yield "" for a
        /// null.
        /// </summary>
        public void ReadFromJson(string json)
        {
            Dictionary<string, object> Items = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);

            serverStatus 					= Items["serverStatus"] 			+ "";
			requestCode 					= Items["requestCode"] 				+ "";
			message 					    = Items["message"] 					+ "";
			userId 					        = System.Convert.ToInt64       ( Items["userId"] );
			securedUserId 					= Items["securedUserId"] 			+ "";
			tableId 					    = Items["tableId"] 					+ "";
			minBetValue  						    = System.Convert.ToInt64       ( Items["minBetValue"] );
			maxBetValue  						    = System.Convert.ToInt64       ( Items["maxBetValue"] );
			name 							    = System.Convert.ToString(Items["name"]);
			remainBetSeconds 							    = System.Convert.ToInt32       ( Items["remainBetSeconds"] );
			imageUrl 							    = System.Convert.ToString(Items["imageUrl"]);
			// chairNumber is an Int32 and throws OverflowException above 2147483647, while
			// userChip is an Int64 and accepts much larger chip totals.
			chairNumber 							    = System.Convert.ToInt32       ( Items["chairNumber"] );
			userChip 							    = System.Convert.ToInt64       ( Items["userChip"] );
        }
    }
}
