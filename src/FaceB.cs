/*
 * Starts the Facebook SDK once: Awake calls FB.Init when needed and InitCallback logs an app
 * activation on success, or Awake logs it directly if already initialized. OnHideUnity sets
 * timeScale to 0 while the SDK reports the game hidden, and to 1 when shown.
 */
using UnityEngine;
using Facebook.Unity;

public class FaceB : MonoBehaviour
{
    void Awake()
    {
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }
    }

    void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
}
