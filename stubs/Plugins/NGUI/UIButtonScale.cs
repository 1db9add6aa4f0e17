// Stand-in for NGUI (not available here): UIButtonScale, scales a button while pressed or hovered; there is no pointer here, so it holds only its enabled state.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
}
