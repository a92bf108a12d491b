/*
 * Drives the rider's physics, state, animation and sounds. Update raycasts down onto layer 9 to
 * choose RUN or JUMP and sets torque. It also sums forward and downward force into NowAdd and
 * NowDownForce, which FixedUpdate applies. Input arrives as BtnFore and BtmJump messages from
 * SkaterCamera, and BtnFore opens a boost window timed from mStartTime. Rocks kill the rider and
 * coins add to GlobalScript's count. CheckRoleDead loads scene 3 when a dead rider falls below the
 * camera's view or when the rider tilts too far. CheckCreatePre leapfrogs two ground objects
 * ahead.
 */
using UnityEngine;

public class SkaterControl : MonoBehaviour 
{
	/// <summary>
	/// DEAD is crashed and falling; DEADOVER is final and makes CheckRoleDead return at once.
	/// </summary>
	public enum RoleState
	{
		RUN,
		JUMP,
		
		DEAD,
		DEADOVER=4,	
	}
	
		public enum RoleAction
	{
		IDLE,
		FORCE,
	}
	
    
    public GameObject mPreObj;
    /// <summary>
    /// mCurrenObj and SecondOjb are two ground pieces that CheckCreatePre moves and swaps.
    /// </summary>
    public GameObject mCurrenObj;
    public GameObject SecondOjb;
   
    private GameObject mCreatedObj;
	
    private float mWidthLeft; 
    private float mWidthRight = 19500; 

    private int mCurrentCount;

    /// <summary>
    /// Distance past mCurrenObj's x after which SecondOjb is moved ahead.
    /// </summary>
    private float mDisCreate=12000;

    private GameObject camera;
	private bool bLand;
	
	private int bSound=1;
	
	private AudioSource AudiBgSource;
	private AudioSource AudiLandSource;
	private AudioSource AudiPressSource;
	private AudioSource AudiEatSource;
	private AudioSource AudiDeadSource;
	private AudioSource AudiJumpSource;
	
	private float mHappyLongTime=2;
	private int FaceState;
	private float mHappyStartTime;
	
	private RoleAction mActionState;
	private int mForceMaxCircle=3;
	private int mForceCircle;
	
	private RoleState mState;
	/// <summary>
	/// Time of the last BtnFore. The boost lasts while Time.time - mStartTime &lt;= mAddTime (2 s).
	/// </summary>
	private float mStartTime;
	
	/// <summary>
	/// Forward force per Update in RUN is mConstForce, plus mExtForce at tilt 8–60°, plus mAddForce
	/// during the boost if vx is below mRoleMaxvelocity. Example: tilt 20°, boosting, vx 300 gives
	/// 100+4500+3000 = 7600. Downward force is always mDownForce, plus mAddDownForce in JUMP.
	/// </summary>
	private float mConstForce=100;
	private float mAddForce=3000;
	private float mExtForce=4500;
	private float mDownForce=8000;
	private float mExplodeForce=8000;
	private float mExplodeModify=4500;
	private float mConstTorque=-30000;
	private float mRoleMass=10;
	
	/// <summary>
	/// A ground hit farther than this still counts as airborne.
	/// </summary>
	private float mCheckDis=80;
	private float mAddDownForce=3000;
	private float mLeftForce=-1000;
	private float mAddTime=2;
	private float mRoleMaxvelocity=500f;
	
	RaycastHit hit=new RaycastHit();   
	
	private float NowAdd;
	private float NowDownForce;
	/// <summary>
	/// A z rotation strictly between 88° and 272° ends the run.
	/// </summary>
	private float mDeadMaxAngle=88;
	private float mDisMaxx=6990;
	private float mDisMiny=-425;
	private float mTorque;
	
	private RidderGlobalVar GlobalScript;
	private GameObject mDust;
	private exSpriteAnimation mDustScript;
	
