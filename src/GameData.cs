/*
 * Defines the serializable data holders the client passes between its HTTP and socket layers and
 * its UI: user profiles, cards, chat lines, store items, mail, ranks, rooms, scoreboards and
 * per-round results and bets. Most types are plain field bags filled elsewhere; the few methods
 * turn stored values into display text or totals. CardData parses a two-character rank-and-suit
 * code and can print it back as a label. ItemData computes bonus payouts and builds reward text
 * from its AddPointItem and AddBonusItem lists. ResultData and SocketToGameData hold five-slot
 * arrays indexed by seat position.
 */
using UnityEngine;
using System.Collections.Generic;

using Baccarat.MessageSet;

[System.Serializable]
public class UserProfile
{
	public string	userID; 							// UUID
	public string	userName;							// 유저명
	public Texture	userPicture = null;					// 유저 프로필 사진
	public bool		isOnline	= false;				// 온라인 상태
	public int		chip		= 0;					// 보유하는 칩의 수
	public int		gold		= 0;					// 보유하는 골드 수
	public int		level		= 0;					// 현재 레벨    --X
	public int		exp			= 0;					// 현재 경험치    --X
	public int		wins		= 0;					// 플레이시 이긴 횟수 -X
	public int		playGameCount = 0;				// 플레이 게임 수 -X
}

[System.Serializable]
public class CardData
{
	public CardType cardType;
	public int cardNumber;

	public CardData()
	{
		cardNumber = 0;
	}

	public CardData(CardType cType, int num)
	{
		cardType	= cType;
		cardNumber	= num;
	}

	/// <summary>
	/// Parses a code whose first character is the rank and second the suit, e.g. "Th" gives
	/// cardNumber 10 and CardType.Heart. A null or empty string leaves cardNumber 0 and cardType at
	/// its default. A string shorter than two characters makes Substring throw. An unrecognised
	/// rank or suit character leaves that field unchanged.
	/// </summary>
	public CardData(string card)
	{
		cardNumber = 0;

		if(!string.IsNullOrEmpty(card))
		{
			string cardValue = card.Substring(0, 1);
			string cardShape = card.Substring(1, 1);

			switch(cardValue)
			{
				case "A": cardNumber = 1;	break;
				case "2": cardNumber = 2;	break;
				case "3": cardNumber = 3;	break;
				case "4": cardNumber = 4;	break;
				case "5": cardNumber = 5;	break;
				case "6": cardNumber = 6;	break;
				case "7": cardNumber = 7;	break;
				case "8": cardNumber = 8;	break;
				case "9": cardNumber = 9;	break;
				case "T": cardNumber = 10;	break;
				case "J": cardNumber = 11;	break;
				case "Q": cardNumber = 12;	break;
				case "K": cardNumber = 13;	break;
			}

			switch(cardShape)
			{
				case "c": cardType = CardType.Club;		break;
				case "d": cardType = CardType.Diamond;	break;
				case "s": cardType = CardType.Spade;	break;
				case "h": cardType = CardType.Heart;	break;
			}
		}
	}
		
	/// <summary>
	/// Builds a suit-letter prefix plus rank, e.g. Heart with 12 gives "H-Q" and Diamond with 10
	/// gives "D-10". Ranks 2 to 10 fall to the numeric default, and so does 0 from an unparsed
	/// card, giving "0". An unknown cardType adds no prefix.
	/// </summary>
	public string ToLableString()
	{
		string strlabel = string.Empty;

		switch(cardType)
		{
			case CardType.Heart:	strlabel =	"H-";	break;
			case CardType.Diamond:	strlabel =	"D-";	break;
			case CardType.Club:		strlabel =	"C-";	break;
			case CardType.Spade:	strlabel =	"S-";	break;
		}

		switch(cardNumber)
		{
			case 1:		strlabel += "A";									break;
			case 11:	strlabel += "J";									break;
			case 12:	strlabel += "Q";									break;
			case 13:	strlabel += "K";									break;
			default:	strlabel += string.Format("{0}", cardNumber);		break;
		}

		return strlabel;
	}
}

[System.Serializable]
public class ChattingData
{
	public string userID;
	public string userName;
	public string message;
	
	public ChattingData(string id, string name, string msg)
	{
		userID = id;
		userName = name;
		message = msg;
	}
}

