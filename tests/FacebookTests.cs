/*
 * Drives FacebookManager from a saved session or from none, and checks the profile it fetches, the
 * share, invite and challenge dialogs, and the profile's hand-off to Dreamcoin, including after a
 * scene reload. RewardVideo is checked by the plugin calls it logs. Capture tags each logged line
 * with the timeScale at that moment, which is how the tests see the game paused while a dialog is
 * open.
 */
using Facebook.Unity;
using UnityEngine;
using Xunit;

// FacebookManager on the Facebook SDK stand-in, RewardVideo on AndroidJavaObject.
public class FacebookTests : SceneTest
{
    [Fact]
    public void SignedInTheProfileReachesDreamcoinAndTheDialogsPauseTheGame()
    {
        FB.SetSavedSession("Ann", "ann@example.com");
        FruitScene scene = new FruitScene(false);
        scene.gameManagerMaster.isDreamcoinOn = true;
        FacebookManager facebook = FacebookManager.Instance;
        // InitFB logs in from the saved session, fetches the profile and passes it on to
        // Dreamcoin, which was switched on just above.
        string log = Capture(facebook.InitFB);
        Assert.True(facebook.IsLoggedIn);
        Assert.Equal("Ann", facebook.ProfilName);
        Assert.Equal("ann@example.com", facebook.ProfilEmail);
        Assert.Contains("Dreamcoin: account Ann ann@example.com", log);
        Assert.Contains("Dreamcoin: open for Ann ann@example.com", log);
        Assert.StartsWith("https://store.example/", facebook.AppLinkURL);

        log = Capture(() =>
        {
            facebook.ShareGameOver("Classic", 3);
            facebook.Invite();
            facebook.ShareWithUsers();
        });
        Assert.Contains("fruits in Classic mode", log);
        // The "@0" suffix means timeScale was 0 when each dialog reported success, and the check
        // below shows it is back at 1 once they are done.
        Assert.Contains("Success on share @0", log);
        Assert.Contains("Success on invite @0", log);
        Assert.Contains("Success on Challenge @0", log);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void SignedOutTheProfileIsNotFetched()
    {
        FB.SetSavedSession(null, null);
        new FruitScene(false);
        Assert.Contains("FB is not logged in", Capture(FacebookManager.Instance.InitFB));
        Assert.False(FacebookManager.Instance.IsLoggedIn);
        Assert.Null(FacebookManager.Instance.ProfilName);

        string log = Capture(() =>
        {
            FacebookManager.Instance.ShareGameOver("Classic", 0);
            FacebookManager.Instance.Invite();
        });
        // Signed out, each dialog logs an error instead of a success.
        Assert.Contains("Error on share!", log);
        Assert.Contains("Error on invite!", log);
    }

    [Fact]
    public void AfterASceneLoadTheProfileReachesTheNewScene()
    {
        FB.SetSavedSession("Ann", "ann@example.com");
        new FruitScene(false);
        FacebookManager facebook = FacebookManager.Instance;
        facebook.InitFB();
        // A scene load destroys every object but the one kept with DontDestroyOnLoad.
        foreach (GameObject gameObject in Host.Objects)
        {
            if (gameObject != facebook.gameObject)
                Object.Destroy(gameObject);
        }
        // One frame lets the destroys take effect before the next scene is built.
        Host.Step(Host.FrameTime);
        FruitScene scene = new FruitScene(false);
        scene.gameManagerMaster.isDreamcoinOn = true;

        // The kept manager must reach the new scene's Dreamcoin rather than the destroyed one.
        Assert.Contains("Dreamcoin: open for Ann ann@example.com", Capture(facebook.GetProfile));
    }

    [Fact]
    public void RewardVideoCallsReachThePluginObject()
    {
        string log = Capture(() =>
        {
            RewardVideo video = new RewardVideo("Wallet");
            video.setCallbackHandlerName("AdsManager");
            video.setPrePopupEnabled(true);
        });
        Assert.Contains("AndroidJavaObject: new com.vmax.unity.plugin.android.RewardVideoPlugin(Wallet)", log);
        Assert.Contains("RewardVideoPlugin.setCallbackHandlerName(AdsManager)", log);
        Assert.Contains("RewardVideoPlugin.setPrePopupEnabled(True)", log);
    }
}
