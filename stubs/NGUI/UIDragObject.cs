// Stand-in for NGUI's UIDragObject: names the object that drags move.
using UnityEngine;

public class UIDragObject : MonoBehaviour
{
	public Transform target;
}
