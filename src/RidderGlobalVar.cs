using UnityEngine;
using System;

/// <summary>
/// The global object on "GlobalOb": the ad size and layout scale that the title works out, the
/// music and sound switches, and this run's distance, coins and score beside the best score.
/// </summary>
public class RidderGlobalVar : MonoBehaviour {
    private int mAdWidth;
    private int mAdHeight;
    private float mWbili;
    private float mHbili;
    private int mGoldCoin;
    private int mDistance;

    void Awake()
    {
        // Made by the title and kept through the ride and game over, whose menu destroys it.
        DontDestroyOnLoad(gameObject);
    }

    public void SetAdWidth(int nWidth)
    {
        mAdWidth = nWidth;
    }

    public void SetAdHeight(int nHeight)
    {
        mAdHeight = nHeight;
    }

    public int getAdHeight()
    {
        return mAdHeight;
    }

    public void SetWbili(float fWbili)
    {
        mWbili = fWbili;
    }

    public float GetWbili()
    {
        return mWbili;
    }

    public void SetHbili(float fHbili)
    {
        mHbili = fHbili;
    }

    public float GetHbili()
    {
        return mHbili;
    }

    // The switches are 1 on and 0 off, on at first, and kept in PlayerPrefs so that they outlast
    // this object.
    public int GetMusic()
    {
        return PlayerPrefs.GetInt("Music", 1);
    }

    public void SetMusic(int nMusic)
    {
        PlayerPrefs.SetInt("Music", nMusic);
    }

    public int GetSound()
    {
        return PlayerPrefs.GetInt("Sound", 1);
    }

    public void SetSound(int nSound)
    {
        PlayerPrefs.SetInt("Sound", nSound);
    }

    public void ClearGoldCoin()
    {
        mGoldCoin = 0;
    }

    public void AddGoldCoin(int nCount)
    {
        mGoldCoin += nCount;
    }

    public int GetGoldCoin()
    {
        return mGoldCoin;
    }

    public void SetDistance(int nDistance)
    {
        mDistance = nDistance;
    }

    public int GetDistance()
    {
        return mDistance;
    }

    public int GetScore()
    {
        return mDistance + mGoldCoin;
    }

    /// <summary>
    /// The best score kept in PlayerPrefs, raised to this run's score when the run beats it.
    /// </summary>
    public int GetStoreScore()
    {
        if(GetScore() > PlayerPrefs.GetInt("BestScore", 0))
        {
            PlayerPrefs.SetInt("BestScore", GetScore());
        }
        return PlayerPrefs.GetInt("BestScore", 0);
    }

    public int GetBestScore()
    {
        return Math.Max(GetScore(), PlayerPrefs.GetInt("BestScore", 0));
    }
}
