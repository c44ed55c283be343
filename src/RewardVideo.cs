/*
 * Wraps an Android plugin object created from a wallet element name, and forwards each setter to
 * the Java method of the same name with its argument. All calls depend on the object the
 * constructor creates.
 */
using UnityEngine;

public class RewardVideo : MonoBehaviour
{
    /// <summary>
    /// Calls reach Java through method-name strings, so a misspelled name fails only at runtime.
    /// </summary>
    private AndroidJavaObject aObj;

    public RewardVideo(string walletElementName)
    {
        aObj = new AndroidJavaObject("com.vmax.unity.plugin.android.RewardVideoPlugin", walletElementName);
    }

    public void setDelegate()
    {
        aObj.Call("setDelegate");
    }

    public void setCallbackHandlerName(string callbackHandlerName)
    {
        aObj.Call("setCallbackHandlerName", callbackHandlerName);
    }

    public void setPrePopupEnabled(bool enabled)
    {
        aObj.Call("setPrePopupEnabled", enabled);
    }
    public void setPostPopupEnabled(bool enabled)
    {
        aObj.Call("setPostPopupEnabled", enabled);
    }
    public void setNoFillPopupEnabled(bool enabled)
    {
        aObj.Call("setNoFillPopupEnabled", enabled);
    }
    public void setImpressionCapPopupEnabled(bool enabled)
    {
        aObj.Call("setImpressionCapPopupEnabled", enabled);
    }
    public void setAdInterruptedPopup(bool enabled)
    {
        aObj.Call("setAdInterruptedPopup", enabled);
    }
}
