// Stand-in for the Android activity that hosts the game, reached through AndroidJNI: UnityPlayer's
// currentActivity is an UnityActive. Its ad, score-board and rating services are not rebuilt: each
// call is logged with its arguments.
using UnityEngine;

public class UnityPlayer
{
    public static UnityActive currentActivity = new UnityActive();
}

public class UnityActive
{
    private bool mRateDlg;

    // Only a test's own call makes StartRateDlg answer that a rating dialog was shown.
    public void SetRateDlg(bool bShow)
    {
        mRateDlg = bShow;
    }

    private static string Str(bool value)
    {
        return value ? "true" : "false";
    }

    public void SetAd(bool bShow)
    {
        Engine.Log("SetAd(" + Str(bShow) + ")");
    }

    public void StartGameAd(int nOffset)
    {
        Engine.Log("StartGameAd(" + nOffset + ")");
    }

    public void PlayGameAd(bool bLoad, bool bVisible)
    {
        Engine.Log("PlayGameAd(" + Str(bLoad) + ", " + Str(bVisible) + ")");
    }

    public void PlayPauseAd(int nOffset)
    {
        Engine.Log("PlayPauseAd(" + nOffset + ")");
    }

    public void GoGameAd(int nOffset)
    {
        Engine.Log("GoGameAd(" + nOffset + ")");
    }

    public void adsplashActivty()
    {
        Engine.Log("adsplashActivty()");
    }

    public void scoreActivty()
    {
        Engine.Log("scoreActivty()");
    }

    public void gaShowMoreGame()
    {
        Engine.Log("gaShowMoreGame()");
    }

    public void submitscore(int nScore, int nCoins)
    {
        Engine.Log("submitscore(" + nScore + ", " + nCoins + ")");
    }

    public bool StartRateDlg(int nScore)
    {
        Engine.Log("StartRateDlg(" + nScore + ")");
        return mRateDlg;
    }
}
