using UnityEngine;
using System.Collections;

//very complex class that deals with all the sounds, visual effects, simulated gear shifts, and movement of the car
public class PlayerVehicle : MonoBehaviour {
	
	//class variables
	//hamnele steering, and control of the wheels of the car.  Sound manager. Smoothfollow for camera. Gamemanager for camera
	
	//all the constant values associated with the car
	const float LOOP_SOUND_TIME = 2.7f;
	const float DEFAULT_BRAKE_TORQUE = 10f;
	const float MAX_STEER_ANG = 720f;
	const float STEER_ADJUSTMENT_FACTOR = 0.12f;
	private float MaxWheelRPM = 640f;
	private float MinWheelRPMForSound = 20f;
	public float EngineTorque = 300f;
	public float maxBrakeForce = 1f;
	public float MaxEngineRPM = 3000f;
	public float MinEngineRPM = 1000f;
	
	public float startCameraHeight = 15f;
	public float idealCameraHeight = 3f;
	public float idealCameraDistance = 8f;
	
	private float magnitudeTimerLeft = 4f;
	
	private Vector3 savePoint = Vector3.zero;
	private Quaternion saveRot = Quaternion.identity;
	private Vector3 lastSavePoint = Vector3.zero;
	private Quaternion lastSaveRot = Quaternion.identity;
	
	private float lastMagnitudeTimer = 4f;
	
	public Material[] carTex;
	
	private float texIterTimer =0;
	private int texIter =0;
	
	public Gradient arrowGradient;
	
	//class variables
	//each wheel collider and how the wheels look
	public WheelCollider FrontLeftWheel;
	public WheelCollider FrontRightWheel;
	public WheelCollider BackLeftWheel;
	public WheelCollider BackRightWheel;
	public Transform[] wheelTransforms;
	
	//arrow looks at finish line
	public Transform arrow;
	public GameObject trailHolderRight;
	
	//class variables
	//gear simulation variables
	public float[] GearRatio;
	public int CurrentGear = 0;
	float EngineRPM = 0;
	
	private bool brakeSoundPlayed = false;
	
	//center of mass, this can be adjusted in editor.  Lower = more stable, higher = more flippy
	public Transform centerOfMass;
	
	//looping engine sound
	private bool playingSound = false;
	private float soundTimer = 0;
	private AudioSource audioSource;
	private bool startSoundPlayed = false;
	private bool engineStarted = false;
	private int soundGear = 0;
	private float brakePower = 0;
	private bool brakePressed = false;
	
	private Vehicle vehicle;
	
	void Start () 
	{
		rigidbody.centerOfMass = centerOfMass.localPosition;
		
		vehicle = GameObject.FindGameObjectWithTag("VEHICLE").GetComponent<Vehicle>();
		
		FrontLeftWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;
		FrontRightWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;
		soundTimer = LOOP_SOUND_TIME;
		playingSound = false;
		
		Camera.mainCamera.GetComponent<SmoothFollow>().offset.y = startCameraHeight;
		Camera.mainCamera.GetComponent<SmoothFollow>().offset.z = idealCameraDistance;
		Camera.mainCamera.transform.position = transform.position;
		Camera.mainCamera.transform.position -= transform.forward*idealCameraDistance;
		
		Camera.main.GetComponent<SmoothFollow>().target = vehicle.cameraTarget.transform;
		Vector3 pos = Camera.mainCamera.transform.position;
		pos.y = startCameraHeight;
		Camera.mainCamera.transform.position = pos;
		Camera.mainCamera.transform.LookAt(transform);
		
		savePoint = lastSavePoint = transform.position;
		saveRot = lastSaveRot = transform.rotation;
	}
	