[System.Serializable]
public class EmoticonSetData
{
	public string emoticonSetID;
	public string emoticonName;
	public float useTime;
	public string setIcon;
	public int restrictGrade;
	public int restrictLevel;
	public int cost;
	public int buyType;
	public long buyCost;
	public bool isPurchased;		// 구매 완료 상태
}

[System.Serializable]
public class UserInfo
{
	public string userID;
	public string facebookID;
	public string tableID;
	public string userPicUrl;
	public string facebookUrl;
	public string userName;
	public int rank_all;
	public int rank_week;
	public int rank_today;
	public int userLevel;
	public int totalGameCount;
	public int winCount;
	public int userRank;
	public int userGrade;
	public int userBuddyCount;
	public int tieCount;
	public int pairCount;
	public int winningStreak;
	public int isOnline;		// 온라인 상태
	public int isFriend;		// 친구 등록 여부
	public int chairNumber;		// 착석 여부
	public int isAttendanceReward;
	public long userChips;		// 보유하는 칩의 수	
	public long userGold;		// 유저 보유 골드
	public long userExperience;
	public long totalExperience;
	public bool isFBFriend;
	public bool isReady;
	public bool isSendChip;
	public List<ItemSimpleInfo> itemList;

	/// <summary>
	/// Maps grades 1 to 6 to localized text by key; any other grade, including 0, shows "-".
	/// </summary>
	public string GetGradeString()
	{
		switch(userGrade)
		{
			case 1:		return Localization.Get("1000155");
			case 2:		return Localization.Get("1000156");
			case 3:		return Localization.Get("1000157");
			case 4:		return Localization.Get("1000158");
			case 5:		return Localization.Get("1000159");
			case 6:		return Localization.Get("1000160");
			default:
				return "-";
		}
	}
}

[System.Serializable]
public class HttpToGameData
{
}

[System.Serializable]
public class InviteListData
{
	public string userName;
	public string facebookID;
	public string userPicture;
}

[System.Serializable]
public class ItemData
{
	public enum PayType
	{
		ChipsIncrease = 0,
		GoldsIncrease = 1,
	}

	public enum PaymentUIIndex
	{
		None = -1,
		MainUI = 1,
		EventUI = 2,
		OtherUI = 100,
	}

	public string itemID;
	public string itemName;
	public string itemDesc;
	public string itemIcon;
	public string referencePath;
	public int discountRate;
	public int bonusRate;
	public int restrictGrade;
	public int restrictLvDown;
	public int restrictLvUp;
	public int state;
	public DCCost itemCost;
	public PayType payType;
	public int payMagntude;			// 지불 금액. (Chip상승, Gold상승)
	public int totalPayMagntude;	// 총 지급 금액(프로모션 포함)
	public List<AddPointItem> addPointItem;
	public List<AddBonusItem> addBonusItem;

	public PaymentUIIndex windowIndex;	// windowIndex  숫자마다 각기 다른 결제창을 열어준다.
	public int tabIndex;
	public int slotIndex;

	public bool isNew;
	public bool isWow;	// 와우 뱃지표시

	/// <summary>
	/// Returns a one-letter currency prefix per pay type, and an empty string for any value outside
	/// the enum.
	/// </summary>
	public static string GetPayPrefixString(PayType pType)
	{
		switch(pType)
		{
			case PayType.ChipsIncrease:	return "C";
			case PayType.GoldsIncrease:	return "G";
			default:					return string.Empty;
		}
	}

	/// <summary>
	/// Returns only the bonus part of the payout, floored: bonusRate 20 and payMagntude 1000 give
	/// 1000 * 0.2 = 200. A negative bonusRate yields 0.
	/// </summary>
	public int GetPresentPay()
	{
		if(bonusRate < 0)
		{
			return 0;
		}

		float pcRate = (float)bonusRate / 100.0f;
		int ptFloor = Mathf.FloorToInt((float)payMagntude * pcRate);

		return ptFloor;
	}

	/// <summary>
	/// Returns the payout with the bonus included, floored: bonusRate 20 and payMagntude 1000 give
	/// 1000 * 1.2 = 1200. A negative bonusRate returns payMagntude unchanged, matching
	/// GetPresentPay's 0 bonus.
	/// </summary>
	public int GetResultPay()
	{
		if(bonusRate < 0)
		{
			return payMagntude;
		}

		float pcRate = (float)bonusRate / 100.0f + 1.0f;
		int ptFloor = Mathf.FloorToInt((float)payMagntude * pcRate);

		return ptFloor;
	}

