/*
 * Runs the start menu. Start derives screen-scaling factors and ad dimensions and stores them in
 * the RidderGlobalVar component on GlobalOb, then attaches to the JVM, caches references to the
 * Android activity and its class, and asks it to show the start ad. OnGUI draws the background and
 * the buttons on each GUI event, scaled by those factors; they start play, open scores or more
 * games, and flip the music and sound flags in the global component. Each JNI helper looks up its
 * Java method on every call and calls it only when the activity is an instance of the cached
 * class.
 */
using UnityEngine;
using System;

public class StartGame : MonoBehaviour {
    public GUISkin mGUISkin;
    private float mStartPos = 260;
    private float mDis = 50;

    public Camera cam;
    private AudioSource audio;

    private string sLine = "";

    private IntPtr obj_Activity;

    private IntPtr cls_OurAppNameActivityClass;

    /// <summary>
    /// Public, but Start replaces any inspector value with the component found on GlobalOb.
    /// </summary>
    public RidderGlobalVar GlobalScript;
    void PlayPressSound()
    {
        // Skips playback while a press sound is still playing, so quick presses don't restart it.
        if(!audio.isPlaying)
        {
            audio.Play();
        }
    }

    void Start () {
        GameObject globalOb = GameObject.Find("GlobalOb");
        audio = globalOb.GetComponent<AudioSource>();

        GlobalScript = globalOb.GetComponent<RidderGlobalVar>();
        // A 320 by 50 banner is scaled by height over 320, so the width equals the screen height:
        // at 720 pixels tall this gives 720 by 112, with 112.5 truncated.
        GlobalScript.SetAdWidth((int)(320f * (Screen.height/320f)));
        GlobalScript.SetAdHeight((int)(50f * (Screen.height/320f)));
        // Factors relative to an 854 by 480 layout; at 1280 by 720 they are about 1.499 and 1.5.
        // They are set before CallAdDisplay and OnGUI read them.
        GlobalScript.SetWbili(Screen.width/854f);
        GlobalScript.SetHbili(Screen.height/480f);
        // CallAdDisplay needs both cached references, so the attach and InitAndroidCall come
        // first.
        AndroidJNI.AttachCurrentThread();
        InitAndroidCall();
        CallAdDisplay();

    }

    void InitAndroidCall()
    {
        IntPtr cls_UnityPlayerEx = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        IntPtr fid_Activity = AndroidJNI.GetStaticFieldID(cls_UnityPlayerEx, "currentActivity", "Landroid/app/Activity;");
        // Global references stay valid after this method returns, unlike the local ones from the
        // lookups.
        obj_Activity = AndroidJNI.NewGlobalRef(AndroidJNI.GetStaticObjectField(cls_UnityPlayerEx, fid_Activity));
        cls_OurAppNameActivityClass = AndroidJNI.NewGlobalRef(AndroidJNI.FindClass("com/eltania/game/riderhero/UnityActive"));

    }

