using UnityEngine;

// Animates the line spacing of a chip label. There is no animation engine here: the end state is the label as it is.
public class DCLineSpaceingAnim : MonoBehaviour
{
	/// <summary>
	/// Does nothing; the label keeps its current spacing when this is called.
	/// </summary>
	public void AnimPlay()
	{
	}
}
