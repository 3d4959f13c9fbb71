// Stand-in for Facebook.IOSFacebook of the Facebook SDK: the iOS platform component, made by IOSFacebookLoader.
using UnityEngine;

namespace Facebook
{
    public class IOSFacebook : MonoBehaviour, IFacebook
    {
    }
}
