/*
 * Drives one race car, either the human player or an AI, by turning steering and throttle into
 * rigidbody forces. Start waits one frame, loads the shared static waypoint array puntos through
 * GameManager if it is still null, and caches components. Each Update first runs carPhysicsUpdate
 * on the current velocity and the previous frame's input, then reads new input from checkInput or
 * AIInput, which aim pointv3 and refresh positionPoint. FixedUpdate applies the forces stored by
 * carPhysicsUpdate. Several timers call resetCar to put the car back on a waypoint, and LateUpdate
 * spins the visual wheels and sets the engine pitch.
 */
using UnityEngine;

using System.Collections;



public class PlayerCar : MonoBehaviour {



	public ParticleSystem humo;

	/// <summary>
	/// Static, so every car shares one waypoint list, indexed by point.
	/// </summary>
	public static Vector3[] puntos;



	public bool Human;

	private float deadZone = 0.001f;

	public Transform[] wheelTransform = new Transform[4];

	public float power = 300f;

	public float maxSpeed = 50f;

	public float carGrip = 70f;

	public float turnSpeed = 3f;

	public int position = 4;

	public Vector3 pointv3 = new Vector3();

	public float driftMin = 0.1f;

	public int lap = 1;



	public float limiteVelocidadY = 10f;

	public Vector3 limiteAngulos = new Vector3(20f, 1000f, 20f);



	[HideInInspector]

	public float throttle;

	private Vector3 accel;

	private Vector3 velo;

	private Vector3 flatVelo;

	private Vector3 dir;

	private Vector3 flatDir;

	private Vector3 carUp;

	private Vector3 engineForce;

	private Vector3 turnVec;

	private Vector3 imp;

	[HideInInspector]

	public Vector3 relativeVelocity;

	[HideInInspector]

	public Vector3 myRight;

	[HideInInspector]

	public Vector3 carRight;



	private Transform carTransform;

	private Rigidbody carRigidbody;

	private float rev;

	private float actualTurn;

	private float carMass;

	[HideInInspector]

	public float actualGrip;

	[HideInInspector]

	public float horizontal;

	public static float horizontalS = 0f;

	private float maxSpeedToTurn;



	public Transform frontLeftWheel;

	public Transform frontRightWheel;

	public Transform rearLeftWheel;

	public Transform rearRightWheel;



	public Transform LFWheelTransform;

	public Transform RFWheelTransform;

	public float drift;

	private float slideSpeed;

	public float mySpeed;



	private float atascado = 0f;

	private float corriendo = 0f;

	private float fueradezona;



	private Vector3 carFwd;

	private Vector3 tempVEC;

	public int point = 0;

	/// <summary>
	/// Lower is further ahead: fewer is better, as GetCarPosition counts cars with a smaller value.
	/// </summary>
	public float positionPoint = 0;



	public float wrongway = 0f;

	public bool finished = false;

	public int checkpoint = 0;



	private AudioSource audioSource;



	public bool IsGrounded = false;



	[Range(0.0f, 2.0f)]

	public float sonidoTono = 1.0f;



	public static float verticalS = 0f;

	public float vertical2S = 0f;

	public bool motioncontrol = false;



	private Vector3 rotationAmount;



	public int gear;



	private IEnumerator Start()
	{

		// Resumes on the next frame, after every first-frame Start method has run, before reading
		// the shared puntos array.
		yield return null;

		if(puntos == null)

			GameManager.gamemanager.getlevelpoints();

		Initialize();

		// AI cars neither cast nor receive shadows; the human car keeps casting them.
		if(Human == false)
		{

			MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();

			for(int i = 0 ; i < renderers.Length ; i++)
			{
				renderers[i].shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
				renderers[i].receiveShadows = false;

			}
		}
		else
		{
			MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();

			for(int i = 0 ; i < renderers.Length ; i++)
			{
				renderers[i].receiveShadows = false;
			}

		}
	}

	public static string loadedpointsname = string.Empty;



	private IEnumerator OnTriggerStay(Collider other)
	{

		// Keeps fueradezona at zero while inside any trigger; Update adds frame time to it and
		// resets the car after 0.5 s without trigger contact.
		fueradezona = 0f;

		yield return new WaitForSeconds(0.25f);
	}