	void Update () 
	{
		if(arrow)
		{
			var goal = GameObject.FindGameObjectWithTag("GOAL").transform;
			
			var rot = Quaternion.LookRotation(goal.position-arrow.position,arrow.up);	
			
			var dist = Vector3.Distance(transform.position,goal.position) - 1f;
			var distRatio = Mathf.Clamp01(40f / dist);
			
			arrow.renderer.material.SetColor("_TintColor",arrowGradient.Evaluate(distRatio));
			
			arrow.rotation = Quaternion.Slerp(arrow.rotation,rot,Time.deltaTime * 10);
		}
		
		Camera.mainCamera.GetComponent<SmoothFollow>().offset.y = Mathf.MoveTowards(Camera.mainCamera.GetComponent<SmoothFollow>().offset.y,idealCameraHeight,Time.deltaTime * 10);
		
		if(Singleton<GameManager>.Instance.stateManager.GetCurrentState() == Singleton<GameManager>.Instance.gameStates.actionPhase)
		{
			
			if(texIterTimer < Time.time){
				texIterTimer = Time.time + .5f;
				texIter++;
				if(texIter >= carTex.Length){
					texIter =0;
				}
				renderer.sharedMaterial = carTex[texIter];
			}
			
			
			if(!startSoundPlayed)
			{
				if(!engineStarted)
				{
					SoundManager.Instance.PlaySound("sfx_engineStart",gameObject);
					SoundManager.Instance.PlayMusic("engine_loop",Singleton<GameManager>.Instance.soundVolume);
					
					engineStarted = true;
				}
				
				startSoundPlayed = true;
			}
			//positioning wheel model
			for(int i = 0; i < wheelTransforms.Length; i++)
			{
				wheelTransforms[i].Rotate(Vector3.right * EngineRPM * 1.2f * Time.deltaTime,Space.Self);
			}
			
			RaycastHit hit = new RaycastHit();
			if(Physics.Raycast(FrontLeftWheel.transform.position,-transform.up,out hit,FrontLeftWheel.radius*2))
			{
				wheelTransforms[0].position = Vector3.Lerp(wheelTransforms[0].position,hit.point + transform.up * FrontLeftWheel.radius,Time.deltaTime*20);		
			}
			else
			{
				wheelTransforms[0].position = Vector3.Lerp(wheelTransforms[0].position,FrontLeftWheel.transform.position - transform.up * FrontLeftWheel.radius,Time.deltaTime*20);			
			}
			
			//positioning wheel model
			if(Physics.Raycast(FrontRightWheel.transform.position,-transform.up,out hit,FrontRightWheel.radius*2))
			{
				wheelTransforms[1].position = Vector3.Lerp(wheelTransforms[1].position,hit.point + transform.up * FrontRightWheel.radius,Time.deltaTime*20);
			}
			else
			{
				wheelTransforms[1].position = Vector3.Lerp(wheelTransforms[1].position,FrontRightWheel.transform.position - transform.up * FrontRightWheel.radius,Time.deltaTime*20);				
			}
			
			//positioning wheel model
			if(Physics.Raycast(BackLeftWheel.transform.position,-transform.up,out hit,BackLeftWheel.radius*2))
			{
				wheelTransforms[2].position = Vector3.Lerp(wheelTransforms[2].position,hit.point + transform.up * BackLeftWheel.radius,Time.deltaTime*20);				
			}
			else
			{
				wheelTransforms[2].position = Vector3.Lerp(wheelTransforms[2].position,BackLeftWheel.transform.position - transform.up * BackLeftWheel.radius,Time.deltaTime*20);				
			}
			
			//positioning wheel model
			if(Physics.Raycast(BackRightWheel.transform.position,-transform.up,out hit,BackRightWheel.radius*2))
			{
				wheelTransforms[3].position = Vector3.Lerp(wheelTransforms[3].position,hit.point + transform.up * BackRightWheel.radius,Time.deltaTime*20);
			}
			else
			{
				wheelTransforms[3].position = Vector3.Lerp(wheelTransforms[3].position,BackRightWheel.transform.position - transform.up * BackRightWheel.radius,Time.deltaTime*20);				
			}
			
			//calc current rpm from wheels rpm * the gear ration
			EngineRPM = (FrontLeftWheel.rpm + FrontRightWheel.rpm)/2 * GearRatio[CurrentGear];
			
			//gear shifting simulation
			ShiftGears();
			
			
			//adust pitch of engine sound on pc
			if(FrontLeftWheel.rpm > 0)
			{
				SoundManager.Instance.UpdateMusicPitch(1f+FrontLeftWheel.rpm/MaxWheelRPM/3f);
			}
			
			//adjust pitch of engine sound on mobile
			#if UNITY_ANDROID || UNITY_IPHONE
			float pitch = 0.1f+(FrontLeftWheel.rpm/MaxWheelRPM)*1f;
			if(pitch > 0.0f && pitch < 1.2f)
				SoundManager.Instance.UpdateMusicPitch(pitch);
			#endif
			
			//counter for the sound
			soundTimer = soundTimer + Time.deltaTime;
			
			if(Singleton<GameManager>.Instance.accelerating)
			{
				
				magnitudeTimerLeft = lastMagnitudeTimer - Time.time;
				
				if(rigidbody.velocity.magnitude <= 0.05)
				{
					if(lastMagnitudeTimer < Time.time)
					{
						lastMagnitudeTimer = Time.time + 1f;
						
						if(Vector3.Distance(transform.position,savePoint) >= 10f)
						{
							
							transform.position = savePoint + Vector3.up * 2f;
							transform.rotation = saveRot;
						}
						else
						{
							transform.position = lastSavePoint + Vector3.up * 2f;
							transform.rotation = lastSaveRot;
						}
					}
					
				}
				else
				{
					lastMagnitudeTimer = Time.time + 1f;
					
					if(Vector3.Distance(transform.position,lastSavePoint) >= 20f &&
					   FrontRightWheel.isGrounded && FrontLeftWheel.isGrounded && BackLeftWheel.isGrounded && BackRightWheel.isGrounded
					  &&
					   Vector3.Dot(Vector3.up,transform.up) >= 0.5f)
					{
						lastSavePoint = savePoint;
						lastSaveRot = saveRot;
						savePoint = transform.position;
						saveRot = transform.rotation;	
					}
					
				}
				
				
				
				//ignore user override
				Camera.mainCamera.GetComponent<SmoothFollow>().userRotationY = 0;
				
				
				//if wheelspeed is reasonable adn there are no other effect playing play the trail fx
				if(FrontLeftWheel.rpm > 20 && !EffectManager.IsEffectPlaying(Singleton<GameManager>.Instance.prefabs.fxTrail,trailHolderRight))
				{
					EffectManager.PlayEffect(Singleton<GameManager>.Instance.prefabs.fxTrail,trailHolderRight,0,false);
				}
				
				//if we are in the first gear we are accelerating
				if(Singleton<GameManager>.Instance.currentGear == 0)
				{
					//if we are rolling backwards brake a little to stop roll
					if(FrontLeftWheel.rpm < 0)
					{
						FrontLeftWheel.brakeTorque = 20;
						FrontRightWheel.brakeTorque = 20;
					}
					else
					{
						FrontRightWheel.brakeTorque = FrontLeftWheel.brakeTorque = 0;
					}
					
					//move forward if not surpased the speed limit
					FrontLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear];
					FrontRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear];
					
					//play sound only one time
					if(!playingSound)
					{
						playingSound = true;
						soundGear = 0;
					}
					else
					{
						if(soundGear == 1)
						{
							SoundManager.Instance.StopLoopedSound();
							playingSound = false;
						}
					}
					
					//adjust cameras if driving forward
					if(FrontLeftWheel.rpm >= 0)
					{
						if(Singleton<GameManager>.Instance.GetCurrentCameraIndex() == 3)
						{
							
							Singleton<GameManager>.Instance.SetCurrentCameraIndex(0);
							Camera.mainCamera.GetComponent<SmoothFollow>().target = vehicle.cameraTarget.transform;
							Camera.mainCamera.transform.parent = null;

							
						}
						
						else if(Singleton<GameManager>.Instance.GetCurrentCameraIndex() == 4)
						{
							Singleton<GameManager>.Instance.SetCurrentCameraIndex(1);
							Camera.mainCamera.GetComponent<SmoothFollow>().target = null;
							Camera.mainCamera.transform.position = vehicle.cameraTransform2.position;
							Camera.mainCamera.transform.rotation = vehicle.cameraTransform2.rotation;
							Camera.mainCamera.transform.parent = vehicle.transform;
						}
					}
					
					brakeSoundPlayed = false;
					
				}
				else
				{
					//if rolling forwards brake
					if(FrontLeftWheel.rpm > 0)
					{
						FrontLeftWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;
						FrontRightWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;
						
						if(FrontRightWheel.rpm >= 200 && !brakeSoundPlayed && FrontRightWheel.isGrounded && FrontLeftWheel.isGrounded)
						{
							SoundManager.Instance.PlaySound("brakes",gameObject);
							SoundManager.Instance.StopLoopedSound();
							brakeSoundPlayed = true;
						}
					}
					else
					{
						//if we already are rolling backwards dont haveh a strongbrake
						FrontRightWheel.brakeTorque = FrontLeftWheel.brakeTorque = 0;
					}
					
					//if rolling backwards less accel.
					FrontLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * -0.8f;
					FrontRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * -0.8f;
					
					//if rolling backwards adjust the camera
					if(FrontLeftWheel.rpm < 0)
					{
						if(Singleton<GameManager>.Instance.GetCurrentCameraIndex() == 0)
						{
							Singleton<GameManager>.Instance.SetCurrentCameraIndex(3);
							Camera.mainCamera.GetComponent<SmoothFollow>().target = vehicle.cameraTargetReverse.transform;
							Camera.mainCamera.transform.parent = vehicle.transform;
						}
						
						else if(Singleton<GameManager>.Instance.GetCurrentCameraIndex() == 1)
						{
							Singleton<GameManager>.Instance.SetCurrentCameraIndex(4);
							Camera.mainCamera.GetComponent<SmoothFollow>().target = vehicle.cameraTargetReverse.transform;
							Camera.mainCamera.transform.parent = vehicle.transform;
						}
					}
					
				}
				
				//foce max speeds brutaly
				if(FrontLeftWheel.rpm > MaxWheelRPM || FrontLeftWheel.rpm < -MaxWheelRPM)
				{
					FrontLeftWheel.motorTorque = 0;
					FrontRightWheel.motorTorque = 0;
				}
			}
			else
			{
				//gas is not pressed
				if(FrontLeftWheel.rpm > 0 && FrontLeftWheel.rpm < MinWheelRPMForSound || FrontLeftWheel.rpm < 0 && FrontLeftWheel.rpm > -MinWheelRPMForSound)
				{
					SoundManager.Instance.StopLoopedSound();
					playingSound = false;
				}
				
				
				FrontLeftWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;
				FrontRightWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;
				FrontLeftWheel.motorTorque = 0;
				FrontRightWheel.motorTorque = 0;
				lastMagnitudeTimer = Time.time + magnitudeTimerLeft;
				
			}
			
