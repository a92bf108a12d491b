/*
 * Shows the game-over screen and talks to the Android activity through JNI. Start takes the
 * AudioSource and RidderGlobalVar component from the shared GlobalOb, attaches to the JVM, caches
 * global references to the activity and its class, then requests an ad. OnGUI redraws the run's
 * numbers as digit sprites on each GUI event, scaled by the global width and height factors, and
 * handles the replay, submit and menu buttons. Each JNI helper looks up its Java method on every
 * call and calls it only when the activity is an instance of the cached class.
 */
using UnityEngine;
using System;

public class SkaterOver : MonoBehaviour {
    public GUISkin mGUISkin;
    private float mStartPos = 260;
    private float mDis = 10;

    private AudioSource audio;

    private RidderGlobalVar GlobalScript;

    private IntPtr obj_Activity;

    private IntPtr cls_OurAppNameActivityClass;

    void Start () {
        mStartPos = Screen.width / 2 - (3 * (140 + mDis) / 2);
        GameObject globalOb = GameObject.Find("GlobalOb");
        audio = globalOb.GetComponent<AudioSource>();
        GlobalScript = globalOb.GetComponent<RidderGlobalVar>();

        // JNI calls need this thread attached to the JVM, and InitAndroidCall must run before
        // CallGoAd because it fills both references that CallGoAd uses.
        AndroidJNI.AttachCurrentThread();
        InitAndroidCall();
        CallGoAd();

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

    void CallGoAd()
    {
        IntPtr method_GoGameAd = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "GoGameAd", "(I)V");
        if(AndroidJNI.IsInstanceOf(obj_Activity,cls_OurAppNameActivityClass))
        {
            jvalue[] jParams = new jvalue[1];
            jParams[0].i = 0;
            AndroidJNI.CallVoidMethod(obj_Activity,method_GoGameAd,jParams);
        }
    }

    void InitAndroidCall()
    {
        IntPtr cls_UnityPlayerEx = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");
        IntPtr fid_Activity = AndroidJNI.GetStaticFieldID(cls_UnityPlayerEx, "currentActivity", "Landroid/app/Activity;");
        // NewGlobalRef keeps both references valid after this method returns, whereas the local
        // references from FindClass and GetStaticObjectField expire with the JNI frame.
        obj_Activity = AndroidJNI.NewGlobalRef(AndroidJNI.GetStaticObjectField(cls_UnityPlayerEx, fid_Activity));
        cls_OurAppNameActivityClass = AndroidJNI.NewGlobalRef(AndroidJNI.FindClass("com/eltania/game/riderhero/UnityActive"));

    }