	private void Initialize()
	{

		// Integer Random.Range excludes its maximum, so the start target is the third waypoint
		// shifted by -10 to 9 units on X.
		pointv3 = puntos[2] + new Vector3(Random.Range(-10, 10), 0, 0);

		carTransform = transform;

		carRigidbody = GetComponent<Rigidbody>();

		carUp = carTransform.up;

		carMass = carRigidbody.mass;

		carFwd = Vector3.forward;

		carRight = Vector3.right;

		setUpWheels();

		// A centre of mass set 0.25 below the body origin makes the car harder to roll.
		carRigidbody.centerOfMass = new Vector3(0, -0.25f, 0);

		audioSource = GetComponent<AudioSource>();

		// AI engine audio becomes fully 3D; the human car's blend stays as set in the inspector.
		if(Human == false)

			audioSource.spatialBlend = 1;

	}



	/// <summary>
	/// Rank is 1 plus the number of cars with a smaller positionPoint. The car never counts itself,
	/// and equal values share a rank: with values 9988.1, 9990.2 and 9990.3, the last gets rank 3.
	/// </summary>
	public int GetCarPosition(PlayerCar[] allCars)
	{

		float playerPos = this.positionPoint;

		int playerRank = 1;

		for(int i = 0 ; i < allCars.Length ; i++)

			if(allCars[i].positionPoint < playerPos)
				playerRank++;

		return playerRank;
	}



	private void Update()
	{

		if(carRigidbody == null)

			return;

		// While GameManager.count is 1 or more, the car gets no input, physics or reset timers and
		// only keeps aiming two waypoints past startPoint.
		if(GameManager.count < 1)
		{

			carPhysicsUpdate();

			

				if(humo != null)
				{

					if(Human == false)
	
						humo.emissionRate = 3;

					// Smoke brightens with speed as a fraction of maxSpeed and turns black in the
					// air.
					if(IsGrounded)

						humo.startColor = Color.white * (mySpeed / maxSpeed);

					else

						humo.startColor = Color.black;
	
					if(carRigidbody.velocity.magnitude > 0)

						humo.transform.forward = carRigidbody.velocity;

					humo.startSpeed = mySpeed * 0.75f;
				}
			

			if(Human)

				checkInput();

			else if(IsGrounded)

				AIInput();

			else

				horizontal = 0;

			// Once above speed 20, corriendo is 1. Below 15 it climbs from 1, so 0.5 s spent under
			// 15 triggers a reset. Between 15 and 20 it holds, and going back above 20 sets it to
			// 1 again.
			if(mySpeed > 20)

				corriendo = 1;

			else if(mySpeed < 15f && corriendo >= 1)
			{

				corriendo += 1 * Time.deltaTime;

				if(corriendo > 1.5f)
				{
					corriendo = 0f;
					resetCar();
				}

			}

			fueradezona += 1 * Time.deltaTime;

			if(fueradezona > 0.5f)

				resetCar();

		}
		else
		{
			point = GameManager.gamemanager.startPoint;
			pointv3 = puntos[point + 2]; // Siguiente checkpoint
		}

		// Frena el coche si ha acabado la carrera
		if (finished) 
		{
			// Velocity is multiplied by 0.99 each frame, so at 60 fps about 55% of it remains
			// after one second.
			throttle = 0;
			carRigidbody.velocity *= 0.99f;
		}
			
		// Comprueba los angulos para evitar accidentes
		if (Mathf.Abs (normalizeAngle (transform.localEulerAngles.z)) > limiteAngulos.z)
		{
			Vector3 angulosZ = transform.localEulerAngles;
			transform.localEulerAngles = new Vector3 (angulosZ.x, angulosZ.y, normalizeAngle(angulosZ.z) * 0.75f);
		}
		if (Mathf.Abs (normalizeAngle (transform.localEulerAngles.x)) > limiteAngulos.x)
		{
			Vector3 angulosX = transform.localEulerAngles;
			transform.localEulerAngles = new Vector3 (normalizeAngle(angulosX.x) * 0.75f, angulosX.y, angulosX.z);
		}
		// Halves upward speed above the limit, which damps launches off ramps and bumps.
		if (carRigidbody.velocity.y > limiteVelocidadY)
			carRigidbody.velocity = new Vector3 (carRigidbody.velocity.x, carRigidbody.velocity.y * 0.5f, carRigidbody.velocity.z);

	}
		
