/*
 * Draws and manages the chip stacks on one betting spot, keeping one ChipBundle per owner ID in
 * chipBundleList. Adding a chip finds the owner's bundle, or builds one from the "chipBundle"
 * prefab under bundleAnchor, and sets its total. It then re-spaces all bundles and can launch a
 * ChipAnimObject flying in from the owner's seat or from the dealer area. Removal paths first
 * launch a flying animation, back to the owner's seat (receive) or to dealerPoint (give), then
 * destroy the bundle and re-space the rest. Start resets chipBundleList to an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public class BettingArea : MonoBehaviour
{
    /// <summary>
    /// Key that ChipDrawControl.GetBettingArea matches against ids it builds, such as "player" plus
    /// a table number, "banker" plus a table number, "pPair", "bPair" or "tie".
    /// </summary>
    public string id;

    /// <summary>
    /// Target position for chips flown away by GiveAllChip.
    /// </summary>
    public GameObject dealerPoint;
    /// <summary>
    /// Endpoints, in local space, of the line PositionArrange spreads bundles along.
    /// </summary>
    public GameObject leftPoint, rightPoint;
    public GameObject bundleAnchor;
    public List<ChipBundle> chipBundleList;

    void Awake()
    {
    }

    void Start()
    {
        chipBundleList = new List<ChipBundle>();
    }

    /// <summary>
    /// chipAmount is the owner's new total, not an increment, because ChipBundle.AddChip overwrites
    /// currentAmount. For example, a bundle at 300 that gets 500 ends at 500 and animates 200.
    /// </summary>
    public void AddChip(string owner, long chipAmount, bool chipAnim = false, bool fromDealer = false)
    {
        ChipBundle currentBundle = GetChipBundle(owner);

        // Read before the bundle is updated, so that AddAnim receives only the difference between
        // the old and new totals.
        long prevChipAmount = (currentBundle == null) ? 0 : currentBundle.currentAmount;
        
        if (currentBundle == null)
        {
            currentBundle = GameObjectProvider.Instance.InstancePrefabNGUI("chipBundle", null, null, bundleAnchor).GetComponent<ChipBundle>();
            chipBundleList.Add(currentBundle);
        }

        // With animation the bundle stacks up after the flying chips; without it, it pops in
        // place.
        if (chipAnim)
        {
            currentBundle.AddChip(chipAmount, owner, ChipAnimType.StackUp);
        }
        else
        {
            currentBundle.AddChip(chipAmount, owner, ChipAnimType.PopSpring);
        }

        PositionArrange();

        if (chipAnim)
            AddAnim(owner, currentBundle, chipAmount - prevChipAmount, fromDealer);
    }

    /// <summary>
    /// Same bundle lookup and creation as AddChip, but it never animates a flight and always uses
    /// PopSpring.
    /// </summary>
    public void AddDealerChip(string owner, long chipAmount)
    {
        ChipBundle currentBundle = GetChipBundle(owner);
        if (currentBundle == null)
        {
            currentBundle = GameObjectProvider.Instance.InstancePrefabNGUI("chipBundle", null, null, bundleAnchor).GetComponent<ChipBundle>();
            chipBundleList.Add(currentBundle);
        }

        currentBundle.AddChip(chipAmount, owner, ChipAnimType.PopSpring);

        PositionArrange();
    }
    
    /// <summary>
    /// Flies the owner's chips back to their seat, then drops and destroys the bundle. It does
    /// nothing if the owner has no bundle here.
    /// </summary>
    public void RemoveChip(string owner)
    {
        ChipBundle currentBundle = GetChipBundle(owner);
        if (currentBundle == null)
        {
            return;
        }

        RemoveAnim(owner, currentBundle);

        chipBundleList.Remove(currentBundle);
        Destroy(currentBundle.gameObject);

        PositionArrange();
    }

    /// <summary>
    /// Drops every bundle whose owner has no seat at the selected table, which GetUserPlace reports
    /// as -1.
    /// </summary>
    public void RemoveNotOwner()
    {
        bool nextLoop = true;

        while (nextLoop)
        {
            nextLoop = false;
            // Removing from a list during foreach breaks the enumerator, so each removal breaks
            // out and the while loop rescans until a full pass removes nothing.
            foreach (ChipBundle chips in chipBundleList)
            {
                if (ServerControl.Instance.selectedTable.GetUserPlace(chips.ownerID) == -1)
                {
                    chipBundleList.Remove(chips);

                    Destroy(chips.gameObject);
                    nextLoop = true;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Destroys every bundle with no animation and no re-spacing.
    /// </summary>
    public void RemoveAllChip()
    {
        foreach (ChipBundle chips in chipBundleList)
        {
            Destroy(chips.gameObject);
        }
        chipBundleList.Clear();
    }

    /// <summary>
    /// Every bundle flies to its own owner's seat before being destroyed.
    /// </summary>
    public void ReceiveAllChip()
    {
        foreach (ChipBundle chips in chipBundleList)
        {
            RemoveAnim(chips.ownerID, chips);
            Destroy(chips.gameObject);
        }
        chipBundleList.Clear();

        PositionArrange();
    }

    /// <summary>
    /// Acts only on the local player's bundle. With isHalf the chip flight starts from the full
    /// stack, since RemoveAnim reads the chips before InitHalfChip halves them, and the bundle
    /// stays. Otherwise the bundle is removed.
    /// </summary>
    public void ReceivePlayerChip(bool isHalf=false)
    {
        foreach (ChipBundle chips in chipBundleList)
        {
            if(chips.ownerID == ServerControl.Instance.playerInfo.userID)
            {
                RemoveAnim(chips.ownerID, chips);

                if (isHalf)
                {
                    chips.InitHalfChip();
                }
                else
                {
                    chipBundleList.Remove(chips);
                    Destroy(chips.gameObject);
                }
                // Stops at the first match, which also keeps the Remove call from disturbing the
                // running enumeration.
                break;
            }
        }

        PositionArrange();
    }

    /// <summary>
    /// Unlike ReceiveAllChip, all chips fly to dealerPoint regardless of owner.
    /// </summary>
    public void GiveAllChip()
    {
        foreach (ChipBundle chips in chipBundleList)
        {
            RemoveAnim(chips);

            Destroy(chips.gameObject);
        }
        chipBundleList.Clear();
        PositionArrange();
    }

    /// <summary>
    /// Spawns the flight object under this area, using the bundle's current glyph string and flying
    /// from the bundle to the owner's table position.
    /// </summary>
    void RemoveAnim(string owner, ChipBundle chip)
    {
        GameTableControl table = GameObjectProvider.Instance.GetObject("gameTable").GetComponent<GameTableControl>();
        Vector3 end = table.GetOwnerPosition(owner);
        ChipAnimObject chipAnim = GameObjectProvider.Instance.InstancePrefabNGUI("chipAnimObject", null, null, gameObject).GetComponent<ChipAnimObject>();
        chipAnim.InitEntity(chip.GetChipStringSerial(), chip.transform.position, end);
    }

    /// <summary>
    /// Same flight as the owner overload, but it ends at dealerPoint.
    /// </summary>
    void RemoveAnim(ChipBundle chip)
    {
        Vector3 end = dealerPoint.transform.position;
        ChipAnimObject chipAnim = GameObjectProvider.Instance.InstancePrefabNGUI("chipAnimObject", null, null, gameObject).GetComponent<ChipAnimObject>();
        chipAnim.InitEntity(chip.GetChipStringSerial(), chip.transform.position, end);
    }

    /// <summary>
    /// The start is the dealer betting area's position when fromDealer is set, otherwise the
    /// owner's seat. The flying glyphs are built from chipAmount, not from the bundle.
    /// </summary>
    void AddAnim(string owner, ChipBundle chip, long chipAmount, bool fromDealer=false)
    {
        Vector3 start;
        if (fromDealer)
            start = GameObjectProvider.Instance.GetObject("chipDraw").GetComponent<ChipDrawControl>().GetBettingArea("dealer").transform.position;
        else
        {
            GameTableControl table = GameObjectProvider.Instance.GetObject("gameTable").GetComponent<GameTableControl>();
            start = table.GetOwnerPosition(owner);
        }
        ChipAnimObject chipAnim = GameObjectProvider.Instance.InstancePrefabNGUI("chipAnimObject", null, null, gameObject).GetComponent<ChipAnimObject>();
        chipAnim.InitEntity(chipAmount, start, chip.transform.position);
    }

    /// <summary>
    /// Places n bundles at fractions i/(n+1) of the way from leftPoint to rightPoint, so none sit
    /// on the endpoints. With 3 bundles they land at 0.25, 0.5 and 0.75.
    /// </summary>
    void PositionArrange()
    {
        for(int i = 1; i < chipBundleList.Count + 1; i++)
        {
            if(chipBundleList[i-1] != null)
                chipBundleList[i-1].transform.localPosition = Vector3.Lerp(leftPoint.transform.localPosition, rightPoint.transform.localPosition, (float)i / (chipBundleList.Count + 1));
        }
    }

    public ChipBundle GetChipBundle(string owner)
    {
        foreach (ChipBundle chips in chipBundleList)
        {
            if (chips.ownerID == owner)
                return chips;
        }
        return null;
    }

    /// <summary>
    /// A null or empty owner sums every bundle in the area.
    /// </summary>
    public long GetChipAmount(string owner)
    {
        long amount = 0;

        foreach (ChipBundle chips in chipBundleList)
        {
            if (string.IsNullOrEmpty(owner) || chips.ownerID == owner)
                amount += chips.currentAmount;
        }

        return amount;
    }

    /// <summary>
    /// Returns the first bundle's owner, or an empty string when the area holds no bundles.
    /// </summary>
    public string GetOwnerIDFromChipBundle()
    {
        foreach (ChipBundle chips in chipBundleList)
        {
            return chips.ownerID;
        }
        return string.Empty;
    }


    /// <summary>
    /// Works from bundleAnchor's children instead of chipBundleList, so it also destroys bundle
    /// objects the list does not track.
    /// </summary>
    public void ClearAllChip()
    {
        foreach (Transform t in bundleAnchor.transform)
        {
            if(t.GetComponent<ChipBundle>() != null)
                Destroy(t.gameObject);
            chipBundleList.Clear();
        }
    }

    /// <summary>
    /// Forwards the effect to every chip object of every bundle.
    /// </summary>
    public void AddChipEffect(string effectName)
    {
        foreach (ChipBundle chips in chipBundleList)
        {
            chips.AddChipEffect(effectName);
        }
    }
}
