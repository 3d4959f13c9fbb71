// Stand-in for the GoogleAnalytics component of the analytics plugin. The game only adds it to an object
// and calls nothing on it, so it has no members.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
}