	private SkaterCamera CameraScript;
    // Use this for initialization
    void Start () 
	{
		GameObject globalOb = GameObject.Find("GlobalOb");		
		GlobalScript = globalOb.GetComponent<RidderGlobalVar>();	
		
		mDust=GameObject.Find("Dust");
		mDustScript=mDust.GetComponent<exSpriteAnimation>();
		
		rigidbody.mass=mRoleMass;
		
		exSpriteAnimation script=GetComponent<exSpriteAnimation>();
		script.Stop();
		script.Play("RideIdle");
		mActionState=RoleAction.IDLE;
		mForceCircle=0;
		// Backdated 5 s so no boost window is open at level start.
		mStartTime=Time.time-5;
		mHappyStartTime=mStartTime;
		
		
		camera=GameObject.Find("Main Camera");			
		CameraScript = camera.GetComponent<SkaterCamera>();

		
		
		GameObject currentOb=GameObject.Find("bg");
		AudiBgSource=currentOb.GetComponent<AudioSource>();
		// Music and sound flags are read once here; 1 means on.
		if(GlobalScript.GetMusic()==1)
		{
			AudiBgSource.Play();
		}
		
		bSound=GlobalScript.GetSound();
		currentOb=GameObject.Find("land");
		AudiLandSource=currentOb.GetComponent<AudioSource>();
		currentOb=GameObject.Find("press");
		AudiPressSource=currentOb.GetComponent<AudioSource>();
		currentOb=GameObject.Find("eat");
		AudiEatSource=currentOb.GetComponent<AudioSource>();
		currentOb=GameObject.Find("dead");
		AudiDeadSource=currentOb.GetComponent<AudioSource>();
		currentOb=GameObject.Find("jump");
		AudiJumpSource=currentOb.GetComponent<AudioSource>();
		
	}
	
	/// <summary>
	/// Returns 0 normal, 1 happy, 2 angry or 3 sad, matching SkaterCamera's face styles. In RUN, a
	/// tilt of 5–90° gives 2; otherwise it gives 1 within mHappyLongTime of mHappyStartTime, else
	/// 0. JUMP gives 1, DEAD gives 3 and DEADOVER gives 0.
	/// </summary>
	public int  GetFaceState()
	{
		FaceState=0;
		if(mState==RoleState.RUN)
		{
			
			if(transform.eulerAngles.z>5 && transform.eulerAngles.z < 90)
			 {
					//set black face
					FaceState=2;
			 }
		else
		{
			if(mHappyStartTime+mHappyLongTime<Time.time)
			{
				FaceState=0;
			}
			else
			{
				FaceState=1;
			}
		}
		}
		else if(mState==RoleState.JUMP)
		{
			FaceState=1;
		}
		else if(mState==RoleState.DEAD)
		{
			FaceState=3;
		}
		
		return FaceState;
	}
    // Created predefined Object copy
    void CheckCreatePre()
    {
        // Past mDisCreate, SecondOjb is placed mWidthRight - mWidthLeft ahead of the current piece
        // on every frame. Example: current at 0, rider past 12000, SecondOjb goes to 19500.
        if (transform.position.x > mCurrenObj.transform.position.x + mDisCreate)
        {
			SecondOjb.transform.position = new Vector3(mWidthRight-mWidthLeft + mCurrenObj.transform.position.x,SecondOjb.transform.position.y,SecondOjb.transform.position.z);
        }
			
			// Past the current piece's x + 20500, the roles swap, so the old piece is the one
			// moved next.
			if(transform.position.x > mCurrenObj.transform.position.x + mWidthRight+1000)
			{
				GameObject cur=mCurrenObj;
				mCurrenObj=SecondOjb;
				SecondOjb=cur;
			}
			
    }

	
	public RoleState getState()
	{
		return mState;
	}
	
	void setState(RoleState State)
	{
		mState=State;
	}
	
