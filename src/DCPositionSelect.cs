using UnityEngine;

// Moves its object to one of the given local positions.
public class DCPositionSelect : MonoBehaviour
{
	public Vector3[] positions = new Vector3[0];

	public void selectImmediately(int index)
	{
		if (index < positions.Length)
			transform.localPosition = positions[index];
	}
}