			//do steering
			//uses the amount rotated of the wheel gameobject in the GameManager
			
			float sign = Mathf.Sign(Singleton<GameManager>.Instance.acumWheelRotation);
			float amount = Mathf.Abs(Singleton<GameManager>.Instance.acumWheelRotation);
			float steer = sign * Mathf.Clamp(amount,0,MAX_STEER_ANG);
			
			if(FrontLeftWheel.rpm >= 0)
			{		
				float speedLimitAdjustP = Mathf.Clamp01(Mathf.Abs(FrontLeftWheel.rpm) / MaxWheelRPM/1.5f);
				float speedLimitAdjust = Mathf.Clamp(1 - speedLimitAdjustP,0.1f,1f);
				FrontLeftWheel.steerAngle = -(STEER_ADJUSTMENT_FACTOR * steer * speedLimitAdjust);
				FrontRightWheel.steerAngle = -(STEER_ADJUSTMENT_FACTOR * steer * speedLimitAdjust);
				
				//the back wheels stay straight
				BackLeftWheel.steerAngle = 0;
				BackRightWheel.steerAngle = 0;
			}
			else
			{
				//if we are rolling backwards, the back wheels do the steering
				FrontLeftWheel.steerAngle = 0;
				FrontRightWheel.steerAngle = 0;
				
				BackLeftWheel.steerAngle =  STEER_ADJUSTMENT_FACTOR * steer*0.5f;
				BackRightWheel.steerAngle = STEER_ADJUSTMENT_FACTOR * steer*0.5f;
			}
			
			
		#if UNITY_WEBPLAYER
				//turn the back right wheel towards the direction the car is going
				//THIS LINE WILL GET YOU IN TROUBLE IN WEBPLAYER
				if(Application.platform != RuntimePlatform.WindowsWebPlayer)
					BackRightWheel.transform.forward = Vector3.Lerp(BackRightWheel.transform.forward,transform.forward,Time.deltaTime*50);
		#else
				BackRightWheel.transform.forward = Vector3.Lerp(BackRightWheel.transform.forward,transform.forward,Time.deltaTime*50);
		#endif
		}
		else
		{
			if(SoundManager.Instance.GetMusicState())
				SoundManager.Instance.StopMusic();
		}
		
		if(brakePressed)
			this.Brake();
	}
	
	//looks for the next bigger gear of the collection, first from 0 to n then backwards from n to 0
	void ShiftGears()
	{
		int low = CurrentGear;
		if(EngineRPM >= MaxEngineRPM)
		{
			low = CurrentGear;
			
			for(int i=0;i<GearRatio.Length;i++)
		    {
				if(FrontLeftWheel.rpm * GearRatio[i] < MaxEngineRPM)
				{
					low = i;
					break;
				}
		    }
			
			CurrentGear = low;
		}
		
		if(EngineRPM <= MinEngineRPM)
		{
			low = CurrentGear;
			
			for(int i=GearRatio.Length-1;i>=0;i--)
		    {
				if(FrontLeftWheel.rpm * GearRatio[i] > MinEngineRPM)
				{
					low = i;
					break;
				}
		    }
			
			CurrentGear = low;
		}
	}
	
	//just brake but dont stop forward movement
	public void PressBrake()
	{
		SoundManager.Instance.PlaySound("brakes",gameObject);
		SoundManager.Instance.StopLoopedSound();
		playingSound = false;
		brakePressed = true;
	}
	
	private void Brake()
	{
		FrontLeftWheel.brakeTorque = 140f * brakePower;
		FrontRightWheel.brakeTorque = 140 * brakePower;
		brakePower = Mathf.MoveTowards(brakePower,1f,Time.deltaTime);
		CurrentGear = Mathf.RoundToInt(Mathf.Lerp(1,0,brakePower));
		
		if(trailHolderRight.gameObject.GetComponentInChildren<ParticleSystem>() != null)
		{
			Destroy(trailHolderRight.gameObject.GetComponentInChildren<ParticleSystem>());
		}
	}
	
	public void FullStop()
	{
		FrontLeftWheel.brakeTorque = 140f * brakePower;
		FrontRightWheel.brakeTorque = 140 * brakePower;
		CurrentGear = 0;
		
		if(trailHolderRight.gameObject.GetComponentInChildren<ParticleSystem>() != null)
		{
			Destroy(trailHolderRight.gameObject.GetComponentInChildren<ParticleSystem>());
		}
	}
	
	//stop bakeing, normal care stoping inertia, the car will stop a little later
	public void ReleaseBrake()
	{
		FrontLeftWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;
		FrontRightWheel.brakeTorque = DEFAULT_BRAKE_TORQUE;
		brakePower = 0;
		brakePressed = false;
	}
	
	public float GetRPM()
	{
		return EngineRPM;
	}
	
	IEnumerator StopSoundCoroutine()
	{
		
		float volumeStart = audioSource.volume;
		do
		{
			audioSource.volume -= 0.05f;
			yield return null;
		}
		while(audioSource.volume > 0.1f);
		
		audioSource.volume = volumeStart;
		
		audioSource.Stop();
	}
	
	public void StopSound()
	{
		if(audioSource != null && NGUITools.soundVolume > 0)
		{
			audioSource.Stop();
		}
	}
}
