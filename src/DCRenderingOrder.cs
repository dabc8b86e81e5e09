using UnityEngine;

// Keeps the render order of the card splitter while enabled; nothing is drawn here, so it holds no state.
public class DCRenderingOrder : MonoBehaviour
{
}