	/// <summary>
	/// Joins each AddPointItem's text into one multi-line string; a null list gives an empty
	/// string.
	/// </summary>
	public string GetAddPointString()
	{
		if(addPointItem == null)
		{
			return string.Empty;
		}

		string strAdd = string.Empty;

		for(int i=0; i<addPointItem.Count; ++i)
		{
			strAdd += addPointItem[i].GetAddPointString();

			// A newline follows an entry only if it is not the last and its own text is non-empty,
			// so items of type None add no blank lines between others.
			if(i != addPointItem.Count - 1 && !string.IsNullOrEmpty(addPointItem[i].GetAddPointString()))
			{
				strAdd += "\n";
			}
		}

		return strAdd;
	}

	/// <summary>
	/// Replaces any existing list rather than appending. Only positive amounts get an entry, added
	/// in the order chip, gold, experience, VIP. The numeric codes passed here go through
	/// AddPointItem's own mapping, where 3 means gold and 2 means experience.
	/// </summary>
	public void AddPoint(int addChip, int addGold, int addExperience, int addVIPPoint)
	{
		addPointItem = new List<AddPointItem>();

		if(addChip > 0)			addPointItem.Add(new AddPointItem(1, addChip));
		if(addGold > 0)			addPointItem.Add(new AddPointItem(3, addGold));
		if(addExperience > 0)	addPointItem.Add(new AddPointItem(2, addExperience));
		if(addVIPPoint > 0)		addPointItem.Add(new AddPointItem(4, addVIPPoint));
	}

	/// <summary>
	/// Concatenates every bonus item's code with no separator; a null list gives an empty string.
	/// </summary>
	public string GetItemCode()
	{
		if(addBonusItem == null)
		{
			return string.Empty;
		}

		string strAdd = string.Empty;

		for(int i = 0; i < addBonusItem.Count; ++i)
			strAdd += addBonusItem[i].addItemIndex;

		return strAdd;
	}

	/// <summary>
	/// Returns the code at position num, or an empty string when the list is null or num is not
	/// below its count.
	/// </summary>
	public string GetItemCode(int num)
	{
		if(addBonusItem == null)
		{
			return string.Empty;
		}

		if(num < addBonusItem.Count)
			return addBonusItem[num].addItemIndex;

		return string.Empty;
	}

	/// <summary>
	/// Same bounds rule as GetItemCode(int), returning 0 when there is no such entry.
	/// </summary>
	public int GetItemNum(int num)
	{
		if(addBonusItem == null)
		{
			return 0;
		}

		if(num < addBonusItem.Count)
			return addBonusItem[num].addItemNum;

		return 0;
	}

	public string GetItemName(int num)
	{
		if(addBonusItem == null)
		{
			return string.Empty;
		}
		
		if(num < addBonusItem.Count)
			return addBonusItem[num].addItemName;
		
		return string.Empty;
	}
}



public class AddPointItem
{
	public enum AddPointType
	{
		None = -1,
		Chips = 1,
		Golds = 2,
		Exp = 3,
		VIP = 4,
	}

	public AddPointType addPointType;
	public int addPointValue;

	/// <summary>
	/// The type number goes through GetNumberToAddPointType, not the enum's own values: 2 becomes
	/// Exp although Golds is declared as 2.
	/// </summary>
	public AddPointItem(int type, int value)
	{
		addPointType = GetNumberToAddPointType(type);
		addPointValue = value;
	}

	public string GetAddPointString()
	{
		string strAdd;

		switch(addPointType)
		{
			case AddPointType.Chips: strAdd = Localization.Get("1000034") + " {0}"; break;
			case AddPointType.Exp: strAdd = Localization.Get("1000035") + " {0}"; break;
			case AddPointType.Golds: strAdd = Localization.Get("1000033") + " {0}"; break;
			case AddPointType.VIP: strAdd = Localization.Get("1000036") + " {0}"; break;
			default: return string.Empty;
		}

		// N0 formats with group separators and no decimals for the current culture, e.g. 1234567
		// becomes "1,234,567" under an English culture.
		return string.Format(strAdd, addPointValue.ToString("N0"));
	}

	/// <summary>
	/// Codes 1 to 4 map to Chips, Exp, Golds and VIP in that order; any other number gives None,
	/// whose text is empty.
	/// </summary>
	private AddPointType GetNumberToAddPointType(int num) {
		switch(num) {
		case 1 : return AddPointType.Chips;
		case 2 : return AddPointType.Exp;
		case 3 : return AddPointType.Golds;
		case 4 : return AddPointType.VIP;
		default : return AddPointType.None;
		}
	}
}

