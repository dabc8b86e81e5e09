using UnityEngine;

// Shuffles the places of shuffleItem when enabled or started. There is no animation engine here:
// the items swap places at once (onShuffle for each swap), then onShuffleEnd is told.
public class DCRandomShuffleAnim : MonoBehaviour
{
	public GameObject[] shuffleItem = new GameObject[0];
	public DCAction<int> onShuffle;
	public DCAction onShuffleEnd;

	void OnEnable()
	{
		StartShuffle();
	}

	public void InitData()
	{
	}

	public void StartShuffle()
	{
		for (int i = shuffleItem.Length - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			Vector3 place = shuffleItem[i].transform.localPosition;
			shuffleItem[i].transform.localPosition = shuffleItem[j].transform.localPosition;
			shuffleItem[j].transform.localPosition = place;
			onShuffle.DoAction(i);
		}
		onShuffleEnd.DoAction();
	}
}
