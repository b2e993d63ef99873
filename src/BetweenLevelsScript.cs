/*
 * Keeps one persistent object. On its first Awake it sets a 60 fps target with vsync off, loads
 * the saved high score, picks waitBetweenAdsCount and starts the Facebook SDK. Later copies
 * destroy their game object.
 */
using System;
using Facebook.Unity;
using Facebook.Unity.Mobile;
using UnityEngine;


public class BetweenLevelsScript : MonoBehaviour
{

    public int GameScore;
    public int HighScore;
    public int waitBetweenAdsCount;
    System.Random randomObject;
    public static BetweenLevelsScript store;
    
    void Awake()
    {
        if (store == null)
        {
			Application.targetFrameRate = 60;
			QualitySettings.vSyncCount = 0;
			DontDestroyOnLoad(gameObject);
			randomObject = new System.Random();
			store = this;
            store.HighScore = PlayerPrefs.GetInt("HighScore");
            // Next excludes its upper bound, so this is 2 or 3.
            store.waitBetweenAdsCount = randomObject.Next(2, 4);
            // FB.Init finishes asynchronously, so when the SDK is not yet initialised, activation
            // waits in its callback.
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                //Handle FB.Init
                FB.Init(() =>
                {
                    FB.ActivateApp();
                    FB.LogAppEvent("test");
                });

            }
        }
        else
        {
            Destroy(gameObject);
        }
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
		

    }

}