    // Update is called once per frame
    void Update () 
	{
        CheckCreatePre();
			if(mState!=RoleState.DEAD)
			{
				// Casts from z=500 along -y for 500 units against layer 9 only; no hit means
				// airborne.
				if(!Physics.Raycast(new Vector3(transform.position.x,transform.position.y,500),Vector3.down, out hit, 500,1<<9))  
				{
					if(mState!=RoleState.JUMP)
					{
						setState(RoleState.JUMP);
						bLand=false;
					}
					
					// A tilt between 5° and 90° gets mConstTorque (-30000) around local z, applied
					// in FixedUpdate.
					if(transform.eulerAngles.z>5 && transform.eulerAngles.z < 90)
					{
					
						mTorque=mConstTorque;
					}			
					else
					{	
						mTorque=0;
					}
				}
				else if(hit.distance>mCheckDis)
				{
					if(mState!=RoleState.JUMP)
					{
						setState(RoleState.JUMP);
						bLand=false;
					}
					if(transform.eulerAngles.z>5 && transform.eulerAngles.z < 90)
					{
						
						mTorque=mConstTorque;
					}
					else
					{
						
						mTorque=0;
					}
					
				}
				else if(mState!=RoleState.RUN)
				{
					// Ground within mCheckDis means running; this torque is cleared.
					setState(RoleState.RUN);
					
					mTorque=0;
				}
			}
			// Runs before the forces are summed and may load scene 3.
			CheckRoleDead();
			
			// Reset on every Update so forces never build up across frames; FixedUpdate reuses the
			// last values however often it runs.
			NowAdd=0;
			NowDownForce=0;
		
		NowDownForce+=mDownForce;
		
		if(mState==RoleState.RUN)
			{
				NowAdd+=mConstForce;
				if(transform.eulerAngles.z>8 && transform.eulerAngles.z < 60)
				{
					NowAdd+=mExtForce;
				}
				
				if((Time.time-mStartTime)<=mAddTime)
				{
					if(rigidbody.velocity.x<mRoleMaxvelocity)
					{
						NowAdd+=mAddForce;
					}
				}
			}
			else if(mState==RoleState.JUMP)
			{
				// In the air, forward force turns negative above vx 320.
				if(rigidbody.velocity.x>320)
				{
					NowAdd+=mLeftForce;
				}
				
					NowDownForce+=mAddDownForce;
			}
			
			
			// A disabled collider means a rock hit, and any state other than DEAD is set to DEAD.
			if(!this.collider.enabled && mState!=RoleState.DEAD)
			{
				setState(RoleState.DEAD);
			}
    }
	
	private void DealGoldCoin(Collider obj)
	{
		// Plays the coin's own EatCoin animation and adds one coin.
		exSpriteAnimation Myscript=obj.gameObject.GetComponent<exSpriteAnimation>();
		Myscript.Stop();
		Myscript.Play("EatCoin");
		
		GlobalScript.AddGoldCoin(1);
		if(bSound==1)
		{
			AudiEatSource.Play();
		}
	}
	
		void OnTriggerEnter(Collider obj)
	{
		// Matches any trigger whose object name contains "GoldCoin".
		if(obj.gameObject.name.IndexOf("GoldCoin")>=0)
		{
			DealGoldCoin(obj);
		}
	}
	
	void OnCollisionEnter(Collision obj)
	{
	
		// The land sound plays once per airborne phase, because entering JUMP clears bLand.
		if(obj.gameObject.name.IndexOf("Coder")>=0)
		{
			if(!bLand)
			{
				if(bSound==1)
				{
					AudiLandSource.Play();
				}
				bLand=true;
			}
		}
		// The enabled check keeps a rock from killing twice. Disabling the collider lets the rider
		// fall through.
		if(obj.gameObject.name.IndexOf("Rock")>=0 && this.collider.enabled)
		{
			if(bSound==1)
			{
				AudiDeadSource.Play();
			}
			
			setState(RoleState.DEAD);
			
			this.collider.enabled=false;
		}
	}
	