public class AddBonusItem
{
	public string addItemIndex;
	public int addItemNum;
	public string addItemName;

	public AddBonusItem(string code, string name, int num)
	{
		addItemIndex = code;
		addItemName = name;
		addItemNum = num;
	}
}

[System.Serializable]
public class PostListData
{
	public long postID;
	public long targetUser;
	public string fromName;
	public string postPicture;
	public string giftValue;
	public string sendDate;
	public string message;
	public int requestType;
	public int giftType;
	public int level;
	public bool isAccept;
	public bool isRead;
	public bool isSendChip;
	public bool isFacebookFriend;
}

[System.Serializable]
public class RankListData
{
	public string name;
	public int pageCount;
	public List<UserInfo> rankInfo;
}

[System.Serializable]
public class ResultData
{
	/// <summary>
	/// Every array here holds five entries, one per seat, and is indexed by the same seat position
	/// InitTable takes.
	/// </summary>
	public long[] totalChips	= new long[5];
	public long[] jackpotChips	= new long[5];

	public string[] jackpotID	= new string[5];
	public string[] jackpotURL	= new string[5];
	public int[] jackpotLev		= new int[5];

	public int winType			= 0;
	public bool[] bettingUsers	= new bool[5];
	public bool playerPair		= false;
	public bool bankerPair		= false;

	public bool isJackpot		= false;
	public string	jackpotCards;
	public long		jackpotEventChip	= 0L;

	public int		insuranceItemType	= 0;
	public string	insuranceItemName;							// 보험아이템 이름 : 교통보험.. 비타민.. 자유의 날개

	public int[] winningStreak	= new int[5];
	public int[] winCount		= new int[5];
	public int[] totalGameCount = new int[5];
	public long[] userWinChips	= new long[5];
#region method
    /// <summary>
    /// Clears the streak, win, game-count and won-chip stats for one seat and sets its chip total.
    /// pos must be between 0 and 4.
    /// </summary>
    public void InitTable(int pos, long chips)
    {
        Debug.Log("initTableInfo!");
        winningStreak[pos] = 0;
        winCount[pos] = 0;
        totalGameCount[pos] = 0;
        userWinChips[pos] = 0;
        totalChips[pos] = chips;
    }
#endregion
}

[System.Serializable]
public class RoomListData
{
	public int lev;
	public int tableCount;
	public int userCount;
	public int userGrade;
	public long minBetting;
	public long maxBetting;
	public string roomID;
	public string eventId;
	public string eventImageUrl;
	public string eventMobileImageUrl;
	public string titleName;
	public bool isLock = false;
}

[System.Serializable]
public class ScoreboardData
{
	public string tableID;
	public string scoreboardName;
	public string roomName;
	public string tableName;
	public string dateText;
	public string scoreboardString;
	public string gameSetId;
	public string gameName;
	public int tieCount;
	public int playerCount;
	public int bankerCount;
	public int pPairCount;
	public int bPairCount;
	public bool isRead;
}

[System.Serializable]
public class SocketToGameData
{
	public GameProgressType gameProgress;
	public BettingChip[] bettingChips = new BettingChip[5];

	/// <summary>
	/// Creates all five BettingChip objects up front so callers can index any seat from 0 to 4
	/// without a null check.
	/// </summary>
	public SocketToGameData()
	{
		gameProgress = GameProgressType.GameStart;

		for(int i=0; i<5; i++)
		{
			bettingChips[i] = new BettingChip();
		}
	}

	/// <summary>
	/// True when the seat at pos has a positive total bet across all five bet kinds; pos must be
	/// between 0 and 4.
	/// </summary>
	public bool GetSumBetting(int pos)
	{
		return (bettingChips[pos].GetTotalBettingChips()>0L) ? true : false; 
	}
}

[System.Serializable]
public class BettingChip
{
	public long playerChips		= 0L;
	public long bankerChips		= 0L;
	public long tieChips			= 0L;
	public long playerPairChips	= 0L;
	public long bankerPairChips	= 0L;
	public bool isDeal			= false;
	public string userID;

	/// <summary>
	/// Adds the five bet amounts, e.g. 100 player, 0 banker, 10 tie and no pairs gives 110.
	/// </summary>
	public long GetTotalBettingChips()
	{
		return (playerChips+bankerChips+tieChips + playerPairChips+bankerPairChips);
	}
}
