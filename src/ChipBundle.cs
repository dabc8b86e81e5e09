/*
 * Shows one owner's chip stack on a betting area. GetChipString turns an amount into at most five
 * strings, one per nonzero decimal digit starting from the highest place. Each string is a "0"
 * followed by letters from unitOne and unitFive for that place. DrawChip keeps one ChipObject per
 * string and places them with the positionArray layout for that count. currentAmount holds the
 * last amount set, because AddChip replaces it rather than adding to it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChipBundle : MonoBehaviour
{
    public string ownerID;
    public UILabel chipAmountLable;
    public GameObject chipObjectAnchor;
    public float tilt;

    List<ChipObject> chipObjectList;
    public long currentAmount;

    List<Vector3[]> positionArray;

    /// <summary>
    /// Indexed by decimal place: a unitOne letter stands for one chip of that place and a unitFive
    /// letter for five.
    /// </summary>
    public static char[] unitOne = { 'A', 'C', 'E', 'G', 'I', 'K', 'M', ' ', 'P' };
    public static char[] unitFive = { 'B', 'D', 'F', 'H', 'J', 'L', 'N', 'O', 'Q' };

    void Awake()
    {
        currentAmount = 0;
        chipObjectList = new List<ChipObject>();
        // Entry k holds local positions for k+1 chip objects, matching GetChipString's limit of
        // five strings.
        positionArray = new List<Vector3[]>()
        {
            new Vector3[] 
            {
                new Vector3(0,-20,0)
            },
            new Vector3[]
            {
                new Vector3(-16,-20,0),
                new Vector3(16,-20,0)
            },
            new Vector3[]
            {
                new Vector3(-16,-10,0),
                new Vector3(16,-10,0),
                new Vector3(0, -30,0)
            },
            new Vector3[]
            {
                new Vector3(-16,-10,0),
                new Vector3(16,-10,0),
                new Vector3(-22,-30,0),
                new Vector3(22,-30,0)
            },
            new Vector3[]
            {
                new Vector3(-16,-10,0),
                new Vector3(16,-10,0),
                new Vector3(-26, -30,0),
                new Vector3(0, -30,0),
                new Vector3(26,-30,0)
            }
        };
    }

    /// <summary>
    /// A null or empty owner keeps the existing ownerID.
    /// </summary>
    public void InitChip(long chipAmount, string owner = null, ChipAnimType animType = ChipAnimType.None, float tiltDegree = 0)
    {
        if (!string.IsNullOrEmpty(owner))
            ownerID = owner;

        currentAmount = chipAmount;
        DrawChip(GetChipString(chipAmount), animType);
        chipAmountLable.text = DCUtility.IntToSimple(chipAmount, true);
        DCUtility.SoundPop("ChipDrop");
    }

    public void AddChip(long chipAmount, string owner = null, ChipAnimType animType = ChipAnimType.None, float tiltDegree = 0)
    {
        InitChip(chipAmount, owner, animType, tiltDegree);
    }

    /// <summary>
    /// Integer division rounds down, so 1005 becomes 502.
    /// </summary>
    public void InitHalfChip()
    {
        currentAmount = currentAmount / 2;
        DrawChip(GetChipString(currentAmount), ChipAnimType.PopSpring);
        chipAmountLable.text = DCUtility.IntToSimple(currentAmount, true);
    }

    /// <summary>
    /// Reads the digits from the lowest place upward, for up to 15 places, and records only nonzero
    /// ones, inserting each at the front. For 1250 this gives digits [1,2,5] at places [3,2,1].
    /// Only the five highest nonzero digits are kept, so for 123456 the 6 is not drawn.
    /// </summary>
    public static string[] GetChipString(long chipAmount)
    {
        List<int> resultNum = new List<int>();
        List<int> resultUnit = new List<int>();
        long remain = chipAmount;
        int unitCount = 0;

        for (int i = 0; i < 15; i++)
        {
            int currentNum = (int)(remain % 10);
            remain = (remain - currentNum) / 10;
            if (currentNum != 0)
            {
                resultNum.Insert(0, currentNum);
                resultUnit.Insert(0, unitCount);
            }
            if (remain == 0)
                break;
            else
                unitCount++;
        }

        // A zero amount yields an empty array, which makes DrawChip destroy every chip object.
        string[] returnString = new string[(resultNum.Count > 5) ? 5 : resultNum.Count];

        for(int i = 0; i < 5; i++)
        {
            if(i >= resultNum.Count)
                break;

            returnString[i] = GetChipUnitString(resultNum[i], resultUnit[i]);
        }


        return returnString;
    }

    public string GetChipStringSerial()
    {
        string result = string.Empty;
        foreach (ChipObject chips in chipObjectList)
        {
            result += chips.objectString;
        }
        return result.Replace("0", string.Empty);
    }


    /// <summary>
    /// Digits 1 to 4 repeat the place's unitOne letter num times; digits 5 to 9 use num-5 of those
    /// plus one unitFive letter. For example, num 7 at place 2 gives "0" plus two unitOne[2] and
    /// one unitFive[2]. Place 7 uses unitOne[6] at double count, and places from 9 upward repeat
    /// unitFive[8] 10^(unit-9)*num*2 times.
    /// </summary>
    public static string GetChipUnitString(int num, int unit)
    {
        Debug.Log(num + " - " + unit);
        if (num <= 0)
            return null;
        switch (unit)
        {
            case 0: // 1
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 8:  
                if (num < 5)
                    return "0" + new string(unitOne[unit], num);
                else
                    return "0" + new string(unitOne[unit], num - 5) + new string(unitFive[unit], 1);
            case 7:
                if (num < 5)
                    return "0" + new string(unitOne[unit - 1], num * 2);
                else
                    return "0" + new string(unitOne[unit - 1], (num - 5) * 2) + new string(unitFive[unit], 1);
            default:
                return "0" + new string(unitFive[9-1], (int)Mathf.Pow(10, unit - 9) * (num * 2));
        }
    }

    public void AddChipEffect(string effectName)
    {
        foreach (ChipObject chip in chipObjectList)
        {
            chip.AddChipEffect(effectName);
        }
    }

    /// <summary>
    /// Trims surplus chip objects from the end and adds missing ones, then positions and
    /// initializes each one with the owner's seat index from GetUserPlace.
    /// </summary>
    void DrawChip(string[] chipString, ChipAnimType animType = ChipAnimType.None)
    {

        // Always removes the entry at index chipString.Length, so going from 4 objects to 2
        // removes index 2 twice.
        for (int i = chipObjectList.Count, j = chipString.Length; j < i; j++)
        {
            Destroy(chipObjectList[chipString.Length].gameObject);
            chipObjectList.RemoveAt(chipString.Length);
        }

        for (int i = chipObjectList.Count; i < chipString.Length; i++)
        {
            chipObjectList.Add(GameObjectProvider.Instance.InstancePrefabNGUI("chipObject", null, null, chipObjectAnchor).GetComponent<ChipObject>());
        }

        // Stops here when there is nothing to draw, which keeps positionArray from being read at
        // index -1.
        if (chipObjectList.Count <= 0)
            return;

        Vector3[] posArray = positionArray[chipObjectList.Count - 1];

        for (int i = 0; i < chipObjectList.Count; i++)
        {
            chipObjectList[i].transform.localPosition = posArray[i];
            chipObjectList[i].initEntity(chipString[i], ServerControl.Instance.selectedTable.GetUserPlace(ownerID), animType);
        }
    }
}