	private void CheckRoleDead ()
	{
		if(mState==RoleState.DEADOVER)
		{
			return;
		}
		
		bool bDead=false;
		
		if(camera==null)
		{
			camera=GameObject.Find("Main Camera");			
			CameraScript = camera.GetComponent<SkaterCamera>();
		}
		
		if (mState == RoleState.DEAD)
		{
			// Dead and below the camera's y minus half its pixel height plus 50. Example: camera y
			// 400, height 600 gives 150.
			if( transform.position.y<camera.transform.position.y-camera.camera.pixelHeight/2+50) 
			{
				setState(RoleState.DEADOVER);
				bDead=true;
			}
		}
		
		if(mState!=RoleState.DEAD)
		{
			// Example: upside down at 180° ends the run.
			if(transform.eulerAngles.z>mDeadMaxAngle && transform.eulerAngles.z < 360-mDeadMaxAngle)
			{	
				setState(RoleState.DEADOVER);
				bDead=true;
			}
		}
		
		if(bDead)
		{
			// Hides the ad before leaving the scene.
			CameraScript.DisplayAd(false);
			Application.LoadLevel(3);	
		}		
	}
	
		void FixedUpdate()
	{
		
		 // Forward force acts along the rider's own x axis; the downward force is in world space.
		 rigidbody.AddRelativeForce(Vector3.right * NowAdd);
			rigidbody.AddForce(Vector3.down * NowDownForce);
		
		if(mState == RoleState.DEAD)
		{
			// A very large torque makes the dead rider tumble.
			rigidbody.AddRelativeTorque(Vector3.forward * (-300000000));
		}
		else
		{
			rigidbody.AddRelativeTorque(Vector3.forward * mTorque);
		}
	}
	
	
	
	private void ForceOver()
	{
		// Once the boost window has passed, returns to the idle animation. Otherwise plays the
		// press sound and force animation, and shows dust when landed, running, moving faster than
		// 100 in vx and nearly level (below 40° or above 320°).
		if(Time.time-mStartTime>mAddTime)
		{
			exSpriteAnimation script=GetComponent<exSpriteAnimation>();
			script.Stop();
			script.Play("RideIdle");
			mActionState=RoleAction.IDLE;
			mForceCircle=0;
		}
		else
		{
			if(bSound==1)
			{
				AudiPressSource.Play();
			}
			exSpriteAnimation script=GetComponent<exSpriteAnimation>();
			script.Play("RideForce");
			
			if(bLand && mState==RoleState.RUN)
			{
				if( (rigidbody.velocity.x)>100)
				{
					if(transform.eulerAngles.z <40 || transform.eulerAngles.z >320)
					{
						mDustScript.Play("Dust");
					}
				}
			}
		}
	}
	
	private void BtnFore()
	{
		if(mState == RoleState.DEAD || mState == RoleState.DEADOVER )
		{
			return ;
		}
		
		
		// From IDLE, starts the force animation; during a boost, only the window is extended.
		if(mActionState==RoleAction.IDLE)
		{
			exSpriteAnimation script=GetComponent<exSpriteAnimation>();
			script.Stop();
			script.Play("RideForce");
			mActionState=RoleAction.FORCE;
			mStartTime=Time.time;
			mForceCircle=1;
		}
		else
		{
			mStartTime=Time.time;
		}
	}
	
	
		private void BtmJump()
	{
		// Jumping in mid-air or while dead is ignored.
		if(mState == RoleState.DEAD || mState == RoleState.DEADOVER || mState == RoleState.JUMP)
		{
			return;
		}
		if(bSound==1)
		{
			AudiJumpSource.Play();
		}
		// JUMP is set right away so a repeat press is rejected before the raycast confirms it.
		setState(RoleState.JUMP);
		// An impulse of 8000-4500 = 3500 from the rider's own position, radius 3. The upwards
		// modifier of 3 makes the push lift the rider.
		rigidbody.AddExplosionForce( mExplodeForce-mExplodeModify, transform.position,3, 3, ForceMode.Impulse);
	}
}
