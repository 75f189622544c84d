/*
 * Opens the given URL with the platform's default handler and logs it.
 */
using UnityEngine;

public class openlink : MonoBehaviour
{

    public void openbrowser(string url){
        Application.OpenURL(url);
        Debug.Log(url);
    }
}
