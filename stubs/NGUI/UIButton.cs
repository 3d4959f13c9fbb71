// Stand-in for NGUI's UIButton: the game only holds references to its buttons.
using UnityEngine;

public class UIButton : MonoBehaviour
{
}
