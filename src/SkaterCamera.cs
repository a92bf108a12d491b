/*
 * Keeps the camera on the rider and draws the in-game HUD with Unity's immediate-mode GUI: a pause
 * button, a face picked from SkaterControl.GetFaceState, an eight-digit distance, a five-digit
 * coin count, and fire and jump controls. Start caches the Android Activity and a Java class
 * through JNI, and InitAndroidCall must run before the ad helpers, which call Java methods on that
 * Activity by name and signature. While running, OnGUI flips the Java SetAd call on and off on a
 * timer. Pausing freezes the rider's rigidbody, and input reaches the rider as "BtnFore" and
 * "BtmJump" messages.
 */
using UnityEngine;
using System;

public class SkaterCamera : MonoBehaviour 
{
	
	/// <summary>
	/// PAUSE stops the ad timer from being checked and makes OnGUI draw the pause panel over the
	/// HUD.
	/// </summary>
	public enum GameState
	{
		RUN,
		PAUSE,
	}
	
	public GUISkin mGUISkin;
	public Camera cam;
	
	private GameObject mRole;
	private bool bfire;
	private bool bjump;
	private bool bEnableMultiTouch;
	/// <summary>
	/// mJumpState records whether the jump zone was held on the previous GUI pass, so a held touch
	/// sends "BtmJump" only once per press.
	/// </summary>
	private bool mJumpState;
	
	/// <summary>
	/// Camera x at which the distance reads zero.
	/// </summary>
	private float mStartPos;
	/// <summary>
	/// bDisplay is true while the SetAd(true) phase lasts. mStartDisTime is the time of the last
	/// toggle. mDisTime (10 s) is how long the shown phase lasts and mDisableTime (15 s) how long
	/// the hidden phase lasts.
	/// </summary>
	private bool bDisplay;
	private float mStartDisTime;
	private float mDisTime=10;
	private float mDisableTime=15;
	private bool bCall;
	
	private int mGoldCount=78;
	
	private RidderGlobalVar GlobalScript;
	private SkaterControl SkaterScript;
	
	public GameState mGameState;
	
	/// <summary>
	/// Both handles are JNI global references made in InitAndroidCall, so they stay valid across
	/// frames and later calls.
	/// </summary>
	private IntPtr obj_Activity;	
	IntPtr cls_OurAppNameActivityClass;
	
	// Use this for initialization
			

	void Start () 
	{ 
			// The JNI calls below need the current thread attached to the Java VM.
			AndroidJNI.AttachCurrentThread();
			InitAndroidCall();
      //Display ad
			CallPlayAd(true,false);
			
			
			// Starts the hidden phase, so the first SetAd(true) comes about 15 s into running
			// play.
			mStartDisTime=Time.time;
			
			GameObject globalOb = GameObject.Find("GlobalOb");		
			GlobalScript = globalOb.GetComponent<RidderGlobalVar>();	
			GlobalScript.ClearGoldCoin();
			
			mRole = GameObject.Find("Role");
			SkaterScript = mRole.GetComponent<SkaterControl>();
			
			// Same expression Update uses for camera x, so distance is the rider's x displacement
			// since Start. Example: rider at x=100, width 800 gives 300; rider at 1100 puts the
			// camera at 1300, distance 1000.
			mStartPos=mRole.transform.position.x+Screen.width/4;
			
			mGameState=GameState.RUN;

	}