	// Funcion para normalizar un angulo entre -180 y 180 grados
	static float normalizeAngle(float angle)
	{

		// C# % keeps the sign, so 350 becomes -10 and -190 becomes 170.
		angle %= 360;

		if (angle > 180)
			return angle - 360;

		if (angle <= -180)
			return angle + 360;

		return angle;
	}

	public void resetCar()
	{

		// Gives no reset at the start point during the first 3 seconds of Cronometro.tiempo, and
		// none in edit mode or after finishing.
		if(GameManager.gamemanager.startPoint == point && Cronometro.tiempo < 3)
			return;

		if(GameManager.gamemanager.editmode == true || finished)
			return;

		if(GameManager.gamemanager.ModoDeJuego == GameManager.levelMode.race)
		{

			// Keeps the reset waypoint and the one it faces before the finish: with finishPoint 20
			// and point 19, point becomes 18.
			if(GameManager.gamemanager.finishPoint <= point + 2)

				point = GameManager.gamemanager.finishPoint - 2;

		}
		else if(GameManager.gamemanager.ModoDeJuego == GameManager.levelMode.circuit)
		{

			if(lap >= GameManager.gamemanager.laps && puntos.Length <= point + 2)

				point = puntos.Length - 2;
		}

		// The car is placed 1 unit above the jittered waypoint, stopped, and faced two waypoints
		// ahead. The modulo wraps that index on circuits.
		pointv3 = puntos[point] + new Vector3(Random.Range(-10, 10), 0, 0);

		transform.position = new Vector3(pointv3.x, pointv3.y + 1, pointv3.z);

		carRigidbody.velocity = new Vector3();

		transform.LookAt(puntos[(point + 2) % puntos.Length]);

		mySpeed = 0;

		corriendo = 0;

		atascado = 0;
	}



	private void AIInput()
	{

		throttle = 1;

		Vector3 relativeP = transform.InverseTransformPoint(pointv3);

		// Steering is proportional to how far the target lies to the side in local space, and ends
		// up within ±1: 1 unit right gives 0.75, 4 units gives 1.
		horizontal = Mathf.Clamp(relativeP.x * 0.75f, -5.5f, 5.5f);

		if(horizontal > 1)

			horizontal = 1;

		else if(horizontal < -1)

			horizontal = -1;

		if(relativeP.magnitude < 30)
		{



		}
		else if(relativeP.magnitude > 250)
		{

			// The AI allows 250 units to its target before resetting, while the human car allows
			// 150.
			resetCar();

		}

		// Speed below 1 for more than 2 seconds counts as stuck and resets the car.
		if(mySpeed < 1 && finished == false)
		{

			atascado += 1 * Time.deltaTime;

			if(atascado > 2)
			{

				resetCar();

				atascado = 0;
			}

		}

		else

			atascado = 0;

		// The 0.0001 factor keeps the distance term under 1 while the target is within 10000
		// units, so it only orders cars aiming at the same waypoint: point 12 at 40 units gives
		// 9988.004.
		positionPoint = 10000 - point + relativeP.magnitude * 0.0001f;
	}



	void OnCollisionStay(Collision collisionInfo)
	{ //check if collision with ground
		// Any contact sets this; leaving any one collider clears it until the next OnCollisionStay
		// call.
		IsGrounded = true;

	}



	void OnCollisionExit(Collision collisionInfo)
	{ //check if collision with ground
		IsGrounded = false;

	}



	void LateUpdate()
	{

		rotateVisualWheels();

		engineSound();
	}



