// Stand-in for Facebook.FBComponentFactory of the Facebook SDK: finds or makes the SDK's own object
// (kept across scene loads) and the component T on it.
using UnityEngine;

namespace Facebook
{
    public static class FBComponentFactory
    {
        public const string gameObjectName = "UnityFacebookSDKPlugin";

        static GameObject facebookGameObject;

        public static T GetComponent<T>(IfNotExist ifNotExist = IfNotExist.AddNew) where T : MonoBehaviour
        {
            if (facebookGameObject == null)
            {
                facebookGameObject = GameObject.Find(gameObjectName);
                if (facebookGameObject == null)
                {
                    if (ifNotExist == IfNotExist.ReturnNull) return null;
                    facebookGameObject = new GameObject(gameObjectName);
                    Object.DontDestroyOnLoad(facebookGameObject);
                }
            }
            T component = facebookGameObject.GetComponent<T>();
            if (component == null && ifNotExist == IfNotExist.AddNew)
            {
                component = facebookGameObject.AddComponent<T>();
            }
            return component;
        }
    }
}