    void DisplayAd(bool bdis)
    {
        IntPtr method_DisplayAd = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "SetAd", "(Z)V");
        if(AndroidJNI.IsInstanceOf(obj_Activity,cls_OurAppNameActivityClass))
        {
            jvalue[] jParams = new jvalue[1];
            jParams[0].z = bdis;
            AndroidJNI.CallVoidMethod(obj_Activity,method_DisplayAd,jParams);
        }
    }

    /// <summary>
    /// Returns the activity's ad width, or 0 when the class check fails.
    /// </summary>
    int GetAdWidth()
    {
        int nWidth = 0;
        IntPtr method_GetAdWidth = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "GetAdWidth", "()I");
        if(AndroidJNI.IsInstanceOf(obj_Activity,cls_OurAppNameActivityClass))
        {
            jvalue[] jParams = new jvalue[1];
            nWidth = AndroidJNI.CallIntMethod(obj_Activity,method_GetAdWidth,jParams);
        }
        return nWidth;
    }

    int GetAdHeight()
    {
        int nHeight = 0;
        IntPtr method_GetAdHeight = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "GetAdHeight", "()I");
        if(AndroidJNI.IsInstanceOf(obj_Activity,cls_OurAppNameActivityClass))
        {
            jvalue[] jParams = new jvalue[1];
            nHeight = AndroidJNI.CallIntMethod(obj_Activity,method_GetAdHeight,jParams);
        }
        return nHeight;
    }

    void CallAdDisplay()
    {  
        IntPtr method_StartGameAd = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "StartGameAd", "(I)V");
        if(AndroidJNI.IsInstanceOf(obj_Activity,cls_OurAppNameActivityClass))
        {
            jvalue[] jParams = new jvalue[1];
            // Passes the height left below the menu block: the screen height minus half the
            // height, 160 scaled units and the ad height. At 720 tall, with factor 1.5 and an ad
            // height of 112, this is 720 - (360 + 240 + 112) = 8.
            jParams[0].i = Screen.height - (int)(Screen.height/2 + 160*GlobalScript.GetHbili() + GlobalScript.getAdHeight());
            AndroidJNI.CallVoidMethod(obj_Activity,method_StartGameAd,jParams);
        }
    }
    void CallAdSplash()
    {  
        IntPtr method_adsplashActivty = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "adsplashActivty", "()V");
        if(AndroidJNI.IsInstanceOf(obj_Activity,cls_OurAppNameActivityClass))
        {
            jvalue[] jParams = new jvalue[1];
            AndroidJNI.CallVoidMethod(obj_Activity,method_adsplashActivty,jParams);
        }
    }

    /// <summary>
    /// Returns the activity's GetExit value, or 0 when the class check fails.
    /// </summary>
    int  getExit()
    {
        int nExit = 0;
        IntPtr method_GetExit = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "GetExit", "()I");
        if(AndroidJNI.IsInstanceOf(obj_Activity,cls_OurAppNameActivityClass))
        {
            jvalue[] jParams = new jvalue[1];
            nExit = AndroidJNI.CallIntMethod(obj_Activity,method_GetExit,jParams);
        }
        return nExit;
    }

    void CallScoreActivity()
    {
        IntPtr method_scoreActivty = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "scoreActivty", "()V");
        if(AndroidJNI.IsInstanceOf(obj_Activity,cls_OurAppNameActivityClass))
        {
            jvalue[] jParams = new jvalue[1];
            AndroidJNI.CallVoidMethod(obj_Activity,method_scoreActivty,jParams);
        }
    }

    void CallSetActivity()
    {
        IntPtr method_SetActivty = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "SetActivty", "()V");
        if(AndroidJNI.IsInstanceOf(obj_Activity,cls_OurAppNameActivityClass))
        {
            jvalue[] jParams = new jvalue[1];
            AndroidJNI.CallVoidMethod(obj_Activity,method_SetActivty,jParams);
        }
    }

    void CallMoreActivity()
    {
        IntPtr method_gaShowMoreGame = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "gaShowMoreGame", "()V");
        if(AndroidJNI.IsInstanceOf(obj_Activity,cls_OurAppNameActivityClass))
        {
            jvalue[] jParams = new jvalue[1];
            AndroidJNI.CallVoidMethod(obj_Activity,method_gaShowMoreGame,jParams);
        }
    }


    void Update () {
        if(Application.platform == RuntimePlatform.Android)
        {
            // Back maps to Escape on Android, and here it opens the splash ad. It is read here, once
            // a frame, and not in OnGUI, which runs for each GUI event.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                CallAdSplash();
            }
        }
    }

    void OnGUI() {
        GUI.skin = mGUISkin;
        GUI.Box(new Rect(0,0,Screen.width,Screen.height),"","StartBg");
        // GUI.Button returns true on the event that completes a click; the ad is hidden before
        // scene 1 loads.
        if (GUI.Button (new Rect (Screen.width / 2 + 30 * GlobalScript.GetWbili(), Screen.height / 2 - 30 * GlobalScript.GetHbili(), 260 * GlobalScript.GetWbili(), 80 * GlobalScript.GetHbili()), "", "BStart"))
        {
            PlayPressSound();
            DisplayAd(false);
            Application.LoadLevel(1);
        }
 
        // The score, music and sound buttons share a row 80 scaled units below centre, 120 units
        // apart, starting 10 units right of centre.
        if (GUI.Button (new Rect (Screen.width / 2 + 10*GlobalScript.GetWbili(), Screen.height / 2 + 80*GlobalScript.GetHbili(), 65*GlobalScript.GetWbili(), 65*GlobalScript.GetHbili()), "", "BScore"))
        {
            PlayPressSound();
            CallScoreActivity();
        }
        // música
        if (GlobalScript.GetMusic()==1)
        {
            // Only the values 1 and 0 draw a toggle, so any other value leaves no button. Each
            // press writes the opposite value, and the next GUI event draws the other style.
            if (GUI.Button (new Rect (Screen.width / 2 + 130 * GlobalScript.GetWbili(), Screen.height / 2 + 80 * GlobalScript.GetHbili(), 65 * GlobalScript.GetWbili(), 65 * GlobalScript.GetHbili()), "", "BMusicOn"))
            {
                PlayPressSound();
                GlobalScript.SetMusic(0);
            }
        }
        else if (GlobalScript.GetMusic()==0)
        {
            if (GUI.Button (new Rect (Screen.width / 2 + 130 * GlobalScript.GetWbili(), Screen.height / 2 + 80 * GlobalScript.GetHbili(), 65 * GlobalScript.GetWbili(), 65 * GlobalScript.GetHbili()), "", "BMusicOff"))
            {
                PlayPressSound();
                GlobalScript.SetMusic(1);
            }
        }
        // som
        if (GlobalScript.GetSound()==1)
        {
            // Same toggle pattern as music, 120 scaled units further right.
            if (GUI.Button (new Rect (Screen.width / 2+ 250 * GlobalScript.GetWbili(), Screen.height / 2 + 80 * GlobalScript.GetHbili(), 65 * GlobalScript.GetWbili(), 65 * GlobalScript.GetHbili()), "", "BSoundOn"))
            {
                PlayPressSound();
                GlobalScript.SetSound(0);
            }
        }
        else if (GlobalScript.GetSound()==0)
        {
            if (GUI.Button (new Rect (Screen.width / 2+ 250 * GlobalScript.GetWbili(), Screen.height / 2 + 80 * GlobalScript.GetHbili(), 65 * GlobalScript.GetWbili(), 65 * GlobalScript.GetHbili()), "", "BSoundOff"))
            {
                PlayPressSound();
                GlobalScript.SetSound(1);
            }
        }

        // Anchored to the bottom-left corner rather than to the centre like the other buttons.
        if (GUI.Button (new Rect (0, Screen.height - 145 * GlobalScript.GetHbili(), 180 * GlobalScript.GetWbili(), 145 * GlobalScript.GetHbili()), "", "BMore"))
        {
            PlayPressSound();
            CallMoreActivity();
        }

    }
}
