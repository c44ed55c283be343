/*
 * Wraps the Facebook SDK for the game as a singleton that survives scene loads. InitFB starts the
 * SDK, and once it reports a login, GetProfile fetches the user's name, email and app link.
 * DisplayUsername passes the profile to the Dreamcoin component and may open the Dreamcoin view
 * through the game manager, while DealWithAppLink sets the URL that sharing and invites link to.
 * Feed shares, invites and app requests each log cancel, error or success in their own callback,
 * and OnHideUnity pauses game time while the SDK's UI covers the game.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;
using Facebook.MiniJSON;
using Syrolor.Service;

public class FacebookManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the Instance getter relies on that to return the component it has just
    /// created.
    /// </summary>
    private static FacebookManager _instance;
    private FruitRanger.GameManager_Master gameManagerMaster;
    private Dreamcoin dreamcoin;
    private const string StoreURL = "https://store.example/apps/details?id=com.example.fruitgame";

    public static FacebookManager Instance
    {
        get
        {
            // When no manager exists yet, a new "FBManager" object is created; AddComponent runs
            // Awake at once, which stores the new component in _instance before it is returned.
            if(_instance == null)
            {
                GameObject gameObject = new GameObject("FBManager");
                gameObject.AddComponent<FacebookManager>();
            }
            return _instance;
        }
    }

    public bool IsLoggedIn { get; set; }
    public string ProfilName { get; set; }
    public string ProfilEmail { get; set; }
    public string AppLinkURL { get; set; } = StoreURL;

    void OnEnable()
    {
        SetInitialReferences();
    }
    
    void Awake()
    {
        // Kept across scene loads; DisplayUsername looks dreamcoin and gameManagerMaster up again
        // when a load has destroyed them.
        DontDestroyOnLoad(gameObject);
        dreamcoin = GameObject.Find("MainMenu").GetComponent<Dreamcoin>();
        _instance = this;
        // Stays false until InitFB or SetInit reads the SDK's login state.
        IsLoggedIn = false;
    }

    //init Facebook
    public void InitFB()
    {
        if(!FB.IsInitialized)
        {
            // SetInit runs when the SDK finishes initialising, and OnHideUnity runs whenever the
            // SDK's UI hides or shows the game.
            FB.Init(SetInit, OnHideUnity);
            // Read as soon as initialisation starts; SetInit reads FB.IsLoggedIn again once it has
            // finished.
            IsLoggedIn = FB.IsLoggedIn;
        }
        else
        {
            // On any later call the SDK is already initialised, so only the login state is
            // refreshed.
            IsLoggedIn = FB.IsLoggedIn;
        }
    }

    private void SetInit()
    {
        // A session that is already logged in when init completes fetches the profile straight
        // away.
        if (FB.IsLoggedIn)
        {
            Debug.Log("FB is logged in");	
			GetProfile();
		}
        else
            Debug.Log("FB is not logged in");

        IsLoggedIn = FB.IsLoggedIn;
    }

    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // A time scale of 0 stops physics and scaled updates while the game is hidden; 1
            // restores normal speed.
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
        }
    }

    //get the user's public information, email & app link
    public void GetProfile()
    {
        // Both requests are asynchronous and independent, so their callbacks are not tied to each
        // other's order.
        FB.API("/me?fields=name,email", HttpMethod.GET, DisplayUsername);
        FB.GetAppLink(DealWithAppLink);
    }

    //this function only want to display name of the user
    private void DisplayUsername(IResult result)
    {
        // On error nothing is stored, so ProfilName and ProfilEmail keep their earlier values.
        if (result.Error == null)
        {
            // Concatenating with "" turns a null value into an empty string.
            ProfilName = "" + result.ResultDictionary["name"];
            ProfilEmail = "" + result.ResultDictionary["email"];
            if (dreamcoin == null)
                dreamcoin = GameObject.Find("MainMenu").GetComponent<Dreamcoin>();
            if (gameManagerMaster == null)
                SetInitialReferences();
            dreamcoin.setNameAndEmail(ProfilName, ProfilEmail);
            // The Dreamcoin view is opened only when the game manager's flag is set, and only
            // after the name and email have been handed to Dreamcoin.
            if (gameManagerMaster.isDreamcoinOn)
            {
                gameManagerMaster.CallOpenDreamcoinEvent();
            }
        }
        else
        {
            Debug.Log(result.Error);
        }
    }

    //if app link is not null set the app link url to the returning url
    //else set it to store's url
    private void DealWithAppLink(IAppLinkResult result)
    {
        // ShareGameOver and Invite build a Uri from AppLinkURL, which holds the store's url until
        // this callback has run.
        if (!string.IsNullOrEmpty(result.Url))
        {
            AppLinkURL = result.Url;
        }
        else
        {
            AppLinkURL = StoreURL;
        }
        Debug.Log(AppLinkURL);
    }

    //share the game to user's feed
    public void ShareGameOver(string gameMode, int score)
    {
        FB.FeedShare(
            string.Empty,
            new System.Uri(AppLinkURL),
            "Fruit Games: Fruit Ranger",
            StoreURL,
            "I have shooted  " + score + " fruits in " + gameMode + " mode, i bet you can pass me",
            new System.Uri("https://images.example/share.jpg"),
            string.Empty,
            ShareCallbackGameOver);
    }

    private void ShareCallbackGameOver(IResult result)
    {
        // Checked in order cancel, error, non-empty raw result; a result matching none of them
        // logs nothing.
        if (result.Cancelled)
        {
            Debug.Log("Share Cancelled");
        }
        else if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error on share!");
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log("Success on share");
        }
    }

    private void ShareCallbackGameFinish(IResult result)
    {
        if (result.Cancelled)
        {
            Debug.Log("Share Cancelled");

        }
        else if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error on share!");

        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log("Success on share");
        }
    }

    //invite friends to your game
    public void Invite()
    {
        FB.Mobile.AppInvite(
            new System.Uri(AppLinkURL),
            new System.Uri("https://images.example/invite.jpg"), InviteCallBack);
    }
	
    //callback of invite
    private void InviteCallBack(IResult result)
    {
        if (result.Cancelled)
        {
            Debug.Log("Invite Cancelled");
        }
        else if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error on invite!");
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log("Success on invite");
        }
    }

    //challenge requested users to play your game
    public void ShareWithUsers()
    {
        string message = "Come and join me, I bet you can't beat my score!";
        // The "app_users" filter limits the request dialog to friends who already use the app.
        List<object> filters = new List<object>() { "app_users" };

        FB.AppRequest(message, filters : filters, callback: ShareWithUsersCallback);
    }
	
    //callback of share with users
    private void ShareWithUsersCallback(IResult result)
    {
        if (result.Cancelled)
        {
            Debug.Log("Challenge Cancelled");

        }
        else if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error on Challenge!");

        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log("Success on Challenge");

        }
    }

    void SetInitialReferences()
    {
        // Looks the game manager up by the object name "GameManager" in the current scene; called
        // from OnEnable and again from DisplayUsername when the cached reference is null.
        gameManagerMaster = GameObject.Find("GameManager").GetComponent<FruitRanger.GameManager_Master>();
    }

}