	void FixedUpdate()
	{

		if(IsGrounded)
		{

			// Engine force applies only when grounded and under maxSpeed. Grip applies only when
			// the car's up vector has a Y of more than 0.7, which is a tilt under about 45°.
			if(mySpeed < maxSpeed)

				carRigidbody.AddForce(engineForce * Time.deltaTime);

			if(transform.up.y > 0.7f)

				carRigidbody.AddForce(imp * Time.deltaTime);

		}

		// In FixedUpdate, Time.deltaTime returns the fixed step, so these forces scale with the
		// physics rate.
		if(mySpeed > maxSpeedToTurn)

			carRigidbody.AddTorque(turnVec * Time.deltaTime);

		else
			if(mySpeed < maxSpeedToTurn)
				return;


	}



	void setUpWheels()
	{//Inicializa las ruedas de cada coche

		if(null == frontLeftWheel || null == frontRightWheel || null == rearLeftWheel || null == rearRightWheel)
		{

			Debug.LogError("Faltan Ruedas");

			return;

		}
		else
		{

			// Only the set matters here, because rotateVisualWheels spins all four by the same
			// amount. If any wheel is missing, the inspector array is kept.
			wheelTransform = new Transform[] {frontLeftWheel, rearRightWheel, frontRightWheel, rearLeftWheel};


		}
	}



	void carPhysicsUpdate()
	{//Actualiza la fisica de los coches



		myRight = carTransform.right;

		velo = carRigidbody.velocity;

		// Velocity and forward direction are flattened onto XZ, so slopes and jumps do not feed
		// into speed or slide.
		tempVEC = new Vector3(velo.x, 0, velo.z);

		flatVelo = tempVEC;

		dir = transform.TransformDirection(carFwd);

		tempVEC = new Vector3(dir.x, 0, dir.z);

		flatDir = Vector3.Normalize(tempVEC);



		relativeVelocity = carTransform.InverseTransformDirection(flatVelo);

		slideSpeed = Vector3.Dot(myRight, flatVelo);

		mySpeed = flatVelo.magnitude;

		// Mathf.Sign returns 1 for zero, so only real backward motion flips the steering on the
		// ground.
		rev = Mathf.Sign(Vector3.Dot(flatVelo, flatDir));

		engineForce = flatDir * (power * throttle) * carMass;

		actualTurn = horizontal;



		if(rev < 0.1f && IsGrounded)
		{

			actualTurn = -actualTurn;

		}



		// The speed factor is capped at 0.05 and reaches it at 5% of maxSpeed. With turnSpeed 3
		// and full lock, torque is then 120 times the mass.
		turnVec = Vector3.up * turnSpeed * actualTurn * carMass * 800f * Mathf.Min(mySpeed / maxSpeed, 0.05f);

		// The previous drift gets a weight of about 0.95, so a new steering load blends in only a
		// few percent per frame.
		drift = Mathf.Lerp(Mathf.Abs(horizontal * (mySpeed / maxSpeed)), drift, (1 - Time.deltaTime) * 0.95f);

		// Grip is 100 at rest and reaches carGrip*(1+driftMin-drift) at speed 50: with the
		// defaults and no drift, that is 77.
		actualGrip = Mathf.Lerp(100, carGrip * (1 + driftMin - drift), mySpeed * 0.02f);

		// The sideways force opposes slideSpeed, which pulls the velocity back toward the car's
		// heading.
		imp = myRight * (-slideSpeed * carMass * actualGrip);

	}



	void slowVelocity()
	{

		carRigidbody.AddForce(-flatVelo * 0.8f);

	}



	public void sethorizontal(float h)
	{

		// Writes a static field, so the value is shared by every PlayerCar and is added to axis
		// input in checkInput.
		horizontalS = h;

	}



	public void setvertical(float v)
	{

		verticalS = v;

	}

	private float deviceAccelerometerSensitivity = 2f;



