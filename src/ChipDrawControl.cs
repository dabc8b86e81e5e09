/*
 * Coordinates the table's BettingArea objects, finding them by id strings such as "player" plus a
 * table number, "banker" plus a table number, "pPair", "bPair" and "tie". Bets come in through
 * AddChip, which maps a BettingType and table number to an area id and passes along the owner's
 * new total. At round end, ReceiveChip flies chips back to owners and GiveChip and GivePairChip
 * fly them to the dealer. Those index-based methods rely on a fixed array order: indices 0 to 4
 * and 5 to 9 form the groups returned for winners 1 and 2, 10 and 12 follow the pair flags, and 11
 * is returned when winner is neither 1 nor 2. OnChipChange fires after enabling, removal and each
 * nonzero add.
 */
using UnityEngine;

public class ChipDrawControl : MonoBehaviour {
    public BettingArea[] bettingArea;
    UserInfo playerData;
    /// <summary>
    /// Any positive value other than 2 halves the local player's chips in ReceiveChip; 2 returns
    /// them whole; 0 or less skips that step.
    /// </summary>
    public int isInsuranceItem;
    public DCAction OnChipChange;
    /// <summary>
    /// Each enable refreshes playerData and wipes every drawn chip without animation.
    /// </summary>
    void OnEnable()
    {
        playerData = ServerControl.Instance.playerInfo;
        RemoveAllChips();
        OnChipChange.DoAction();
    }

    public void RemoveChip(string id)
    {
        foreach (BettingArea area in bettingArea)
        {
            area.RemoveChip(id);
        }
        OnChipChange.DoAction();
    }

    /// <summary>
    /// The insurance pass runs first and touches indices 0 to 12, so the array needs at least 13
    /// areas.
    /// </summary>
    public void ReceiveChip(int winner, bool pPair, bool bPair)
    {
        if (isInsuranceItem > 0)
        {
            bool isHalf = (isInsuranceItem == 2) ? false : true;
            for (int i = 0; i < 13; i++)
            {
                bettingArea[i].ReceivePlayerChip(isHalf);
            }
        }
        // Winner 1 returns areas 0 to 4, winner 2 returns areas 5 to 9, and any other value
        // returns area 11 plus all of 0 to 9.
        switch (winner)
        {
            case 1:
                for (int i = 0; i < 5; i++)
                {
                    bettingArea[i].ReceiveAllChip();
                }
                break;
            case 2:
                for(int i=5; i<10;i++)
                {
                    bettingArea[i].ReceiveAllChip();
                }
                break;
            default:
                bettingArea[11].ReceiveAllChip();
                for (int i = 0; i < 10; i++)
                {
                    bettingArea[i].ReceiveAllChip();
                }
                break;
        }

        // The pair flags are checked independently of the winner.
        if (pPair)
            bettingArea[10].ReceiveAllChip();

        if (bPair)
            bettingArea[12].ReceiveAllChip();
    }

    /// <summary>
    /// Sends areas 0 to 9 and 11 to the dealer, then the pair areas 10 and 12.
    /// </summary>
    public void GiveAllChip()
    {
        GiveChip();
        GivePairChip();
    }

    public void GivePairChip()
    {
        bettingArea[10].GiveAllChip();
        bettingArea[12].GiveAllChip();
    }


    public void GiveChip()
    {
        for (int i = 0; i < 10; i++)
        {
            bettingArea[i].GiveAllChip();
        }
        bettingArea[11].GiveAllChip();
    }

    /// <summary>
    /// Converts the type name with DCUtility.GetBettingTypeFromString and uses the enum overload.
    /// </summary>
    public void AddChip(int tableNumber, string bettingType, string ownerId, long chipAmount, bool fromDealer = false)
    {
        AddChip(tableNumber, DCUtility.GetBettingTypeFromString(bettingType), ownerId, chipAmount, fromDealer);
    }

    public void AddChip(int tableNumber, BettingType bettingType, string ownerId, long chipAmount, bool fromDealer = false)
    {
        // For any other type, such as All, typeStr stays empty and the call returns below unless
        // some area has an empty id.
        string typeStr = string.Empty;

        switch (bettingType)
        {
            case BettingType.Player:
                typeStr = "player" + tableNumber.ToString();
                break;
            case BettingType.Banker:
                typeStr = "banker" + tableNumber.ToString();
                break;
            case BettingType.PlayerPair:
                typeStr = "pPair";
                break;
            case BettingType.BankerPair:
                typeStr = "bPair";
                break;
            case BettingType.Tie:
                typeStr = "tie";
                break;
        }

        BettingArea targetArea = GetBettingArea(typeStr);
        if(targetArea == null)
        {
            return;
        }

        // A zero amount clears the whole player or banker area, for every owner; for pair and tie
        // areas it does nothing.
        if (chipAmount == 0)
        {
            if (bettingType == BettingType.Player || bettingType == BettingType.Banker)
            {
                targetArea.RemoveAllChip();
            }
            return;
        }

        // The local player's own bets appear without a flight; other players' bets and dealer
        // chips animate. playerData is assigned in OnEnable, so this path depends on the object
        // having been enabled.
        if (!fromDealer)
            targetArea.AddChip(ownerId, chipAmount, (playerData.userID == ownerId) ? false : true, fromDealer);
        else
            targetArea.AddChip(ownerId, chipAmount, true, fromDealer);

        OnChipChange.DoAction();
    }

