// Stand-in for the Odnoklassniki (OK) social network plugin: the local OK user is always signed in.
using UnityEngine;

public class Odnoklassniki : MonoBehaviour
{
    public static string user_id = "ok_local_user";
}