	void checkInput()
	{

		if(motioncontrol &&

			(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player)
		  )
		{

			if(motioncontrol)

			{

				accel = Input.acceleration * deviceAccelerometerSensitivity;

				// Tilt steering is scaled five times overall and can exceed ±1. The dead zone
				// zeroes tiny readings.
				if(accel.x > deadZone || accel.x < -deadZone)

				horizontal = accel.x * 2.5f;

			else

				horizontal = 0f;

			}

			throttle = 0;

			foreach(Touch touch in Input.touches)
			{

				// A touch in the bottom-right third of the screen accelerates, and one in the
				// bottom-left third gives -1. On 1920x1080 that is x > 1280 or x < 640 with y <
				// 360, and later touches win.
				if(touch.position.x > Screen.width - Screen.width / 3)
				{

					if(touch.position.y < Screen.height / 3)
					{

						throttle = 1;

					}

				}

				if(touch.position.x < Screen.width / 3)
				{

					if(touch.position.y < Screen.height / 3)
					{

						throttle = -1;

					}

				}
			}

		}
		else
		{

			if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player)
			{

				vertical2S = 0f;

				foreach(Touch touch in Input.touches)
				{

					if(touch.position.x > Screen.width - Screen.width / 8)
					{

						if(touch.position.y < Screen.height / 3)
						{

							vertical2S = 1f;

						}

					}
				}

			}

			// Steering sums the static value and the axis without clamping, while throttle is
			// clamped to ±1.
			horizontal = horizontalS + Input.GetAxis("Horizontal");

			throttle = Mathf.Clamp(vertical2S + verticalS + Input.GetAxis("Vertical"), -1, 1);

		}

		Vector3 relativeP = transform.InverseTransformPoint(pointv3);

		if(relativeP.magnitude < 30)
		{



		}
		else if(relativeP.magnitude > 150)
		{

			resetCar();

		}

		positionPoint = 10000 - point + relativeP.magnitude * 0.0001f;

	}



	void rotateVisualWheels()
	{
		if(null == wheelTransform[0])

			return;

		Vector3 lfwheelrot = LFWheelTransform.localEulerAngles;

		// Front wheels show 30° per unit of steering, so values above 1 turn them further.
		lfwheelrot.y = horizontal * 30;

		LFWheelTransform.localEulerAngles = lfwheelrot;



		Vector3 rfwheelrot = RFWheelTransform.localEulerAngles;

		rfwheelrot.y = horizontal * 30;

		RFWheelTransform.localEulerAngles = rfwheelrot;



		// Rotate visual wheels

		rotationAmount = carRight * (relativeVelocity.z * 1.6f * Time.deltaTime * Mathf.Rad2Deg);

		// relativeVelocity.z times 1.6, converted from radians to degrees per frame, spins each
		// wheel about its local X axis.
		wheelTransform[0].Rotate(rotationAmount);

		wheelTransform[1].Rotate(rotationAmount);

		wheelTransform[2].Rotate(rotationAmount);

		wheelTransform[3].Rotate(rotationAmount);

	}



	void engineSound()
	{

		if(null == audioSource)

			return;

		// Above maxSpeed the pitch is left as last set.
		if(mySpeed > maxSpeed)

			return;

		gear = 1;

		audioSource.mute = GameManager.mute || Time.timeScale == 0;

		// tempPitch is speed times 12/maxSpeed, and each higher band divides it further. With
		// maxSpeed 50 at speed 30, tempPitch is 7.2, band 4 gives 1.8, and the 0.5 offset makes
		// 2.3 on the ground before sonidoTono.
		float tempPitch = mySpeed / maxSpeed * 12;

		audioSource.pitch = tempPitch * 2;

		if(mySpeed > maxSpeed / 16)
		{

			audioSource.pitch = tempPitch;

			audioSource.pitch *= 1f / 1.5f;

			gear = 2;
		}

		if(mySpeed > maxSpeed / 4)
		{

			audioSource.pitch = tempPitch;

			audioSource.pitch *= 1f / 3f;

			gear = 3;
		}

		if(mySpeed > maxSpeed / 2)
		{

			audioSource.pitch = tempPitch;

			audioSource.pitch *= 1f / 4f;

			gear = 4;
		}

		if(mySpeed > maxSpeed / 1.41f)
		{

			audioSource.pitch = tempPitch;

			audioSource.pitch *= 1f / 5f;

			gear = 5;
		}

		if(mySpeed > maxSpeed / 1.18f)
		{

			audioSource.pitch = tempPitch;

			audioSource.pitch *= 1f / 6f;

			gear = 6;
		}

		if(!IsGrounded)
		{
			audioSource.pitch += 0.5f;
		}
		audioSource.pitch += 0.5f;
		audioSource.pitch *= sonidoTono;

	}

}