    public BettingArea GetBettingArea(string id)
    {
        foreach (BettingArea area in bettingArea)
        {
            if (area.id == id)
                return area;
        }
        return null;
    }

    /// <summary>
    /// Player and Banker use substring matching: a negative tableNumber matches every area whose id
    /// contains "player" or "banker", and table 2 matches ids containing "player2". All matches
    /// every area, and an empty owner sums all owners.
    /// </summary>
    public long GetChipAmount(string owner, BettingType bType, int tableNumber=-1)
    {
        long amount = 0;

        foreach (BettingArea area in bettingArea)
        {
            bool isMatch = false;

            switch (bType)
            {
                case BettingType.PlayerPair:
                    if (area.id == "pPair")
                        isMatch = true;
                    break;
                case BettingType.Player:
                    if (area.id.IndexOf((tableNumber < 0) ? "player" : "player" + tableNumber.ToString()) >= 0)
                        isMatch = true;
                    break;
                case BettingType.Tie:
                    if (area.id == "tie")
                        isMatch = true;
                    break;
                case BettingType.Banker:
                    if (area.id.IndexOf((tableNumber < 0) ? "banker" : "banker" + tableNumber.ToString()) >= 0)
                        isMatch = true;
                    break;
                case BettingType.BankerPair:
                    if (area.id == "bPair")
                        isMatch = true;
                    break;
                case BettingType.All:
                    isMatch = true;
                    break;
            }

            if (isMatch)
                amount += area.GetChipAmount(owner);
        }

        return amount;
    }

    /// <summary>
    /// Returns the first owner in the first matching area. All has no case here, so it matches
    /// nothing and yields an empty string.
    /// </summary>
    public string GetOwnerID(BettingType bType, int tableNumber)
    {
        foreach (BettingArea area in bettingArea)
        {
            bool isMatch = false;

            switch (bType)
            {
                case BettingType.PlayerPair:
                    if (area.id == "pPair")
                        isMatch = true;
                    break;
                case BettingType.Player:
                    if (area.id.IndexOf((tableNumber < 0) ? "player" : "player" + tableNumber.ToString()) >= 0)
                        isMatch = true;
                    break;
                case BettingType.Tie:
                    if (area.id == "tie")
                        isMatch = true;
                    break;
                case BettingType.Banker:
                    if (area.id.IndexOf((tableNumber < 0) ? "banker" : "banker" + tableNumber.ToString()) >= 0)
                        isMatch = true;
                    break;
                case BettingType.BankerPair:
                    if (area.id == "bPair")
                        isMatch = true;
                    break;
            }

            if (isMatch)
                return area.GetOwnerIDFromChipBundle();
        }
        return string.Empty;
    }

    /// <summary>
    /// Player and Banker effects go to every player or banker area, whatever the table.
    /// </summary>
    public void AddChipEffect(string effectName, BettingType bType)
    {
        foreach (BettingArea area in bettingArea)
        {
            switch (bType)
            {
                case BettingType.PlayerPair:
                    if (area.id == "pPair")
                        area.AddChipEffect(effectName);
                    break;
                case BettingType.Player:
                    if (area.id.IndexOf("player") >= 0)
                        area.AddChipEffect(effectName);
                    break;
                case BettingType.Tie:
                    if (area.id == "tie")
                        area.AddChipEffect(effectName);
                    break;
                case BettingType.Banker:
                    if (area.id.IndexOf("banker") >= 0)
                        area.AddChipEffect(effectName);
                    break;
                case BettingType.BankerPair:
                    if (area.id == "bPair")
                        area.AddChipEffect(effectName);
                    break;
            }

        }
    }

    /// <summary>
    /// Uses ClearAllChip, so no flights play and OnChipChange is not fired.
    /// </summary>
    public void RemoveAllChips()
    {
        foreach (BettingArea area in bettingArea)
        {
            area.ClearAllChip();
        }
    }

    public void RemoveNotOwner()
    {
        foreach (BettingArea area in bettingArea)
            area.RemoveNotOwner();
    }
}