  /// <summary>
  /// Looks up the Java method SetAd(boolean) on every call and invokes it only if the cached
  /// Activity is an instance of the cached class; otherwise nothing happens.
  /// </summary>
  public void DisplayAd(bool bdis)
{
			IntPtr method_Display = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "SetAd", "(Z)V");  
			if(AndroidJNI.IsInstanceOf(obj_Activity, cls_OurAppNameActivityClass))  
			{  
				AndroidJNI.CallVoidMethod(obj_Activity, method_Display, new jvalue[1] { new jvalue { z = bdis } });  
			}  
}
  /// <summary>
  /// Passes one int, 270 scaled by GetHbili and truncated; for example 1.5 gives 405.
  /// </summary>
  public void CallPlayPauseAd()
{
			IntPtr method_PlayPauseAd = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "PlayPauseAd", "(I)V");  
			if(AndroidJNI.IsInstanceOf(obj_Activity, cls_OurAppNameActivityClass))  
			{  
				AndroidJNI.CallVoidMethod(obj_Activity, method_PlayPauseAd, new jvalue[1] { new jvalue { i = (int)(270*GlobalScript.GetHbili()) } });  
			}  
}
	/// <summary>
	/// Calls the Java PlayGameAd with two booleans, load and visible, under the same instance
	/// check.
	/// </summary>
	private void CallPlayAd(bool bload,bool bvisible)
{
			IntPtr method_Start = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "PlayGameAd", "(ZZ)V");  
			if(AndroidJNI.IsInstanceOf(obj_Activity, cls_OurAppNameActivityClass))  
			{  
				AndroidJNI.CallVoidMethod(obj_Activity, method_Start, new jvalue[2] { new jvalue { z = bload }, new jvalue { z = bvisible } });  
			}  
}
	
	/// <summary>
	/// Calls the no-argument Java SetActivty under the same instance check.
	/// </summary>
	private void CallSetActivity()
{
			IntPtr method_SetActivty = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "SetActivty", "()V");  
			if(AndroidJNI.IsInstanceOf(obj_Activity, cls_OurAppNameActivityClass))  
			{  
				AndroidJNI.CallVoidMethod(obj_Activity, method_SetActivty, new jvalue[1]);  
			}  
}
	 /// <summary>
	 /// Returns the boolean from Java StartRateDlg(int), or false when the instance check fails.
	 /// </summary>
	 private bool ShowRateDlg(int Score)
{
			 bool method_res=false;
			IntPtr method_RateDlg = AndroidJNI.GetMethodID(cls_OurAppNameActivityClass, "StartRateDlg", "(I)Z");  
			if(AndroidJNI.IsInstanceOf(obj_Activity, cls_OurAppNameActivityClass))  
			{  
				method_res=AndroidJNI.CallBooleanMethod(obj_Activity, method_RateDlg, new jvalue[1] { new jvalue { i = Score  } });  
			} 
			
			return method_res;
}

	 /// <summary>
	 /// Reads UnityPlayer's static currentActivity field and looks up the app's Java class, then
	 /// wraps both in global refs.
	 /// </summary>
	 void InitAndroidCall()
{
			IntPtr class_Player = AndroidJNI.FindClass("com/unity3d/player/UnityPlayer");  
			IntPtr field = AndroidJNI.GetStaticFieldID(class_Player, "currentActivity", "Landroid/app/Activity;");  
			obj_Activity = AndroidJNI.NewGlobalRef(AndroidJNI.GetStaticObjectField(class_Player, field));  
			cls_OurAppNameActivityClass = AndroidJNI.NewGlobalRef(AndroidJNI.FindClass("com/eltania/game/riderhero/UnityActive"));
}
	
	// Update is called once per frame
	
	void Update () 
	{
		// While the rider is dead, only x is followed and the camera's y stays put, so the falling
		// rider drops out of view. SkaterControl.CheckRoleDead measures the fall against this
		// camera's y.
		if(SkaterScript.getState()==SkaterControl.RoleState.DEAD || SkaterScript.getState()==SkaterControl.RoleState.DEADOVER)
		{
			transform.position=new Vector3(mRole.transform.position.x+Screen.width/4,transform.position.y,transform.position.z);	
		}
		else
		{
			// Alive: both axes follow the rider, with a fixed vertical offset.
			transform.position=new Vector3(mRole.transform.position.x+Screen.width/4,mRole.transform.position.y+25.29421f,transform.position.z);
		}
		
		if(Application.platform==RuntimePlatform.Android)
		{
			// On Android the Escape (back) key pauses the same way as the on-screen Pause button.
			// It is read here, once a frame, and not in OnGUI, which runs for each GUI event.
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				// Kinematic stops physics from moving the rider while paused; Resume clears it.
				mRole.rigidbody.isKinematic=true;
				mGameState=GameState.PAUSE;
				CallPlayPauseAd();
				
				bCall=false;
			}
		}
	}
	
	void OnGUI()
	{
		// The skin must be set first, because every control below looks up its style by name
		// ("Pause", "Num0" to "Num9" and so on).
		GUI.skin = mGUISkin;
		
		if(GUI.Button(new Rect(0*GlobalScript.GetHbili(),0*GlobalScript.GetHbili(),90f*GlobalScript.GetHbili(),90f*GlobalScript.GetHbili()),string.Empty,"Pause"))
		{
			mRole.rigidbody.isKinematic=true;
			mGameState=GameState.PAUSE;
			CallPlayPauseAd();
			
			bCall=false;
		}
		
		// Codes 0 to 3 pick a style; any other value draws no face.
		int nFace=SkaterScript.GetFaceState();
		if(nFace==0)
		{
			GUI.Label(new Rect(80*GlobalScript.GetHbili(),0,75f*GlobalScript.GetHbili(),85f*GlobalScript.GetHbili()),string.Empty,"NormalFace");
		}
		else if(nFace==1)
		{
			GUI.Label(new Rect(80*GlobalScript.GetHbili(),0,75f*GlobalScript.GetHbili(),85f*GlobalScript.GetHbili()),string.Empty,"HappyFace");
		}
		else if(nFace==2)
		{
			GUI.Label(new Rect(80*GlobalScript.GetHbili(),0,75f*GlobalScript.GetHbili(),85f*GlobalScript.GetHbili()),string.Empty,"AngryFace");
		}		
		else if(nFace==3)
		{
			GUI.Label(new Rect(80*GlobalScript.GetHbili(),0,75f*GlobalScript.GetHbili(),85f*GlobalScript.GetHbili()),string.Empty,"SadFace");
		}
		
		// The cast truncates; the value is also stored globally through SetDistance.
		int nDistance=(int)(transform.position.x-mStartPos);
		GlobalScript.SetDistance(nDistance);
		
		float w_start=155*GlobalScript.GetHbili();
		
		// Digit i is (n / 10^i) % 10, drawn at slot 8-i, so the ones digit sits rightmost and
		// leading zeros show. Example: 1234 draws 00001234, and digits past the eighth are
		// dropped.
		for(int i=0;i<8; i++)
		{			
			int outdistance=nDistance/(int)Math.Pow(10,i);
			GUI.Label(new Rect(w_start+(8-i)*20*GlobalScript.GetHbili(),30*GlobalScript.GetHbili(),20f*GlobalScript.GetHbili(),30f*GlobalScript.GetHbili()),string.Empty,"Num"+outdistance%10);	
		}
		
		if(mGameState!=GameState.PAUSE)
		{
			// While SetAd(true) is in effect, the coin row is moved down by getAdHeight().
			if(bDisplay)
			{
				w_start=Screen.width-150f*GlobalScript.GetHbili();
				mGoldCount=GlobalScript.GetGoldCoin();
				for(int i=0;i<5;i++)
				{			
					int outcount=mGoldCount/(int)Math.Pow(10,i);
					GUI.Label(new Rect(w_start+(5-i+1)*20*GlobalScript.GetHbili(),10*GlobalScript.GetHbili()+GlobalScript.getAdHeight(),20f*GlobalScript.GetHbili(),30f*GlobalScript.GetHbili()),string.Empty,"Num"+outcount%10);	
				}
				
				GUI.Label(new Rect(Screen.width-150f*GlobalScript.GetHbili(),GlobalScript.getAdHeight(),35f*GlobalScript.GetWbili(),42f*GlobalScript.GetHbili()),string.Empty,"SmallCoin");	
				
				// After 10 s shown, hide and restart the timer.
				if(mStartDisTime+mDisTime<Time.time)
				{
					bDisplay=false;
					mStartDisTime=Time.time;
					DisplayAd(bDisplay);
				}
			}
			else
			{
				w_start=Screen.width-150f*GlobalScript.GetHbili();
				mGoldCount=GlobalScript.GetGoldCoin();
				for(int i=0;i<5;i++)
				{			
					int outcount=mGoldCount/(int)Math.Pow(10,i);
					GUI.Label(new Rect(w_start+(5-i+1)*20*GlobalScript.GetHbili(),30*GlobalScript.GetHbili(),20f*GlobalScript.GetHbili(),30f*GlobalScript.GetHbili()),string.Empty,"Num"+outcount%10);	
				}
				
				GUI.Label(new Rect(Screen.width-150f*GlobalScript.GetHbili(),20*GlobalScript.GetHbili(),35f*GlobalScript.GetWbili(),42f*GlobalScript.GetHbili()),string.Empty,"SmallCoin");	
				
				// After 15 s hidden, show again.
				if(mStartDisTime+mDisableTime<Time.time)
				{
					bDisplay=true;
					mStartDisTime=Time.time;
					
					if(!bCall)
					{
						DisplayAd(bDisplay);
						bCall=true;
					}
					else
					{
						DisplayAd(bDisplay);
					}
				}
			}
		}
		else
		{
				// Paused: same layout as the hidden phase, and the timer is not checked.
				// mStartDisTime keeps aging, so a toggle can fire right after resuming.
				w_start=Screen.width-150f*GlobalScript.GetHbili();
				mGoldCount=GlobalScript.GetGoldCoin();
				for(int i=0;i<5;i++)
				{			
					int outcount=mGoldCount/(int)Math.Pow(10,i);
					GUI.Label(new Rect(w_start+(5-i+1)*20*GlobalScript.GetHbili(),30*GlobalScript.GetHbili(),20f*GlobalScript.GetHbili(),30f*GlobalScript.GetHbili()),string.Empty,"Num"+outcount%10);	
				}
				GUI.Label(new Rect(Screen.width-150f*GlobalScript.GetHbili(),20*GlobalScript.GetHbili(),35f*GlobalScript.GetWbili(),42f*GlobalScript.GetHbili()),string.Empty,"SmallCoin");	
		}
		
		// Without multi-touch, GUI buttons act on click. With it, raw touches are polled on every
		// pass, so fire and jump can be held together.
		if(!Input.multiTouchEnabled)
		{
			if(GUI.Button(new Rect(Screen.width/14,Screen.height-135f*GlobalScript.GetHbili(),130f*GlobalScript.GetHbili(),130f*GlobalScript.GetHbili()),string.Empty,"fire"))
			{
				// SendMessage reaches SkaterControl's private BtnFore and BtmJump by name.
				mRole.SendMessage("BtnFore");
			}
			
			if(GUI.Button(new Rect(Screen.width*13/14-130f*GlobalScript.GetHbili(),Screen.height-135f*GlobalScript.GetHbili(),130f*GlobalScript.GetHbili(),130f*GlobalScript.GetHbili()),string.Empty,"jump"))
			{
				mRole.SendMessage("BtmJump");
			}
		}
		else
		{
			
			// Cleared on every pass so that lifting a finger releases the button.
			bfire=false;
			bjump=false;
			foreach(Touch tch in Input.touches)
			{
				// Touch y grows upward, while fromTop measures from the top, so only touches in the
				// lower 8/14 of the screen count.
				float fromTop=Screen.height-tch.position.y;
				// Fire zone is x in [w/14, 6w/14] and jump zone is x in [8w/14, w], with a dead
				// strip between; integer division applies. Example: w=1400 gives fire 100–600 and
				// jump 800–1400.
				if(tch.position.x>=Screen.width/14 && tch.position.x<=Screen.width*6/14 &&
				   fromTop>=Screen.height*6/14 && fromTop<=Screen.height)
				{
					bfire=true;
				}
				else if(tch.position.x>=Screen.width*8/14 && tch.position.x<=Screen.width&& 
				   fromTop>=Screen.height*6/14 && fromTop<=Screen.height)
				{
					bjump=true;
				}
			}
			if(bfire)
			{
				GUI.Label(new Rect(Screen.width/14,Screen.height-135f*GlobalScript.GetHbili(),130f*GlobalScript.GetHbili(),130f*GlobalScript.GetHbili()),string.Empty,"FireDown");
				// Sent on every pass while held, and OnGUI can run several times a frame; BtnFore
				// only restarts its boost timer when already boosting.
				mRole.SendMessage("BtnFore");
			}
			else
			{
				GUI.Label(new Rect(Screen.width/14,Screen.height-135f*GlobalScript.GetHbili(),130f*GlobalScript.GetHbili(),130f*GlobalScript.GetHbili()),string.Empty,"FireUp");
			}
			
			if(bjump)
			{
				GUI.Label(new Rect(Screen.width*13/14-130f*GlobalScript.GetHbili(),Screen.height-135f*GlobalScript.GetHbili(),130f*GlobalScript.GetHbili(),130f*GlobalScript.GetHbili()),string.Empty,"JumpDown");
				if(!mJumpState)
				{
					mRole.SendMessage("BtmJump");
					mJumpState=true;
				}
			}
			else
			{
				mJumpState=false;
				GUI.Label(new Rect(Screen.width*13/14-130f*GlobalScript.GetHbili(),Screen.height-135f*GlobalScript.GetHbili(),130f*GlobalScript.GetHbili(),130f*GlobalScript.GetHbili()),string.Empty,"JumpUP");
			}
		}
		
		if(mGameState==GameState.PAUSE)
		{
			// Drawn last so it covers the HUD.
			GUI.Box(new Rect(0,0, Screen.width,Screen.height),string.Empty,"PauseBg");
			GUI.Label(new Rect(Screen.width/2-100*GlobalScript.GetHbili(),110*GlobalScript.GetHbili(),200*GlobalScript.GetHbili(),70*GlobalScript.GetHbili()),string.Empty,"PauseTitle");
			
			if(GUI.Button(new Rect(Screen.width/2-70*GlobalScript.GetHbili(),210*GlobalScript.GetHbili(),140*GlobalScript.GetHbili(),43*GlobalScript.GetHbili()),string.Empty,"PauseReplay"))
			{
				DisplayAd(false);
				// Hides the ad, then loads scene index 2; Quit loads index 3, the same index
				// SkaterControl loads when the run ends.
				Application.LoadLevel(2);
			}
			
			if(GUI.Button(new Rect(Screen.width/2-220*GlobalScript.GetHbili(),210*GlobalScript.GetHbili(),140*GlobalScript.GetHbili(),43*GlobalScript.GetHbili()),string.Empty,"PauseQuit"))
			{
				DisplayAd(false);
				Application.LoadLevel(3);
			}

			
			if(GUI.Button(new Rect(Screen.width/2+80*GlobalScript.GetHbili(),210*GlobalScript.GetHbili(),140*GlobalScript.GetHbili(),43*GlobalScript.GetHbili()),string.Empty,"PauseResume"))
			{
				DisplayAd(false);
				// Requests the game ad as Start does, then unfreezes the rider.
				CallPlayAd(true,false);
				mRole.rigidbody.isKinematic=false;
				mGameState=GameState.RUN;
			}
		}
	}
}
