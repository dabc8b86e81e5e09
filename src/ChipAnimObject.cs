/*
 * Animates a chip stack as a sequence of labels, one glyph per label, flying from a start point to
 * an end point. InitEntity takes a glyph string, or an amount converted by
 * ChipBundle.GetChipString, strips the "0" markers and starts a coroutine. The coroutine launches
 * one iTween path per glyph every 0.1 seconds. The last label's completion calls AnimEnd, which
 * runs OnAnimEnd and destroys the object; earlier labels call Kill or Nothing depending on
 * objDisableAtEnd.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChipAnimObject : MonoBehaviour
{
    public float duration;
    public UILabel[] chipLable;
    public iTween.EaseType easeType;
    public float startWidenSize;
    public float midWidenSize;
    public float endWidenSize;

    public bool objDisableAtEnd;

    DCAction OnAnimEnd;
    string chipBody;

    public void InitEntity(string bodyString, Vector3 startPos, Vector3 toPos)
    {
        // GetChipUnitString puts a "0" in front of each chip group, so removing them leaves
        // exactly one character per chip.
        chipBody = bodyString.Replace("0", string.Empty);

        foreach (UILabel chipLab in chipLable)
        {
            chipLab.text = string.Empty;
        }

        StartCoroutine(ProgressChipAnim(startPos, toPos));
    }

    /// <summary>
    /// Joins the per-digit strings from GetChipString; the other overload strips their "0"
    /// prefixes.
    /// </summary>
    public void InitEntity(long chipAmount, Vector3 startPos, Vector3 toPos)
    {
        string chipString = string.Empty;

        string[] chipBodys = ChipBundle.GetChipString(chipAmount);

        foreach (string chipBody in chipBodys)
        {
            chipString += chipBody;
        }

        InitEntity(chipString, startPos, toPos);
    }

    IEnumerator ProgressChipAnim(Vector3 startPos, Vector3 toPos)
    {
        DCUtility.SoundPop("ChipAction");
        // Only as many glyphs as there are labels fly. With 12 glyphs and 8 labels, 8 are shown.
        int length = (chipBody.Length > chipLable.Length) ? chipLable.Length : chipBody.Length;
        for (int i = 0; i < length; i++)
        {
            // The random offset is applied equally on all three axes, so each point jitters along
            // a diagonal.
            Vector3 startPoint = startPos + Vector3.one * Random.Range(-startWidenSize, startWidenSize);
            Vector3 midPoint = Vector3.Lerp(startPos, toPos, 0.5f) + Vector3.one * Random.Range(-midWidenSize, midWidenSize);
            Vector3 endPoint = toPos + Vector3.one * Random.Range(-endWidenSize, endWidenSize);

            chipLable[i].gameObject.SetActive(true);
            chipLable[i].text = chipBody.Substring(i, 1);
            chipLable[i].transform.position = startPoint;

            // A midWidenSize of 0 gives a straight two-point path instead of a curve through the
            // jittered midpoint.
            iTween.MoveTo(chipLable[i].gameObject, iTween.Hash("movetopath", false,
                "path", (midWidenSize == 0) ? new Vector3[] { startPoint, endPoint } : new Vector3[] { startPoint, midPoint, endPoint },
                "time", duration,
                "easetype", easeType,
                "oncompletetarget", (i == length - 1 || !objDisableAtEnd) ? gameObject : chipLable[i].gameObject,
                 "oncomplete", (i == length - 1) ? "AnimEnd" : ((objDisableAtEnd) ? "Kill" : "Nothing")));

            yield return new WaitForSeconds(0.1f);
        }

        yield return null;
    }

    /// <summary>
    /// Destroying the object here also removes any labels still in flight.
    /// </summary>
    void AnimEnd()
    {
        OnAnimEnd.DoAction();
        Destroy(gameObject);
    }

    void Nothing()
    {
    }

    /// <summary>
    /// Stops the coroutine so no further labels launch once the object is disabled.
    /// </summary>
    void OnDisable()
    {
        StopAllCoroutines();
    }
}
