using UnityEngine;

// The background music of a screen. There is no audio here.
public class DCAudioControl : MonoBehaviour
{
}
