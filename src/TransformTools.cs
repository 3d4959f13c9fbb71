using UnityEngine;

public static class TransformTools
{
    /// <summary>
    /// Does nothing for a missing (or destroyed) object.
    /// </summary>
    public static void SetActiveRecursively(GameObject go, bool state)
    {
        if (go != null)
            go.SetActiveRecursively(state);
    }
}
