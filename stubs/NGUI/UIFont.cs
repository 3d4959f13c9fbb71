// Stand-in for NGUI's UIFont: labels only hold a reference to it.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
