/*
 * Unity component that only keeps a serialized reference to a count label.
 */
using UnityEngine;
[System.Reflection.ObfuscationAttribute(Exclude = true)]
public class BuyHandler : MonoBehaviour {
    [SerializeField]
    private UILabel count;
}
