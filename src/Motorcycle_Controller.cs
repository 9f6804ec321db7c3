using UnityEngine;
using System.Collections;

public class Motorcycle_Controller : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so the most recently awakened controller is the one other scripts reach.
	/// </summary>
	public static Motorcycle_Controller Instance;			// Singleton
	
	void Awake()
	{
		Instance = this;
	}

	public bool forMobile;
	private float nextOllieTime;
	private bool _SoundOn;
	
	// Controls
	public bool isControllable = true;						// Whether the play should be able to ride the motorcycle or not
	public float speed = 60;								// The truning speed of the wheel
	
	public float groundedWeightFactor = 20;					// How much torque to rotate the body towards the ground when on the ground
	public float inAirRotationSpeed = 10;					// How much rotation speed to rotate the body towards the ground when in the air
	
	public float wheelieStrength = 15;						// strengh of rotation on wheelie
	
	
	private float smooth = 0.5f;
	
	private float _BoostAmount = 1;
	
	public bool crash;
	public bool crashed;
	
	// Collision Detection
	public bool frontGround = false;						// whether the motorcycle is grounded on the front wheel
	public bool rearGround = false;							// whether the motorcycle is grounded on the rear wheel
	public bool onGround = false;							// whether the motorcycle is on the ground
	public bool inAir = false;								// whether the motorcycle is in the air
	
	// Wheel 2D
	public bool is2D = false;								// Whether to convert the rigidbody constraint in the wheels for 2D roblem
	
	// Controll Interface
	public bool usingAccelerometer = false;					// Whether to use mouse/keyboard control or accelerometer control (phone control)

	public bool accelerate = false;							// Indicates the direction that the motorcycle is moving
	public bool brake = false;
	public bool left = false;
	public bool right = false;
	public bool leftORright = false;
	public bool crouch = false;
	
	// Modifying
	private float _SpeedBoostTimer;							// Timer for speed boost
	
	// Hinge joints
	public Rigidbody body;
	public Rigidbody rider;
	public Rigidbody spine;
	public Transform riderParent;
	public Rigidbody frontFork;
	public Rigidbody frontWheel;
	public Rigidbody rearFork;
	public Rigidbody rearWheel;
	
	// Particles
	public ParticleSystem dirtParticle;
	public ParticleSystem exhaustParticle;

	private ParticleSystem.EmissionModule dirtParticleEM;
	private ParticleSystem.EmissionModule exhaustParticleEM;
	
	// Raycast for collision detection
	RaycastHit hit;	
	
	// Audio
	public AudioSource _IdleAudio;
	public AudioSource _ThrottleAudio;
	private float pitch;
	
	private Vector3 riderStartPosition;
	
	private bool flip;
	
	IEnumerator Start() 
		{
			accelerate = false;
			brake = false;
			left = false;
			right = false;
			leftORright = false;
			crouch = false;
		
			Input.multiTouchEnabled = true;
			
			crash = false;
			crashed = false;

			isControllable = true;
			// Stores the rider's starting local position.
			riderStartPosition = rider.transform.localPosition;

			Camera.main.GetComponent<CameraController>().ResetCamera(body.transform);

			// Ignores collisions between wheels and body
			Physics.IgnoreCollision(frontWheel.GetComponent<Collider>(), body.GetComponent<Collider>());
			Physics.IgnoreCollision(rearWheel.GetComponent<Collider>(), body.GetComponent<Collider>());
			
			// Ignores collisions between Ragdoll and Motorcycle
			Physics.IgnoreLayerCollision (LayerMask.NameToLayer ("Motorcycle"), LayerMask.NameToLayer ("Ragdoll"), true);
			// Motorcycle parts also ignore each other, so the wheels, forks and body never collide
			// among themselves.
			Physics.IgnoreLayerCollision (LayerMask.NameToLayer ("Motorcycle"), LayerMask.NameToLayer ("Motorcycle"), true);
			
			// Limit the wheel rotation to the riding speed
			frontWheel.maxAngularVelocity = speed; 
			// The wheel spin cap equals speed; Boost raises it and BoostOver restores it.
			rearWheel.maxAngularVelocity = speed;
			
			// Freeze wheel rotation
			frontWheel.freezeRotation = true;
			// Wheels start frozen so the bike cannot roll until throttle or brake unfreezes the
			// rear wheel.
			rearWheel.freezeRotation = true;
			
			_OriginalSpineRotation = spine.transform.localRotation.eulerAngles;
			_HandRotationZ = 20;
			_CalfRotation = 0;
			
			dirtParticleEM = dirtParticle.emission;
			exhaustParticleEM = exhaustParticle.emission;
			
			// Start is a coroutine, so _CameraSpline stays null for the first second.
			yield return new WaitForSeconds(1);
			_CameraSpline = GameObject.Find("CameraSpline").GetComponent<Spline>();
		}
	
	void OnDisable()
	{
		
	}
	
	void OnDragFinished()
	{
		
	}
	
	void OnChange()
	{
		
	}
	
	void Update() 
    {
		if(isControllable)
		{		
			// A flip is armed when the body's z angle passes between 210 and 220 degrees. Later
			// reaching above 320 or below 30 pays 5 currency and disarms it.
			if(body.rotation.eulerAngles.z > 210)
			{
				if(body.rotation.eulerAngles.z < 220)
				{
					flip = true;
				}
			}
			
			if(body.rotation.eulerAngles.z > 320 && flip)
			{
				flip = false;
				MenuManager.Instance.UpdateCurrency(5);
			}
			
			if(body.rotation.eulerAngles.z < 30 && flip)
			{
				flip = false;
				MenuManager.Instance.UpdateCurrency(5);
			}
			
			// Update motorcycle audio
			if(crashed)
			{
				_IdleAudio.volume = 0;
				_ThrottleAudio.volume = 0;
			}
			else if(accelerate == true) 
			{
				// Play back to use throttle audio
 				pitch = rearWheel.angularVelocity.sqrMagnitude / speed;
				pitch = pitch * Time.deltaTime;
				pitch = Mathf.Clamp(pitch+1, 1, 1.5f);

		        _IdleAudio.volume = 0;
				_ThrottleAudio.volume = 1;

				_ThrottleAudio.pitch = pitch;
			}
			else
			{

				// Off throttle, pitch falls by 2 per second back toward 1.
				pitch = Mathf.Clamp(pitch - Time.deltaTime*2, 1, 1.5f);
				_IdleAudio.volume = 0.2f;
				_ThrottleAudio.volume = 0.5f;

				_ThrottleAudio.pitch = pitch;
			}
			
			if(_SpeedBoostTimer > 0)
			{
				_SpeedBoostTimer -= Time.deltaTime;
				if(_SpeedBoostTimer <= 0)
				{
					BoostOver();
				}
			}
		}
		else
		{
			// Inputs are cleared every frame while not controllable, so the particle block below
			// falls back to idle rates.
			accelerate = false;
			brake = false;
			left = false;
			right = false;
			leftORright = false;
		}
		
        // Particles
        if (accelerate)
        {
            exhaustParticleEM.rate = 20;
            if (frontGround || rearGround)
                dirtParticleEM.rate = 20;
            else
                dirtParticleEM.rate = 0;
        }
        else
        {
            exhaustParticleEM.rate = 1;
            dirtParticleEM.rate = 0;
        }
    }
	
	
	/// <summary>
	/// Scales the wheel speed cap and the drive torque by amount for 2 seconds. BoostOver is
	/// reached only from Update while controllable.
	/// </summary>
	public void Boost(float amount)
	{
		MenuManager.Instance.PlayBoostSound();
		_SpeedBoostTimer = 2;
		_BoostAmount = amount;
		frontWheel.maxAngularVelocity = speed * _BoostAmount;
		rearWheel.maxAngularVelocity = speed * _BoostAmount;
			
	}
	
	private void BoostOver()
	{
		_BoostAmount = 1;
		frontWheel.maxAngularVelocity = speed;
		rearWheel.maxAngularVelocity = speed;
	}

	public void Crashed()
	{
		// Runs once per crash, because crashed is set further down.
		if (crashed)
			return;
			
		
		if(Instance != null)
		{
			Instance.crash = true;
		}

		Camera.main.GetComponent<CameraController>().target = null;
		
		Rigidbody[] bodyParts = rider.GetComponentsInChildren<Rigidbody>();
		foreach(Rigidbody bodyPart in bodyParts)
		{		
			bodyPart.isKinematic = false;
			bodyPart.constraints = RigidbodyConstraints.None;
			bodyPart.interpolation = RigidbodyInterpolation.Interpolate;
			bodyPart.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
		}
		
		// The rider is thrown with five times the bike's linear and angular velocity.
		rider.velocity = body.velocity * 5;
		rider.angularVelocity = body.angularVelocity * 5;
		
		// Unlock the body (so the bike can flip onto it's side
		body.constraints = RigidbodyConstraints.None;
		
		// Disable the ragdoll joints connected to motorcycle body
		foreach(ConfigurableJoint anchor in _Anchors)
		{		
			// Cutting the anchors frees the ragdoll from the motorcycle body.
			anchor.connectedBody = null;
		}
		
		
		// Restores collisions between Ragdoll and Motorcycle
		Physics.IgnoreLayerCollision (LayerMask.NameToLayer ("Ragdoll"), LayerMask.NameToLayer ("Motorcycle"), false);
		
		isControllable = false; // Making motorcycle not controllable
		crashed = true;
		
		MenuManager.Instance.Crashed();

	    frontWheel.freezeRotation = true;
		rearWheel.freezeRotation = true;
		
		_IdleAudio.volume = 0;
		_ThrottleAudio.volume = 0;
	}
	
	public void UnFreezeWheels()
	{
			frontWheel.freezeRotation = false;
			rearWheel.freezeRotation = false;	
	}
	Vector3 _OriginalSpineRotation;
	public ConfigurableJoint[] _Anchors;
	
	public CharacterJoint[] _Calves;
	float _HandRotationZ;
	float _CalfRotation;
	
	public Spline _CameraSpline;
	
	void FixedUpdate() {
		
	if(isControllable)
	{		
		// smooth stays within 0.5..1. Example: sqrMagnitude 100 at a 0.02 step gives 2, clamped to
		// 1.
		smooth = Mathf.Clamp(Time.deltaTime * body.velocity.sqrMagnitude, 0.5f, 1);
		
		// Motorcycle Controll
		if (accelerate == true) {			
		    // Wheel Rotate
		    if (frontWheel.angularVelocity.magnitude < speed * _BoostAmount)
                frontWheel.AddTorque (new Vector3 (0, 0, -speed * _BoostAmount * Time.fixedDeltaTime), ForceMode.VelocityChange);
		    
			rearWheel.freezeRotation = false;
			// To let rear wheel move more freely
			if (rearWheel.angularVelocity.magnitude < speed * _BoostAmount)
		    {
				{
					// The rear wheel gets 80% of the front wheel's torque step, or 40% while the
					// front wheel is off the ground.
					float ratio = 0.8f;
					if(!frontGround){
						ratio = 0.4f;
					}
					rearWheel.AddTorque(new Vector3(0, 0, -speed*_BoostAmount*Time.fixedDeltaTime*ratio), ForceMode.VelocityChange);
					
				}
			}
		} 
		else if (brake == true) {				
			// Braking pushes the wheels the opposite way at half torque, capped at half the speed.
			if (frontWheel.angularVelocity.magnitude < speed / 2 * _BoostAmount)
                frontWheel.AddTorque (new Vector3 (0, 0, speed * _BoostAmount * Time.fixedDeltaTime * 0.5f), ForceMode.VelocityChange);
			
			rearWheel.freezeRotation = false;
			// To let rear wheel move more freely
			if (rearWheel.angularVelocity.magnitude < speed / 2 * _BoostAmount)
                rearWheel.AddTorque (new Vector3 (0, 0, speed * _BoostAmount * Time.fixedDeltaTime * 0.5f), ForceMode.VelocityChange);
		}
			
		if (left == true) {
			if(!inAir)	{
				body.AddTorque(new Vector3(0, 0, groundedWeightFactor * Time.fixedDeltaTime));
				// The lift is applied 0.5 below the front wheel and grows with the square of the
				// bike's velocity.
				body.AddForceAtPosition (body.transform.up * wheelieStrength * body.velocity.sqrMagnitude * Time.fixedDeltaTime, new Vector3(frontWheel.position.x, frontWheel.position.y-0.5f, body.transform.position.z));
			}
			else {
                body.AddTorque (new Vector3 (0, 0, inAirRotationSpeed * Time.fixedDeltaTime));
			}
		}
		else if (right == true) {
			if(!inAir) {
				body.AddTorque(new Vector3(0, 0, -groundedWeightFactor * Time.fixedDeltaTime));
			}
			else	{
                body.AddTorque (new Vector3 (0, 0, -inAirRotationSpeed * Time.fixedDeltaTime));
			}
		}
		
		// MenuManager is told only on a change between ground and air, not every step.
		if (frontGround == true || rearGround == true) {
			if(!onGround){
				onGround = true;
				MenuManager.Instance.OnGround();
			}
			inAir = false;
		} else {
			if(onGround){
				onGround = false;
				MenuManager.Instance.OffGround();
			}
			inAir = true;
		}
		}
	}
	
	public void Ollie()
	{
		// Limits the upward push to once per second.
		if(Time.time > nextOllieTime)
		{
		nextOllieTime = Time.time + 1;
		body.AddForce(Vector3.up * 1000);
		}
	}
    
	/// <summary>
	/// Loop and Default wrap into start..end. Example: v 7, start 2, end 5 gives Repeat(7, 3) = 1,
	/// plus 2, so 3.
	/// </summary>
	private float WrapValue (float v, float start, float end, WrapMode wMode) 
	{
		switch(wMode) 
		{
			case WrapMode.Clamp:
			case WrapMode.ClampForever:
				return Mathf.Clamp(v, start, end);
			
			case WrapMode.Default:
			case WrapMode.Loop:
				return Mathf.Repeat(v, end-start) + start;
			
			case WrapMode.PingPong:
				return Mathf.PingPong(v, end-start) + start;
			
			default: 
				return v;
		}
	} 
}