    void SubmitData(int Score,int Num)
    {
        IntPtr method_submitscore = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "submitscore", "(II)V");
        if(AndroidJNI.IsInstanceOf(obj_Activity,cls_OurAppNameActivityClass))
        {
            jvalue[] jParams = new jvalue[2];
            jParams[0].i = Score;
            jParams[1].i = Num;
            AndroidJNI.CallVoidMethod(obj_Activity,method_submitscore,jParams);
        }

    }

    bool ShowRateDlg(int Score)
    {
        bool bShow = false;
        // Returns the Java method's boolean result, or false when the class check fails, and the
        // menu button then goes on to leave the screen.
        IntPtr method_RateDlg = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "StartRateDlg", "(I)Z");
        if(AndroidJNI.IsInstanceOf(obj_Activity,cls_OurAppNameActivityClass))
        {
            jvalue[] jParams = new jvalue[1];
            jParams[0].i = Score;
            bShow = AndroidJNI.CallBooleanMethod(obj_Activity,method_RateDlg,jParams);
        }
        return bShow;
    }

    void Update () {
        
    }

    void OnGUI() {
        GUI.skin = mGUISkin;
        GUI.Box(new Rect(0,0,Screen.width,Screen.height),"","GameOVer");

        int source = GlobalScript.GetDistance();
        // Distance is drawn left-aligned from x = 565 scaled, most significant digit first. For
        // 305, i = 7 to 3 give quotient 0 and draw nothing, i = 2 gives 3 and sets bNotZero, then
        // 30 and 305 draw 0 and 5. A value of 0 still draws a single 0 through the i == 0 case.
        float xliner  = 565 * GlobalScript.GetWbili();
        bool bNotZero = false;
        for (int i = 7; i >= 0; --i) {
            int Num = source / (int)Math.Pow(10,i);
            if(!bNotZero && Num != 0)
            {
                bNotZero = true;
            }
            if(Num != 0 || bNotZero ||(i == 0))
            {

                // The style name is Num2 followed by the digit, so each digit is its own skin
                // style.
                GUI.Label(new Rect(xliner,150 * GlobalScript.GetHbili(),20 * GlobalScript.GetWbili(),26 * GlobalScript.GetHbili()),"","Num2"+Num%10);
                xliner += 20 * GlobalScript.GetWbili();
            }

            }

        source = GlobalScript.GetGoldCoin();
        // Coins are drawn right-aligned, ending at x = 300 scaled, with the least significant
        // digit first. The quotient stays nonzero up to the top digit, so inner zeros still draw:
        // for 105 the quotients are 105, 10, 1, then 0 stops drawing.
        xliner  = 300 * GlobalScript.GetWbili();
        bNotZero = false;
        for (int i = 0; i < 8; ++i) {
            int Num = source / (int)Math.Pow(10,i);
            if(Num != 0 || (i == 0))
            {
                GUI.Label(new Rect(xliner,150 * GlobalScript.GetHbili(),20 * GlobalScript.GetWbili(),26 * GlobalScript.GetHbili()),"","Num2"+Num%10);
                xliner -= 20 * GlobalScript.GetWbili();
            }

        }

        // Same right-to-left layout as the coins, on the lower row at y = 240 scaled.
        source = GlobalScript.GetScore();
        xliner  = 300 * GlobalScript.GetWbili();
        bNotZero = false;
        for (int i = 0; i < 8; ++i) {
            int Num = source / (int)Math.Pow(10,i);
            if(Num != 0 || (i == 0))
            {
                GUI.Label(new Rect(xliner,240 * GlobalScript.GetHbili(),20 * GlobalScript.GetWbili(),26 * GlobalScript.GetHbili()),"","Num2"+Num%10);
                xliner -= 20 * GlobalScript.GetWbili();
            }

        }
        // Mirrors the distance layout on the lower row.
        source = GlobalScript.GetStoreScore();
        xliner  = 565 * GlobalScript.GetWbili();
        bNotZero = false;
        for (int i = 7; i >= 0; --i) {
            int Num = source / (int)Math.Pow(10,i);
            if(!bNotZero && Num != 0)
            {
                bNotZero = true;
            }
            if(Num != 0 || bNotZero ||(i == 0))
            {
                GUI.Label(new Rect(xliner,240 * GlobalScript.GetHbili(),20 * GlobalScript.GetWbili(),26 * GlobalScript.GetHbili()),"","Num2"+Num%10);
                xliner += 20 * GlobalScript.GetWbili();
            }

        }

        // Three 140-wide buttons sit at centre offsets -220, -70 and +80 with 10-unit gaps, lifted
        // 58 scaled units plus the ad height above the bottom edge.
        if (GUI.Button (new Rect (Screen.width/2-70*GlobalScript.GetWbili(), Screen.height-58*GlobalScript.GetHbili()-GlobalScript.getAdHeight(), 140*GlobalScript.GetWbili(), 43*GlobalScript.GetHbili()), "", "again"))
        {
            audio.Play();
            DisplayAd(false);
            Application.LoadLevel(2);
        }


        if (GUI.Button (new Rect (Screen.width/2-220*GlobalScript.GetWbili(), Screen.height-58*GlobalScript.GetHbili()-GlobalScript.getAdHeight(), 140*GlobalScript.GetWbili(), 43*GlobalScript.GetHbili()), "", "submit")){
            audio.Play();
            // Sends the best score and the coin count, not this run's score.
            SubmitData(GlobalScript.GetBestScore(),GlobalScript.GetGoldCoin());
        }

        if (GUI.Button (new Rect (Screen.width/2+80*GlobalScript.GetWbili(), Screen.height-58*GlobalScript.GetHbili()-GlobalScript.getAdHeight(), 140*GlobalScript.GetWbili(), 43*GlobalScript.GetHbili()), "", "menu"))
        {
            audio.Play();
            // Leaves only when the rate dialog reports that it was not shown; otherwise this
            // screen stays up.
            if(!ShowRateDlg(GlobalScript.GetScore()))
            {
                DisplayAd(false);
                // Removes the shared GlobalOb, with its audio and state, before scene 0 loads.
                Destroy(GameObject.Find("GlobalOb"));
                Application.LoadLevel(0);
            }
            }
    }
}
