/*
 * Runs either the player's car or a pursuing police car, depending on the police flag, by writing
 * throttle, brake, handbrake and steer inputs into the EVP.VehicleController on the same object
 * every frame. For the player, Start spawns the chosen car prefab from the "collection" and "car"
 * PlayerPrefs. setValues then derives speed, drive force, health and tire friction from
 * per-collection arrays indexed by carNr, and the touch handlers read those values each frame.
 * Police cars steer toward carToFollow and use raycast sensors to steer around tagged objects.
 * Both kinds lose health from hard collisions and from lying rolled over, switch smoke emitter
 * pairs as health falls, and are destroyed below zero health. Many timed flags are set with Invoke
 * and change back a fixed delay later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Needs a Rigidbody and an EVP.VehicleController on the same GameObject, and for the player also
/// EVP.VehicleAudio and EVP.VehicleTireEffects, because all of them are fetched with GetComponent
/// and used without checks.
/// </summary>
public class vehicleBehaviour : MonoBehaviour {
	public bool particles;
	/// <summary>
	/// Filled by setupDelorean from objects tagged "vonkjes"; the inspector length must not exceed
	/// the number of tagged objects, or the copy loop reads past the found array.
	/// </summary>
	public ParticleSystem[] vonkjes;
	/// <summary>
	/// Seconds spent continuously above speed 23 while canTravelTime is set; past 1 second, Update
	/// calls travelTime.
	/// </summary>
	float timeTravelTime;
	/// <summary>
	/// Cleared by travelTime and set again 2 seconds later by resetTimeTravel, so time travel fires
	/// at most once per 2 seconds.
	/// </summary>
	bool canTravelTime;
	/// <summary>
	/// Toggled by every travelTime call; it decides whether the grayscale effect is switched on or
	/// off.
	/// </summary>
	bool past;
	GameObject thunderSound;
	public GameObject bliksemLight;
	public GameObject forceField;
	/// <summary>
	/// launchedRocket becomes true 5 seconds after the launch, launchedRocket2 blocks a second
	/// trigger, and rocketLaunching holds driveCar's throttle at zero for the first 2 seconds.
	/// </summary>
	bool launchedRocket;
	bool launchedRocket2;
	bool rocketLaunching;
	/// <summary>
	/// Found by tag in setValues only for car 28 of collection 1, the only case in which
	/// checkGameOver uses it.
	/// </summary>
	GameObject rocket;

	/// <summary>
	/// Divides the two-finger brake force in the drive methods; car 26 sets it to 2, which halves
	/// that brake.
	/// </summary>
	public float brakeMultiplier = 1;
	public Transform oilDrop;
	public AudioSource blubSound;
	/// <summary>
	/// hasBoomed, hasBoomed2 and isBooming play the same roles for car 28 of collection 2 as the
	/// rocket flags above.
	/// </summary>
	bool hasBoomed;
	bool hasBoomed2;
	bool isBooming;

	public float maxSteer = 15f;                // Определяет наибольший угол поворота транспортного средства
	public float sensorLength = 5f;        // Определяет длину лучей сенсора  
	public float frontSensorStartPoint = 5f;               // Определяет откуда начинать сенсор
	public float frontSensorSideDistance = 1f;// Определяет длину лучей от начальной точки
	public float frontSensorAngle = 30f;             // Опередеяет вид лучей 
	public float sideWaySensorLenght = 2f;	// Опередеяет длину бокового луча
	public float avoidSpeed = 1f;     // Определяет скорость с которой машины делают "уклончивые" шаги
	/// <summary>
	/// Scales every handbrake value in driveCollection2 only; car 29 of collection 1 sets it to
	/// 0.2.
	/// </summary>
	float handbrakeFactor = 1;
	public Texture blackTex;
	/// <summary>
	/// The police mesh's own texture, saved in Start so that destroyPolice can put it back after
	/// the car was blackened.
	/// </summary>
	public Texture startTex;

	public GameObject policeMesh;

	/// <summary>
	/// For the player both are set from the healthAmount arrays in setValues; for police they keep
	/// their inspector values. checkHealth divides carHealth by startHealth.
	/// </summary>
	public  float startHealth, carHealth;
	/// <summary>
	/// One entry per carNr, chosen by collection 0, 1 or 2 (healthAmount, healthAmount2,
	/// healthAmount3).
	/// </summary>
	public int[] healthAmount;
	public int[] healthAmount2;
	public int[] healthAmount3;

	/// <summary>
	/// Halved once in Start, so every collision uses half the inspector value.
	/// </summary>
	public float damageConstant;
	public bool carDestroyed;
	public ParticleSystem explosionParticles;

	/// <summary>
	/// Three pairs of damage emitters; checkHealth switches on at most one pair, chosen by the
	/// health band.
	/// </summary>
	public ParticleSystem WLp;
	public ParticleSystem WRp;
	public ParticleSystem BLp;
	public ParticleSystem BRp;
	public ParticleSystem FLp;
	public ParticleSystem FRp;

	public GameObject guiObject;
	/// <summary>
	/// Once true, gameOver sends no further messages and OnCollisionEnter stops applying damage.
	/// </summary>
	public bool GameOver;
	public List<GameObject> policeCars;
	public Rigidbody rb;
	/// <summary>
	/// counting and timer track how long the car has stood nearly still (for turnarounds);
	/// gameoverCounting and gameoverTimer track slow driving for the arrest check.
	/// </summary>
	public bool counting, gameoverCounting;

	public float timer, gameoverTimer;
	/// <summary>
	/// True for 1 second after turnCarAround; throttle is reversed and Sensors is skipped while it
	/// is set.
	/// </summary>
	public bool turnCar;
	public bool noTouch;
	/// <summary>
	/// Added to handlingBiasBegin while a touch is held below speed 20; driveCar resets the bias to
	/// handlingBiasBegin every frame before touches are read.
	/// </summary>
	public float handlingBiasExtra = 0.05f;
	public Transform wheelFL;
	public Transform wheelFR;
	public Transform wheelBL;
	public Transform wheelBR;

	/// <summary>
	/// Found by tag in Start after the car prefab is spawned, and used only to place the wheel
	/// transforms.
	/// </summary>
	public Transform FR;
	public Transform FL;
	public Transform RR;
	public Transform RL;
	public bool gameStarted;

	public Transform mainCam;
	/// <summary>
	/// Per-collection arrays indexed by carNr. Each entry is used directly as throttle and scaled
	/// into top speed, drive force, tire friction and two-finger brake force; setValues multiplies
	/// the entry by 1.05 on every call, so repeated calls compound.
	/// </summary>
	public float[] motorPower;
	public float[] motorPower2;
	public float[] motorPower3;
	/// <summary>
	/// Become the engine audio's maxPitch, indexed by carNr for the matching collection.
	/// </summary>
	public float[] engineSound;
	public float[] engineSound2;
	public float[] engineSound3;
	/// <summary>
	/// Initial handlingBias for each car; the chosen value is also stored in handlingBiasBegin.
	/// </summary>
	public float[] handlingBias1;
	public float[]handlingBias2;
	public float[]handlingBias3;

	public bool police;
	/// <summary>
	/// Police cars drive only while this is true; activatePolice sets it and destroyPolice clears
	/// it.
	/// </summary>
	public bool canMove;
	public Transform carToFollow;
	public AudioSource policeCarAudio;
	/// <summary>
	/// Number of sensor rays that counted a hit in the last Sensors pass; Update steers a police
	/// car toward its target only when this is 0.
	/// </summary>
	int flag;
	GameObject boemSound;
	/// <summary>
	/// Short lock that stops one impact from scoring more than once; makeFalseHek clears it 0.1
	/// seconds later.
	/// </summary>
	public bool hekFalse;
	/// <summary>
	/// For the player these come from PlayerPrefs in Start; for police they keep their inspector
	/// values, so the carNr checks at the end of Start also apply to police cars whose numbers
	/// match.
	/// </summary>
	public int carNr;
	public int carCollection;
	public int numberCar;
	public bool dontActivatePolice;
	public GameObject theCar;
	/// <summary>
	/// Friction captured at the end of setValues; the touch loops restore it on every touch because
	/// two-finger reversing raises friction to 3.
	/// </summary>
	float tireFrictionSet;
	public float handlingBiasBegin;
	public GameObject[] tireEffectParticles;

	/// <summary>
	/// Runs on every enable, so a police car that destroyPolice deactivated and that is later
	/// re-enabled starts moving again 1.3 seconds after reactivation.
	/// </summary>
	void OnEnable(){
		if (this.police && !this.dontActivatePolice) {
			Invoke ("activatePolice", 1.3f);
		}
	}

	void activatePolice(){
		this.canMove = true;
		// The siren plays only when the AudioSource on policeCarAudio's object is enabled, which
		// lets the sound be turned off without touching this script.
		if (this.policeCarAudio.GetComponent<AudioSource> ().enabled) {
			this.policeCarAudio.Play ();
		}
	}

	void Awake () {
		
	}

	/// <summary>
	/// Prepares car 27 of collection 1: finds the forceField object and copies the spark particle
	/// systems with emission off, so sparks appear only while Update sees speed above 23.
	/// </summary>
	void setupDelorean(){
		forceField = GameObject.FindGameObjectWithTag ("forceField");
		canTravelTime = true;
		GameObject[] vonkjesAr = GameObject.FindGameObjectsWithTag ("vonkjes");
		for (int i = 0; i < vonkjes.Length; i++) {
			vonkjes [i] = vonkjesAr [i].GetComponent<ParticleSystem> ();
			vonkjes [i].enableEmission = false;
		}
	}

	/// <summary>
	/// Spawns oilDrop 2 units behind the car and plays blubSound, then schedules itself again, so
	/// once Start invokes it the car drops oil every 2 seconds for as long as the object lives.
	/// </summary>
	void dropOil(){
		Debug.Log ("dropping oil");
		blubSound.GetComponent<AudioSource> ().Play ();
		Instantiate(oilDrop, transform.position + transform.forward * -2f, Quaternion.identity);

		Invoke ("dropOil", 2f);
	}

	/// <summary>
	/// Switches between the normal and grayscale view, plays thunder, pushes nearby rigidbodies
	/// away from forceField, locks itself for 2 seconds and flashes bliksemLight for 0.05 seconds.
	/// </summary>
	void travelTime(){
		past = !past;
		thunderSound.GetComponent<AudioSource> ().Play ();
		if (past) {
			mainCam.GetComponent<GrayscaleEffect>().enabled = true;
			mainCam.GetComponent<GrayscaleEffect>().enabled = true;
		} else {
			mainCam.GetComponent<GrayscaleEffect>().enabled = false;
			mainCam.GetComponent<GrayscaleEffect>().enabled = false;
		}

			
		Vector3 explosionPos = forceField.transform.position;
		// Any Rigidbody whose collider lies within 10 units of forceField gets an explosion force
		// of 3,000,000 with 3 units of upward lift, including this car's own if it is inside the
		// sphere.
		Collider[] colliders = Physics.OverlapSphere(explosionPos, 10f);
		foreach (Collider hit in colliders) {
			Rigidbody rb = hit.GetComponent<Rigidbody>();

			if (rb != null)
				rb.AddExplosionForce(3000000f, explosionPos, 10f, 3.0f);
		}

		// Because canTravelTime is now false, Update's else branch resets timeTravelTime to 0 on
		// the next frame, so another trip needs a fresh second above speed 23.
		canTravelTime = false;
		Invoke ("resetTimeTravel", 2f);
		bliksemLight.SetActive (true);
		Invoke ("bliksemOff", 0.05f);
	}

	void bliksemOff(){
		this.bliksemLight.SetActive (false);
	}

	void resetTimeTravel(){
		canTravelTime = true;
	}

	// Use this for initialization
	void Start () {
		// Start finds scene-wide objects by tag, then configures either the player branch or the
		// police branch, and finally applies per-car physics overrides to both branches.
		thunderSound = GameObject.FindGameObjectWithTag ("thunderSound");
		// Example: a damageConstant of 4 in the inspector becomes 2 here.
		damageConstant /= 2f;
	
		// Settings value 0 forces particles on; any other value keeps the inspector setting. This
		// must run before setUpParticles, which reads the flag.
		if (PlayerPrefs.GetInt("settings") == 0) {
			particles = true;
		}

		setUpParticles ();
		boemSound = GameObject.FindGameObjectWithTag ("boemSound");

		if (!police) { // als het geen politiewagen is => speler

			if (PlayerPrefs.GetInt ("settings") != 1) {
				if (PlayerPrefs.GetInt ("battery") == 1) {
					
				}
			}

			// rb is assigned only for the player; police cars rely on the value set in the
			// inspector.
			rb = GetComponent<Rigidbody> ();


			carCollection = PlayerPrefs.GetInt ("collection");
			carNr = PlayerPrefs.GetInt ("car");

			// Builds the Resources path from the saved numbers; "F0" formats an int with no
			// decimals, so collection 1 and car 27 give "collection1/car27".
			theCar = (GameObject)Instantiate (Resources.Load ("collection" + carCollection.ToString ("F0")+ "/car" + carNr.ToString("F0")));
			theCar.transform.parent = this.gameObject.transform;
			// Car 27 gets different extras in collections 1 and 2; the oil loop starts 2 seconds
			// after spawn.
			if (carNr == 27 && carCollection == 1) {
				setupDelorean ();
			} else if (carNr == 27 && carCollection == 2) {
				Invoke ("dropOil", 2f);
			}

			// Each call returns the first object in the scene with that tag, so only the spawned
			// car should carry these four tags.
			FR = GameObject.FindGameObjectWithTag ("FR").transform;
			FL = GameObject.FindGameObjectWithTag ("FL").transform;
			RR = GameObject.FindGameObjectWithTag ("RR").transform;
			RL = GameObject.FindGameObjectWithTag ("RL").transform;

			// Moves the wheel transforms onto the spawned car's marker points; BL pairs with RL
			// and BR with RR.
			wheelFL.position = FL.position;
			wheelFR.position = FR.position;
			wheelBL.position = RL.position;
			wheelBR.position = RR.position;

			// Keeps the car slow before the game starts; setValues later sets the real top speed.
			GetComponent<EVP.VehicleController> ().maxSpeedForward = 8f;
			// A collection other than 0 to 2 leaves pitch and handling bias unchanged and
			// handlingBiasBegin at its inspector value.
			if (carCollection == 0) {
				GetComponent<EVP.VehicleAudio> ().engine.maxPitch = engineSound [carNr];
				GetComponent<EVP.VehicleController> ().handlingBias = handlingBias1 [carNr];
				handlingBiasBegin = handlingBias1 [carNr];
			} else if (carCollection == 1) {
				GetComponent<EVP.VehicleAudio> ().engine.maxPitch = engineSound2 [carNr];
				GetComponent<EVP.VehicleController> ().handlingBias = handlingBias2 [carNr];
				handlingBiasBegin = handlingBias2 [carNr];
			} else if (carCollection == 2) {
				GetComponent<EVP.VehicleAudio> ().engine.maxPitch = engineSound3 [carNr];
				GetComponent<EVP.VehicleController> ().handlingBias = handlingBias3 [carNr];
				handlingBiasBegin = handlingBias3 [carNr];
			}
		} else {
			// The police car chases the object tagged "mainCar". checkRotation starts its
			// 0.5-second self-repeating health loop here; for the player that loop starts in
			// setValues.
			carToFollow = GameObject.FindGameObjectWithTag ("mainCar").transform;
			startTex = policeMesh.GetComponent<Renderer> ().material.mainTexture;
			checkRotation ();
			guiObject = GameObject.FindGameObjectWithTag ("mainGui");
		}

		// These per-car overrides run for both branches and key on carNr and carCollection
		// together.
		if (carNr == 12 && carCollection == 0) {
			mainCam.GetComponent<GrayscaleEffect>().enabled = true;
			mainCam.GetComponent<Vignetting> ().enabled = true;
		}
		if (carNr == 4 && carCollection == 0) {
			this.GetComponent<EVP.VehicleController> ().centerOfMassPosition = 0.4f;
		}
		if (carNr == 10 || carNr == 9) {
			if (carCollection == 1) {
				rb.mass = 1500f;
				this.GetComponent<EVP.VehicleController> ().tireFriction = motorPower2 [carNr] * 1.1f;
				this.GetComponent<EVP.VehicleController> ().centerOfMassPosition = 0.4f;
			}
		}
		if (carNr == 15 && carCollection == 1) {
			this.GetComponent<EVP.VehicleController> ().centerOfMassPosition = 0.4f;
		}
		if (carNr == 2 || carNr == 3 || carNr == 4) {
			if (carCollection == 2) {
				this.GetComponent<EVP.VehicleController> ().centerOfMassPosition = 0.4f;
			}
		}
		if (carNr == 18 && carCollection == 2) {
			this.GetComponent<EVP.VehicleController> ().centerOfMassPosition = 0.4f;

		}
	}

	/// <summary>
	/// Starts all six emitters with emission off, and plays them only when particles is on, so
	/// checkHealth's emission switching has something to show.
	/// </summary>
	void setUpParticles(){
		WRp.enableEmission = false;
		WLp.enableEmission = false;
		BRp.enableEmission = false;
		BLp.enableEmission = false;
		FRp.enableEmission = false;
		FLp.enableEmission = false;
		if (particles) {
			WRp.Play ();
			WLp.Play ();
			BRp.Play ();
			BLp.Play ();
			FRp.Play ();
			FLp.Play ();
		}
	}

	/// <summary>
	/// Marks the game as started and, for the player only, turns the chosen car's stats into
	/// controller settings. Example: motorPower 0.8 becomes 0.84, giving maxSpeedForward 37.8,
	/// maxDriveForce 10500 and, in the default branch, tireFriction 0.924.
	/// </summary>
	public void setValues(){
		gameStarted = true;

		if (!police) {
			// The collection is read from PlayerPrefs again here, not from carCollection; both
			// hold the value Start loaded.
			if (PlayerPrefs.GetInt ("collection") == 0) {
				motorPower [carNr] *= 1.05f;
				GetComponent<EVP.VehicleController> ().maxSpeedForward = motorPower [carNr] * 45f;
				GetComponent<EVP.VehicleController> ().maxDriveForce = motorPower [carNr] * 12500f;
				this.carHealth = this.startHealth = healthAmount [carNr];
			} else if (PlayerPrefs.GetInt ("collection") == 1) {
				motorPower2 [carNr] *= 1.05f;
				GetComponent<EVP.VehicleController> ().maxSpeedForward = motorPower2 [carNr] * 45f;
				GetComponent<EVP.VehicleController> ().maxDriveForce = motorPower2 [carNr] * 12500f;
				this.carHealth = this.startHealth = healthAmount2[carNr];
			} else if (PlayerPrefs.GetInt ("collection") == 2) {
				motorPower3 [carNr] *= 1.05f;
				GetComponent<EVP.VehicleController> ().maxSpeedForward = motorPower3 [carNr] * 45f;
				GetComponent<EVP.VehicleController> ().maxDriveForce = motorPower3 [carNr] * 12500f;
				this.carHealth = this.startHealth = healthAmount3[carNr];
			}

			// Each call to setValues starts another self-rescheduling checkRotation chain.
			checkRotation ();

			// Per-car overrides follow; each branch sets tireFriction, and some replace the top
			// speed, steering angle, mass or other settings computed above.
			if (PlayerPrefs.GetInt ("collection") == 0) {
				if (carNr == 23) {
					//bus
					GetComponent<EVP.VehicleController> ().tireFriction = 0.5f;
					GetComponent<EVP.VehicleAudio> ().enabled = false;
					GetComponent<EVP.VehicleTireEffects> ().enabled = false;
					for (int i = 0; i < tireEffectParticles.Length; i++) {
						tireEffectParticles [i].SetActive (false);
					}
				} else if (carNr == 27) {
					GetComponent<EVP.VehicleController>().maxSpeedForward = 15f;
					// Car 27 uses motorPower itself as friction, without the usual 1.1 factor.
					GetComponent<EVP.VehicleController> ().tireFriction = motorPower [carNr];
					GetComponent<Rigidbody> ().angularDrag = 0f;

					// Wheels 2 and 3 also steer, and the steering angle is limited to 15 degrees.
					GetComponent<EVP.VehicleController> ().wheels [2].steer = true;
					GetComponent<EVP.VehicleController> ().wheels [3].steer = true;
					GetComponent<EVP.VehicleController> ().maxSteerAngle = 15f;

					rb.mass = 7000f;
				} else if (carNr == 26) {
					brakeMultiplier = 2;
					GetComponent<EVP.VehicleController>().maxSpeedForward = 20f;
					GetComponent<EVP.VehicleController> ().tireFriction = 0.5f;
				} else if (carNr == 12) {
					mainCam.GetComponent<GrayscaleEffect>().enabled = true;
					mainCam.GetComponent<Vignetting> ().enabled = true;
					GetComponent<EVP.VehicleController> ().tireFriction = motorPower [carNr];
				
				} else if (carNr == 25) {
					GetComponent<EVP.VehicleAudio> ().enabled = false;
					GetComponent<EVP.VehicleTireEffects> ().enabled = false;
					for (int i = 0; i < tireEffectParticles.Length; i++) {
						tireEffectParticles [i].SetActive (false);
					}

					this.GetComponent<EVP.VehicleController> ().maxSteerAngle = 65f;
					this.GetComponent<EVP.VehicleController> ().maxSpeedForward = 25f;
					this.GetComponent<EVP.VehicleController> ().tireFriction = motorPower [carNr] * 1.5f; 
				} else if (carNr == 19) {
					this.GetComponent<EVP.VehicleController> ().maxSteerAngle = 60f;
					GetComponent<EVP.VehicleController> ().tireFriction = motorPower [carNr] * 1.1f;
				} else if (carNr == 22) {
					this.GetComponent<EVP.VehicleController> ().maxSteerAngle = 20f;
					GetComponent<EVP.VehicleController> ().tireFriction = motorPower [carNr] * 1.1f;
				} else if (carNr == 24) {
					rb.mass = 2500f;
					GetComponent<EVP.VehicleController> ().tireFriction = motorPower [carNr] * 1.1f;
					// The 1.2 boost is applied after friction was computed, so it raises throttle
					// and brake force but not tireFriction.
					this.motorPower [carNr] *= 1.2f;
				} else {
					GetComponent<EVP.VehicleController> ().tireFriction = motorPower [carNr] * 1.1f; 
				}

			} else if (PlayerPrefs.GetInt ("collection") == 1) {

				if (carNr == 29) {
					rb.mass = 2500f;
					GetComponent<EVP.VehicleController> ().tireFriction = motorPower2 [carNr] * 1.1f;
					this.GetComponent<EVP.VehicleController> ().maxSpeedForward = 50f;
					// handbrakeFactor is read only by driveCollection2, which is the handler used
					// for collection 1.
					this.handbrakeFactor = 0.2f;
				} else if (carNr == 10) {
					Debug.Log ("QUAD");
					rb.mass = 1500f;
					GetComponent<EVP.VehicleController> ().tireFriction = motorPower2 [carNr] * 1.1f;
					this.GetComponent<EVP.VehicleController> ().centerOfMassPosition = 0.4f;
				} else if (carNr == 28) {
					rocket = GameObject.FindGameObjectWithTag ("rocketLauncher");
					rb.mass = 4000f;
					GetComponent<EVP.VehicleController> ().tireFriction = motorPower2 [carNr] * 1.1f;
				} else if (carNr == 24) {
					GetComponent<EVP.VehicleController> ().maxSpeedForward = 20f;
					this.GetComponent<EVP.VehicleController> ().maxSteerAngle = 15f;
					rb.mass = 4000f;
					GetComponent<EVP.VehicleController> ().tireFriction = motorPower2 [carNr] * 1.5f;
				} else {
					GetComponent<EVP.VehicleController> ().tireFriction = motorPower2 [carNr] * 1.1f;
				}
			} else if (PlayerPrefs.GetInt ("collection") == 2) {
				if (carNr == 28) {
					GetComponent<EVP.VehicleController> ().maxSpeedForward = 45f;
					GetComponent<EVP.VehicleController> ().tireFriction = motorPower3 [carNr] * 1.2f;
					GetComponent<EVP.VehicleController> ().maxSteerAngle = 60f;
				} else if (carNr == 29) {
					GetComponent<EVP.VehicleController> ().maxSpeedForward = 35f;
					GetComponent<EVP.VehicleController> ().tireFriction = motorPower3 [carNr] * 1.1f;
					rb.mass = 7000f;
				} else {
					GetComponent<EVP.VehicleController> ().tireFriction = motorPower3 [carNr] * 1.1f;
				}
			}

			// Recorded last so that it includes every per-car friction override above.
			this.tireFrictionSet = GetComponent<EVP.VehicleController> ().tireFriction;
		}
	}

	/// <summary>
	/// Touch driving for collection 0, run once per active touch and overwriting the inputs
	/// driveCar set just before. A touch on the left half steers negative and one on the right half
	/// steers positive, with speed bands below. A touch exactly at the middle matches neither side.
	/// </summary>
	void driveCollection1(){
		int i = 0;
		while (i < Input.touchCount) {
			Touch t = Input.GetTouch (i);
			float steerValue = 1;
			GetComponent<EVP.VehicleController> ().tireFriction = tireFrictionSet;
			if (t.position.x < Screen.width / 2 && gameStarted) {
				// Light braking that grows with speed: speed 30 gives 30 / 45 × 0.3 = 0.2.
				GetComponent<EVP.VehicleController> ().brakeInput = (GetComponent <EVP.VehicleController> ().speed / 45f) * 0.3f;
				// Below 15: throttle 0.7, handbrake 0.2. Below 20: throttle 1, handbrake 0.5.
				// Otherwise: throttle 0.1, full handbrake and steering scaled by speed, for
				// example speed 30 gives 30 / 45 × 0.8 ≈ 0.53.
				if (GetComponent <EVP.VehicleController> ().speed < 15f) {
					GetComponent <EVP.VehicleController> ().throttleInput = 0.7f;
					GetComponent <EVP.VehicleController> ().handbrakeInput = 0.2f;
					GetComponent <EVP.VehicleController> ().handlingBias = (handlingBiasBegin + handlingBiasExtra);
				}
				else if (GetComponent <EVP.VehicleController> ().speed < 20f) {
					GetComponent <EVP.VehicleController> ().throttleInput = 1f;
					GetComponent <EVP.VehicleController> ().handbrakeInput = 0.5f;
					GetComponent <EVP.VehicleController> ().handlingBias = (handlingBiasBegin + handlingBiasExtra);
				} else {
					GetComponent <EVP.VehicleController> ().throttleInput = 0.1f;
					steerValue = GetComponent <EVP.VehicleController> ().speed / 45f * 0.8f;
					GetComponent <EVP.VehicleController> ().handbrakeInput = 1f;
				}
				steerValue *= -1f;
				GetComponent <EVP.VehicleController> ().steerInput = steerValue;
			}
			if (t.position.x > Screen.width / 2 && gameStarted) {
				GetComponent<EVP.VehicleController> ().brakeInput = (GetComponent <EVP.VehicleController> ().speed / 45f) * 0.3f;
				if (GetComponent <EVP.VehicleController> ().speed < 15f) {
					GetComponent <EVP.VehicleController> ().throttleInput = 0.7f;
					GetComponent <EVP.VehicleController> ().handbrakeInput = 0.2f;
					GetComponent <EVP.VehicleController> ().handlingBias = (handlingBiasBegin + handlingBiasExtra);
				} else if (GetComponent <EVP.VehicleController> ().speed < 20f) {
					GetComponent <EVP.VehicleController> ().throttleInput = 1f;
					GetComponent <EVP.VehicleController> ().handbrakeInput = 0.5f;
					GetComponent <EVP.VehicleController> ().handlingBias = (handlingBiasBegin + handlingBiasExtra);
				} else {
					GetComponent <EVP.VehicleController> ().throttleInput = 0.1f;
					steerValue = GetComponent <EVP.VehicleController> ().speed / 45f * 0.8f;
					GetComponent <EVP.VehicleController> ().handbrakeInput = 1f;
				}
				GetComponent <EVP.VehicleController> ().steerInput = steerValue;
			}

			// With two or more fingers, a car slower than 10 reverses with raised friction, and a
			// faster car stops steering and brakes hard. Example: motorPower 0.84 and
			// brakeMultiplier 2 give brake 0.126. The check repeats for every touch with the same
			// result.
			if (Input.touchCount > 1) {
				if (rb.velocity.magnitude < 10) {
					GetComponent<EVP.VehicleController> ().throttleInput = -1;
					GetComponent <EVP.VehicleController> ().tireFriction = 3;
				} else {
					GetComponent <EVP.VehicleController> ().steerInput = 0;
					GetComponent <EVP.VehicleController> ().brakeInput = motorPower [carNr] * 0.3f * (1 / brakeMultiplier);
					GetComponent<EVP.VehicleController> ().handbrakeInput = 1;
					GetComponent<EVP.VehicleController> ().throttleInput = 0;
				}
			} 
			i++;
		}
	}

	/// <summary>
	/// Same scheme as driveCollection1 but for collection 1: it uses motorPower2 and multiplies
	/// every handbrake value by handbrakeFactor, so with 0.2 the bands give 0.04, 0.1 and 0.2.
	/// </summary>
	void driveCollection2(){
		int i = 0;
		while (i < Input.touchCount) {
			Touch t = Input.GetTouch (i);
			float steerValue = 1;
			GetComponent<EVP.VehicleController> ().tireFriction = tireFrictionSet;
			if (t.position.x < Screen.width / 2 && gameStarted) {
				GetComponent<EVP.VehicleController> ().brakeInput = (GetComponent <EVP.VehicleController> ().speed / 45f) * 0.3f;
				if (GetComponent <EVP.VehicleController> ().speed < 15f) {
					GetComponent <EVP.VehicleController> ().throttleInput = 0.7f;
					GetComponent <EVP.VehicleController> ().handbrakeInput = 0.2f * handbrakeFactor;
					GetComponent <EVP.VehicleController> ().handlingBias = (handlingBiasBegin + handlingBiasExtra);
				}
				else if (GetComponent <EVP.VehicleController> ().speed < 20f) {
					GetComponent <EVP.VehicleController> ().throttleInput = 1f;
					GetComponent <EVP.VehicleController> ().handbrakeInput = 0.5f * handbrakeFactor;
					GetComponent <EVP.VehicleController> ().handlingBias = (handlingBiasBegin + handlingBiasExtra);
				} else {
					GetComponent <EVP.VehicleController> ().throttleInput = 0.1f;
					steerValue = GetComponent <EVP.VehicleController> ().speed / 45f * 0.8f;
					GetComponent <EVP.VehicleController> ().handbrakeInput = 1f * handbrakeFactor;
				}
				GetComponent <EVP.VehicleController> ().steerInput = -steerValue;
			}
			if (t.position.x > Screen.width / 2 && gameStarted) {
				GetComponent<EVP.VehicleController> ().brakeInput = (GetComponent <EVP.VehicleController> ().speed / 45f) * 0.3f;
				if (GetComponent <EVP.VehicleController> ().speed < 15f) {
					GetComponent <EVP.VehicleController> ().throttleInput = 0.7f;
					GetComponent <EVP.VehicleController> ().handbrakeInput = 0.2f * handbrakeFactor;
					GetComponent <EVP.VehicleController> ().handlingBias = (handlingBiasBegin + handlingBiasExtra);
				} else if (GetComponent <EVP.VehicleController> ().speed < 20f) {
					GetComponent <EVP.VehicleController> ().throttleInput = 1f;
					GetComponent <EVP.VehicleController> ().handbrakeInput = 0.5f * handbrakeFactor;
					GetComponent <EVP.VehicleController> ().handlingBias = (handlingBiasBegin + handlingBiasExtra);
				} else {
					GetComponent <EVP.VehicleController> ().throttleInput = 0.1f;
					steerValue = GetComponent <EVP.VehicleController> ().speed / 45f * 0.8f;
					GetComponent <EVP.VehicleController> ().handbrakeInput = 1f * handbrakeFactor;
				}
				GetComponent <EVP.VehicleController> ().steerInput = steerValue;
			}

			if (Input.touchCount > 1) {
				if (rb.velocity.magnitude < 10) {
					GetComponent<EVP.VehicleController> ().throttleInput = -1;
					GetComponent <EVP.VehicleController> ().tireFriction = 3;
				} else {
					GetComponent <EVP.VehicleController> ().steerInput = 0;
					GetComponent <EVP.VehicleController> ().brakeInput = motorPower2 [carNr] * 0.3f * (1 / brakeMultiplier);
					GetComponent<EVP.VehicleController> ().handbrakeInput = 1f;
					GetComponent<EVP.VehicleController> ().throttleInput = 0;
				}
			} 
			i++;
		}
	}

	/// <summary>
	/// Same scheme as driveCollection1 for collection 2, using motorPower3 for the two-finger
	/// brake.
	/// </summary>
	void driveCollection3(){
		int i = 0;
		while (i < Input.touchCount) {
			Touch t = Input.GetTouch (i);
			float steerValue = 1;
			GetComponent<EVP.VehicleController> ().tireFriction = tireFrictionSet;
			if (t.position.x < Screen.width / 2 && gameStarted) {
				GetComponent<EVP.VehicleController> ().brakeInput = (GetComponent <EVP.VehicleController> ().speed / 45f) * 0.3f;
				if (GetComponent <EVP.VehicleController> ().speed < 15f) {
					GetComponent <EVP.VehicleController> ().throttleInput = 0.7f;
					GetComponent <EVP.VehicleController> ().handbrakeInput = 0.2f;
					GetComponent <EVP.VehicleController> ().handlingBias = (handlingBiasBegin + handlingBiasExtra);
				}
				else if (GetComponent <EVP.VehicleController> ().speed < 20f) {
					GetComponent <EVP.VehicleController> ().throttleInput = 1f;
					GetComponent <EVP.VehicleController> ().handbrakeInput = 0.5f;
					GetComponent <EVP.VehicleController> ().handlingBias = (handlingBiasBegin + handlingBiasExtra);
				} else {
					GetComponent <EVP.VehicleController> ().throttleInput = 0.1f;
					steerValue = GetComponent <EVP.VehicleController> ().speed / 45f * 0.8f;
					GetComponent <EVP.VehicleController> ().handbrakeInput = 1f;
				}
				GetComponent <EVP.VehicleController> ().steerInput = -steerValue;
			}
			if (t.position.x > Screen.width / 2 && gameStarted) {
				GetComponent<EVP.VehicleController> ().brakeInput = (GetComponent <EVP.VehicleController> ().speed / 45f) * 0.3f;
				if (GetComponent <EVP.VehicleController> ().speed < 15f) {
					GetComponent <EVP.VehicleController> ().throttleInput = 0.7f;
					GetComponent <EVP.VehicleController> ().handbrakeInput = 0.2f;
					GetComponent <EVP.VehicleController> ().handlingBias = (handlingBiasBegin + handlingBiasExtra);
				} else if (GetComponent <EVP.VehicleController> ().speed < 20f) {
					GetComponent <EVP.VehicleController> ().throttleInput = 1f;
					GetComponent <EVP.VehicleController> ().handbrakeInput = 0.5f;
					GetComponent <EVP.VehicleController> ().handlingBias = (handlingBiasBegin + handlingBiasExtra);
				} else {
					GetComponent <EVP.VehicleController> ().throttleInput = 0.1f;
					steerValue = GetComponent <EVP.VehicleController> ().speed / 45f * 0.8f;
					GetComponent <EVP.VehicleController> ().handbrakeInput = 1f;
				}
				GetComponent <EVP.VehicleController> ().steerInput = steerValue;
			}

			if (Input.touchCount > 1) {
				if (rb.velocity.magnitude < 10) {
					GetComponent<EVP.VehicleController> ().throttleInput = -1;
					GetComponent <EVP.VehicleController> ().tireFriction = 3;
				} else {
					GetComponent <EVP.VehicleController> ().steerInput = 0;
					GetComponent <EVP.VehicleController> ().brakeInput = motorPower3 [carNr] * 0.3f * (1 / brakeMultiplier);
					GetComponent<EVP.VehicleController> ().handbrakeInput = 1f;
					GetComponent<EVP.VehicleController> ().throttleInput = 0;
				}
			} 
			i++;
		}
	}

	/// <summary>
	/// Sets baseline inputs each frame: full motor power forward, or reversed during a turnaround,
	/// unless the game is over or a rocket or boom pause is running, in which case the car is
	/// braked. The touch handlers then overwrite these, and finally the heading nudges are applied.
	/// </summary>
	void driveCar(){
		if (!GameOver && !rocketLaunching && !isBooming) {
			// Falling below y = -5 destroys the player car, which also ends the game.
			if (transform.position.y < -5f) {
				destroyCar ();
			}

			if (carCollection == 0) {
				if (!turnCar) {
					GetComponent<EVP.VehicleController> ().throttleInput = motorPower [carNr];
				}else {
					GetComponent<EVP.VehicleController> ().throttleInput = -1 * motorPower [carNr];
				}
			} else if (carCollection == 1) {
				if (!turnCar) {
					GetComponent<EVP.VehicleController> ().throttleInput = motorPower2 [carNr];
				}else {
					GetComponent<EVP.VehicleController> ().throttleInput = -1 * motorPower2 [carNr];
				}
			} else if (carCollection == 2) {
				if (!turnCar) {
					GetComponent<EVP.VehicleController> ().throttleInput = motorPower3 [carNr];
				}else {
					GetComponent<EVP.VehicleController> ().throttleInput = -1 * motorPower3 [carNr];
				}
			}
			GetComponent<EVP.VehicleController> ().brakeInput = 0;
			GetComponent<EVP.VehicleController> ().handbrakeInput = 0;
		} else {
			GetComponent <EVP.VehicleController> ().throttleInput = 0;
			GetComponent <EVP.VehicleController> ().brakeInput = 1;
			GetComponent<EVP.VehicleController> ().handbrakeInput = 1;
		}
		// Resetting the bias every frame means the touch bonus lasts only while a touch is held.
		GetComponent<EVP.VehicleController> ().handlingBias = handlingBiasBegin;
		// The touch handlers still run during a rocket or boom pause, so a held touch replaces the
		// zero throttle set above.
		if(!GameOver) {
			if (carCollection == 0) {
				driveCollection1 ();
			} else if (carCollection == 1) {
				driveCollection2 ();
			} else if (carCollection == 2) {
				driveCollection3 ();
			} 
		}

		// With no touches, steering returns to 0 and the heading nudges below apply.
		if (Input.touchCount == 0) {
			GetComponent<EVP.VehicleController> ().steerInput = 0;
			noTouch = true;
		} else {
			noTouch = false;
		}

		// When the yaw is within 15 degrees of 0, 90, 180 or 270, a 0.01 steer turns the car
		// toward that axis. Example: yaw 350 gets +0.01 and yaw 95 gets -0.01; an exact axis
		// heading gets no nudge.
		if (noTouch) {
			if (rb.gameObject.transform.eulerAngles.y < 360f && rb.gameObject.transform.eulerAngles.y > 345f)
				GetComponent<EVP.VehicleController> ().steerInput = 0.01f;
			else if (rb.gameObject.transform.eulerAngles.y > 0 && 
				rb.gameObject.transform.eulerAngles.y < 15f)
				GetComponent<EVP.VehicleController> ().steerInput = -0.01f;

			if (rb.gameObject.transform.eulerAngles.y < 90f && rb.gameObject.transform.eulerAngles.y > 75f)
				GetComponent<EVP.VehicleController> ().steerInput = 0.01f;
			else if (rb.gameObject.transform.eulerAngles.y > 90f && 
				rb.gameObject.transform.eulerAngles.y < 105f)
				GetComponent<EVP.VehicleController> ().steerInput = -0.01f;

			if (rb.gameObject.transform.eulerAngles.y < 180f && rb.gameObject.transform.eulerAngles.y > 165f)
				GetComponent<EVP.VehicleController> ().steerInput = 0.01f;
			else if (rb.gameObject.transform.eulerAngles.y > 180f && 
				rb.gameObject.transform.eulerAngles.y < 195f)
				GetComponent<EVP.VehicleController> ().steerInput = -0.01f;

			if (rb.gameObject.transform.eulerAngles.y < 270f && rb.gameObject.transform.eulerAngles.y > 255f)
				GetComponent<EVP.VehicleController> ().steerInput = 0.01f;
			else if (rb.gameObject.transform.eulerAngles.y > 270f && 
				rb.gameObject.transform.eulerAngles.y < 285f)
				GetComponent<EVP.VehicleController> ().steerInput = -0.01f;
		}

		// Before the game starts, only a 10-degree window around 0 is nudged, and this overrides
		// any earlier steer value for that window.
		if (!gameStarted) {
			if (rb.gameObject.transform.eulerAngles.y < 360f && rb.gameObject.transform.eulerAngles.y > 350f)
				GetComponent<EVP.VehicleController> ().steerInput = 0.01f;
			else if (rb.gameObject.transform.eulerAngles.y > 0 && 
				rb.gameObject.transform.eulerAngles.y < 10f)
				GetComponent<EVP.VehicleController> ().steerInput = -0.01f;
		}
	}

	/// <summary>
	/// Police driving: deactivates the car if it falls away, otherwise sets throttle from the
	/// distance to the target, and runs the obstacle sensors unless it is reversing.
	/// </summary>
	void drivePolice(){
		float distance = Vector3.Distance (transform.position, carToFollow.transform.position);

		// A police car that falls off is only deactivated: it is not scored and not marked
		// destroyed.
		if (transform.position.y < -5f) {
			this.canMove = false;
			gameObject.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 0);
			gameObject.SetActive (false);
		}

		// Update runs after this and, if the car is slow, sets counting again with a new timer. So
		// within 5 units the stillness timer restarts every frame and no turnaround starts.
		if (distance < 5) {
			counting = false;
		}

		if (!canMove) {
			
		}

		if (canMove && !carDestroyed) {
			if (!turnCar) {
				// Equals 0.8 × (1 − 1.5 / distance): at 15 units 0.72, at 3 units 0.4, at 1.5
				// units 0, and negative (reversing) when closer.
				GetComponent<EVP.VehicleController> ().throttleInput = 0.8f * ((distance / 1.5f) - 1) / (distance / 1.5f);
			}else {
				GetComponent<EVP.VehicleController> ().throttleInput = -1;
			}
			GetComponent<EVP.VehicleController> ().brakeInput = 1 - (distance - 1)/distance;
			GetComponent<EVP.VehicleController> ().handbrakeInput = 0;
			GetComponent<EVP.VehicleController> ().brakeInput = 0.2f;
		}
		if (carDestroyed) {
			GetComponent<EVP.VehicleController> ().throttleInput = 0;
			GetComponent<EVP.VehicleController> ().brakeInput = 1;
		}

		// While turnCar is set Sensors is skipped, so flag keeps its value from the last pass.
		if (!this.turnCar) {
			Sensors ();
		}


	}

	/// <summary>
	/// Casts forward rays from a point frontSensorStartPoint ahead, plus side rays from the pivot.
	/// Tagged hits on the right push avoidMultiplier negative and hits on the left push it positive
	/// (1 for straight rays, 0.5 for angled and side rays), and flag counts the hits. Example:
	/// right forward ray −1 plus left side ray +0.5 gives −0.5.
	/// </summary>
	void Sensors()
	{
		flag = 0;                     //сначало обнуляем флаг
		float avoidMultiplier = 0;                 // Создаем переменную которая будет изменяться под условие 
		RaycastHit hit;

		// In Unity a positive angle around up turns forward toward the right, so sensorDir1 angles
		// right and sensorDir2 angles left.
		Vector3 sensorDir1 = Quaternion.AngleAxis(frontSensorAngle, transform.up) * transform.forward;
		Vector3 sensorDir2 = Quaternion.AngleAxis(-frontSensorAngle, transform.up) * transform.forward;

		Vector3 sensorStartPos;				// Определяем переменную в которой будет хранится старт наших лучей

		sensorStartPos = transform.position;	
		sensorStartPos += transform.forward * frontSensorStartPoint; // начальная точка лежит впереди объекта, а не в его pivot point,
		// это мы делаем для того чтобы избежать влияния луча на не важный объект вроде обочины
		if(Physics.Raycast(sensorStartPos, transform.forward, out hit,sensorLength)) //пускаем луч из точки sensorStartPos вперед (.forward) и отслеживаем результат 
		{
			// The centre ray counts any collider, whatever its tag, but adds nothing to the
			// steering direction.
			flag += 1; 
			Debug.DrawLine(sensorStartPos,hit.point,Color.white);   // отмечаем наше препятствие линией
		}

		// The angled right ray is tried only when the straight right ray hits nothing at all.
		sensorStartPos += transform.right * frontSensorSideDistance;//смещаем луч вбок 
		if(Physics.Raycast(sensorStartPos, transform.forward, out hit,sensorLength))
		{

			if (hit.transform.CompareTag ("carTrigger") || hit.transform.CompareTag ("obstacle") || hit.transform.CompareTag ("_policeCar") ||
			   hit.transform.CompareTag ("_armyJeep") || hit.transform.CompareTag ("_swat") || hit.transform.CompareTag ("_tank") || hit.transform.CompareTag ("_trafficCar")) {
				flag += 1;
				avoidMultiplier -= 1f;
				Debug.DrawLine (sensorStartPos, hit.point, Color.white);
			}
		}
		else if( Physics.Raycast (sensorStartPos, sensorDir1, out hit, sensorLength)) //пробуем наклонный луч 
		{
			
			if (hit.transform.CompareTag ("carTrigger") || hit.transform.CompareTag ("obstacle") || hit.transform.CompareTag ("_policeCar") ||
			   hit.transform.CompareTag ("_armyJeep") || hit.transform.CompareTag ("_swat") || hit.transform.CompareTag ("_tank") || hit.transform.CompareTag ("_trafficCar")) {
				flag += 1;
				avoidMultiplier -= 0.5f;
				Debug.DrawLine (sensorStartPos, hit.point, Color.white);
			}
		}


		if (Physics.Raycast (transform.position, transform.right, out hit, sideWaySensorLenght)) //испускаем луч из pivot point боком для определения препятствия сбоку 
																								// например когда машина поворачивает и боком ударяется об некий объект препятствие 
		{
			
			if (hit.transform.CompareTag ("carTrigger") || hit.transform.CompareTag ("obstacle") || hit.transform.CompareTag ("_policeCar") ||
			   hit.transform.CompareTag ("_armyJeep") || hit.transform.CompareTag ("_swat") || hit.transform.CompareTag ("_tank") || hit.transform.CompareTag ("_trafficCar")) {
				flag += 1;
				avoidMultiplier -= 0.5f;
				Debug.DrawLine (transform.position, hit.point, Color.white);
			}
		}
		//эти лучи выпускают с другой стороны, логика такая же 
		sensorStartPos -= transform.right * frontSensorSideDistance * 2;

		if(Physics.Raycast(sensorStartPos, transform.forward, out hit,sensorLength))
		{

			if (hit.transform.CompareTag ("obstacle") || hit.transform.CompareTag ("_policeCar") || 
				hit.transform.CompareTag ("_armyJeep") || hit.transform.CompareTag ("_swat") || hit.transform.CompareTag ("_tank") || hit.transform.CompareTag ("_trafficCar")) {
				flag += 1;
				avoidMultiplier += 1f;
				Debug.DrawLine (sensorStartPos, hit.point, Color.white);
			}
		}
		else if(Physics.Raycast(sensorStartPos, sensorDir2, out hit, sensorLength))
		{
			
			if (hit.transform.CompareTag ("obstacle") || hit.transform.CompareTag ("_policeCar") ||
				hit.transform.CompareTag ("_armyJeep") || hit.transform.CompareTag ("_swat") || hit.transform.CompareTag ("_tank") || hit.transform.CompareTag ("_trafficCar")) {
				flag += 1;
				avoidMultiplier += 0.5f;
				Debug.DrawLine (sensorStartPos, hit.point, Color.white);
			}
		}


		if(Physics.Raycast(transform.position, -transform.right, out hit,sideWaySensorLenght))
		{
			
			if (hit.transform.CompareTag ("obstacle") || hit.transform.CompareTag ("_policeCar") || 
				hit.transform.CompareTag ("_armyJeep") || hit.transform.CompareTag ("_swat") || hit.transform.CompareTag ("_tank") || hit.transform.CompareTag ("_trafficCar")) {
				flag +=1;
				avoidMultiplier += 0.5f;
				Debug.DrawLine(transform.position,hit.point,Color.white);
			}
		}


		// если препятствие прямо впереди, направление уклонения выбирается по нормали препятствия
		sensorStartPos = transform.position;	
		// If the hits cancel or only the centre ray fired, the obstacle's world-space normal x
		// picks the side: negative gives −1, otherwise +1.
		sensorStartPos += transform.forward * frontSensorStartPoint;

		if (avoidMultiplier == 0) {
			if (Physics.Raycast (sensorStartPos, transform.forward, out hit, sensorLength)) {
				if (hit.transform.CompareTag ("obstacle") || hit.transform.CompareTag ("_policeCar") || 
					hit.transform.CompareTag ("_armyJeep") || hit.transform.CompareTag ("_swat") || hit.transform.CompareTag ("_tank") || hit.transform.CompareTag ("_trafficCar")) {
					if (hit.normal.x < 0) {
						avoidMultiplier = -1;
					} else {
						avoidMultiplier = 1;
					}
					Debug.DrawLine (sensorStartPos, hit.point, Color.white);
				}
			}
		}

		// When no ray counted, steering is left to GetSteer, which Update calls only when flag is
		// 0.
		if (flag != 0) 
		{
			AvoidSteer(avoidMultiplier); // если флаг не равен "0", машина начинает маневры избежания
		}
	}

	/// <summary>
	/// Steer equals avoidSpeed × sensitivity; with avoidSpeed 1 and one straight plus one side hit
	/// on the right, the steer is −1.5.
	/// </summary>
	void AvoidSteer(float sensitivity)
	{
		GetComponent<EVP.VehicleController>().steerInput = 1 * avoidSpeed * sensitivity;
	}

	// Update is called once per frame
	void Update () {
		// The player car runs touch driving; a police car runs pursuit and steers toward its
		// target only when no sensor counted a hit.
		if (!police) {
			driveCar ();
			if (carNr == 27 && carCollection == 1) {
				// Above speed 23, sparks show and time accumulates; falling below speed or losing
				// canTravelTime hides them and resets the count.
				if (rb.velocity.magnitude > 23f && canTravelTime) {
					for (int i = 0; i < vonkjes.Length; i++) {
						vonkjes [i].enableEmission = true;
					}
					timeTravelTime += Time.deltaTime;
					if (timeTravelTime > 1f) {
						travelTime ();
					}
				} else {
					for (int i = 0; i < vonkjes.Length; i++) {
						vonkjes [i].enableEmission = false;
					}
					timeTravelTime = 0f;
				}
			}
		} else {
			drivePolice ();
			if (flag == 0) {
				GetSteer ();
			}
		}

		// Applies to both kinds of car: under 0.5 speed on both x and z for more than 0.15 seconds
		// starts a 1-second reverse through checkTime.
		if (Mathf.Abs (rb.velocity.x) < 0.5f && Mathf.Abs (rb.velocity.z) < 0.5f) {
			if (!counting) {
				timer = Time.time;
				counting = true;
			}
			checkTime ();
		} else {
			counting = false;
		}

		if (!police) {
			// The player moving under 3 on both x and z for more than 1.3 seconds lets
			// checkGameOver test for nearby pursuers every frame.
			if (Mathf.Abs (rb.velocity.x) < 3f && Mathf.Abs (rb.velocity.z) < 3f) {
				if (!gameoverCounting) {
					gameoverTimer = Time.time;
					gameoverCounting = true;
				}
				checkGameOver ();
			} else {
				gameoverCounting = false;
			}
		}
	}

	/// <summary>
	/// Projects the target onto this car's height and converts it to local space; x divided by
	/// length is the sideways share of the bearing. Example: 10 ahead and 10 right gives about
	/// 0.707, and while reversing the steer is −2.12.
	/// </summary>
	void GetSteer() {
		Vector3 relativeVector = transform.InverseTransformPoint(new Vector3(carToFollow.position.x, transform.position.y, carToFollow.position.z));
		float newSteer = (relativeVector.x / relativeVector.magnitude);

		if (!this.turnCar) {
			GetComponent<EVP.VehicleController>().steerInput = newSteer;
		} else {
			GetComponent<EVP.VehicleController>().steerInput = -newSteer*3f;
		}
	}

	/// <summary>
	/// Rebuilds the list of pursuers from four tags on every call, then busts the player if any
	/// pursuer that is not destroyed is within 3 units. Every object with those tags must carry
	/// vehicleBehaviour. Car 28 of collections 1 and 2 gets one escape while upright.
	/// </summary>
	void checkGameOver(){
		if((Time.time - gameoverTimer) > 1.3f && !GameOver){
			policeCars = new List<GameObject>();
			GameObject[] ar = GameObject.FindGameObjectsWithTag("_policeCar");
			foreach (GameObject item in ar) {
				policeCars.Add (item);
			}
			ar = GameObject.FindGameObjectsWithTag ("_swat");
			foreach (GameObject item in ar) {
				policeCars.Add (item);
			}
			ar = GameObject.FindGameObjectsWithTag ("_armyJeep");
			foreach (GameObject item in ar) {
				policeCars.Add (item);
			}

			ar = GameObject.FindGameObjectsWithTag ("_tank");
			foreach (GameObject item in ar) {
				policeCars.Add (item);
			}

			foreach (GameObject carObj in policeCars) {
				if (Vector3.Distance (gameObject.transform.position, carObj.transform.position) < 3f && !carObj.GetComponent<vehicleBehaviour> ().carDestroyed) {
					if (carNr == 28 && carCollection == 1 && !launchedRocket) {
						// z between 85 and 275 degrees means the car is lying beyond roughly a
						// quarter roll, the same test checkRotation uses.
						if (gameObject.transform.eulerAngles.z > 85f && gameObject.transform.eulerAngles.z < 275f) {
							gameOver("busted");
						} else {
							// launchedRocket2 never clears, so during the 5 seconds before
							// launchedRocket is set a nearby pursuer causes nothing; after that
							// the same check reaches the plain busted branch.
							if (!launchedRocket2) {
								launchedRocket2 = true;
								rocket.GetComponent<Animator>().SetTrigger("launchRocket");
							Invoke ("setLaunchedTrue", 5f);
							rocketLaunching = true;
							Invoke ("setRocketLaunchingFalse", 2f);

							}
						}
					} else if (carNr == 28 && carCollection == 2 && !hasBoomed) {
						// The boom escape for car 28 of collection 2 mirrors the rocket: a
						// 2-second pause in driving, and after 5 seconds the next close pursuer
						// means busted.
						if (gameObject.transform.eulerAngles.z > 85f && gameObject.transform.eulerAngles.z < 275f) {
							gameOver("busted");
						} else if (!hasBoomed2) {
							hasBoomed2 = true;
							GameObject.FindGameObjectWithTag ("boomBus").GetComponent<Animator> ().SetTrigger ("boomBus");
							Invoke ("setBoomingTrue", 5f);
							isBooming = true;
							Invoke ("setBoomingFalse", 2f);
						}
						
					} else {
						gameOver ("busted");
					}
				}
			}
		}
	}

	/// <summary>
	/// Invoke targets for the rocket and boom timers; each only sets one flag.
	/// </summary>
	void setRocketLaunchingFalse(){
		rocketLaunching = false;
	}

	void setLaunchedTrue(){
		launchedRocket = true;
	}

	void setBoomingFalse(){
		isBooming = false;
	}

	void setBoomingTrue(){
		hasBoomed = true;
	}

	/// <summary>
	/// Sends at most one message: "busted" becomes "arrested" and any other text becomes "wrecked".
	/// The flag is then set in either case.
	/// </summary>
	void gameOver(string text){
		Debug.Log ("sending gameover message");
		if (!GameOver) {
			if (text == "busted") {
				guiObject.SendMessage ("gameOver", "arrested");
			} else {
				guiObject.SendMessage ("gameOver", "wrecked");
			}
		}
		GameOver = true;
	}

	/// <summary>
	/// Called every frame while the car is nearly still; after 0.15 seconds of stillness it starts
	/// a turnaround.
	/// </summary>
	void checkTime(){
		if ((Time.time - timer) > 0.15f  ) {
			turnCarAround ();
		}
	}

	/// <summary>
	/// Resetting timer means continued stillness triggers another turnaround 0.15 seconds later;
	/// each one schedules its own stopTurn.
	/// </summary>
	void turnCarAround(){
		timer = Time.time;
		this.turnCar = true;
		Invoke ("stopTurn", 1f);
	}

	void stopTurn(){
		this.turnCar = false;
	}

	/// <summary>
	/// The player car explodes after 0.5 seconds, turns every child renderer not tagged "fire"
	/// black and ends the game. A police car scores 30, blackens, explodes at once, fades its siren
	/// and is recycled after 5 seconds.
	/// </summary>
	void destroyCar(){
		if (!carDestroyed) {
			if (!police) {
				Invoke ("explodeCar", 0.5f);

				Renderer[] renderAr = this.gameObject.GetComponentsInChildren<Renderer>();
				foreach (Renderer rend in renderAr) {
					if (!rend.gameObject.CompareTag ("fire")) {
						rend.material.mainTexture = blackTex;
					}
				}

				boemSound.GetComponent<AudioSource> ().Play ();
			} else {
				// StartCoroutine fails on an inactive GameObject, so the pitch fade starts only
				// when the car is active.
				if (gameObject.active) {
					StartCoroutine (pitchDown ());
				}
				guiObject.SendMessage ("addScore", 30);
				this.carDestroyed = true;
				policeMesh.GetComponent<Renderer> ().material.mainTexture = blackTex;
				explosionParticles.Play ();
				Invoke ("destroyPolice", 5f);
				// The boom is heard only when the wreck is within 10 units of the car it chases.
				if (Vector3.Distance (transform.position, carToFollow.transform.position) < 10f) {
					boemSound.GetComponent<AudioSource> ().Play ();
				}
			}
		}
		// For the player, "wasted" is not "busted", so gameOver sends "wrecked".
		if (!GameOver && !police) {
			gameOver ("wasted");
		}
	}

	void explodeCar(){
		this.carDestroyed = true;
		explosionParticles.Play ();
	} 

	/// <summary>
	/// Returns the police car to its start state for reuse (health, texture, siren pitch) and
	/// deactivates it; OnEnable starts it again when it is re-enabled.
	/// </summary>
	void destroyPolice(){
		this.carDestroyed = false;
		canMove = false;
		policeMesh.GetComponent<Renderer> ().material.mainTexture = startTex;
		if (policeCarAudio != null) {
			policeCarAudio.pitch = 1f;
		}

		carHealth = startHealth;
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Lowers the pitch by 0.1 every 0.1 seconds; from 1 it reaches zero after about ten steps,
	/// roughly one second.
	/// </summary>
	IEnumerator pitchDown(){
		while (this.policeCarAudio.pitch > 0) {
			this.policeCarAudio.pitch -= 0.1f;
			yield return new WaitForSeconds (0.1f);
		}
	}

	/// <summary>
	/// Every 0.5 seconds, 50 health is lost while the car lies rolled over, then damage effects and
	/// destruction are checked. Example: startHealth 200 reaches 0 after four checks and is
	/// destroyed on the fifth, because destruction needs health below 0.
	/// </summary>
	void checkRotation(){
		if (gameObject.transform.eulerAngles.z > 85f && gameObject.transform.eulerAngles.z < 275f) {
			carHealth -= 50f;
		}
		checkHealth ();
		Invoke ("checkRotation", 0.5f);
	}

	/// <summary>
	/// When particles are on, the health ratio picks one emitter pair: below 0.1 FR/FL, below 0.25
	/// BR/BL, below 0.5 WR/WL, otherwise none. Example: 40 of 200 is 0.2, which lights BR/BL.
	/// </summary>
	void checkHealth(){
		if (particles) {

		
		if (carHealth / startHealth < 0.1f) { //als heel dichtbij volle schade is
			WRp.enableEmission = false;
			WLp.enableEmission = false;
			BRp.enableEmission = false;
			BLp.enableEmission = false;
			FRp.enableEmission = true;
			FLp.enableEmission = true;
		} else if (carHealth / startHealth < 0.25f) {
			WRp.enableEmission = false;
			WLp.enableEmission = false;
			BRp.enableEmission = true;
			BLp.enableEmission = true;
			FRp.enableEmission = false;
			FLp.enableEmission = false;
		} else if (carHealth / startHealth < 0.5f) {
			WRp.enableEmission = true;
			WLp.enableEmission = true;
			BRp.enableEmission = false;
			BLp.enableEmission = false;
			FRp.enableEmission = false;
			FLp.enableEmission = false;
		} else {
			WRp.enableEmission = false;
			WLp.enableEmission = false;
			BRp.enableEmission = false;
			BLp.enableEmission = false;
			FRp.enableEmission = false;
			FLp.enableEmission = false;
		}
		}
		if (carHealth < 0f && !carDestroyed) {
			destroyCar ();
		}
	}

	void makeFalseHek(){
		this.hekFalse = false;
	}

	/// <summary>
	/// Only impacts faster than 10 count. Damage is damageConstant × a tag factor × impact speed;
	/// for example 2 × 2 × 15 = 60 for a tank. The player also scores for hitting pursuers and
	/// "hek" objects, locked for 0.1 seconds so one impact scores once.
	/// </summary>
	void OnCollisionEnter(Collision other){
		if (!GameOver) {
			if (other.relativeVelocity.magnitude > 10f) {
				if (other.gameObject.CompareTag ("_policeCar")) {
					if (!police && !hekFalse) {
						hekFalse = true;
						guiObject.GetComponent<GUIScript> ().addScore (15);
						Invoke ("makeFalseHek", 0.1f);
					}

					carHealth -= damageConstant * 0.8f * other.relativeVelocity.magnitude;
					checkHealth ();
				} else if (other.gameObject.CompareTag ("_swat")) {
					if (!police && !hekFalse) {
						hekFalse = true;
						guiObject.GetComponent<GUIScript> ().addScore (15);
						Invoke ("makeFalseHek", 0.1f);
					}

					carHealth -= damageConstant * 1f * other.relativeVelocity.magnitude;
					checkHealth ();
				}else if (other.gameObject.CompareTag ("_tank")) {
					if (!police && !hekFalse) {
						hekFalse = true;
						guiObject.GetComponent<GUIScript> ().addScore (15);
						Invoke ("makeFalseHek", 0.1f);
					}

					carHealth -= damageConstant * 2f * other.relativeVelocity.magnitude;
					checkHealth ();
				} else if (other.gameObject.CompareTag ("_armyJeep")) {
					if (!police && !hekFalse) {
						hekFalse = true;
						guiObject.GetComponent<GUIScript> ().addScore (15);
						Invoke ("makeFalseHek", 0.1f);
					}

					carHealth -= damageConstant * 1.2f * other.relativeVelocity.magnitude;
					checkHealth ();
				} else if (other.gameObject.CompareTag ("obstacle")) {
					carHealth -= damageConstant * other.relativeVelocity.magnitude;
					checkHealth ();
				} else if (other.gameObject.CompareTag("mainCar")){
					// Any car that hits the object tagged "mainCar" takes triple damage, so police
					// cars lose most from ramming the player.
					carHealth -= damageConstant * 3f * other.relativeVelocity.magnitude;
					checkHealth ();
				} else if (other.gameObject.CompareTag ("hek")) {
					if (!police && !hekFalse) {
						hekFalse = true;
						guiObject.GetComponent<GUIScript> ().addScore (2);
						Invoke ("makeFalseHek", 0.1f);
					}
				} else if (other.gameObject.CompareTag ("hekBig")) {
					if (!police && !hekFalse) {
						hekFalse = true;
						guiObject.GetComponent<GUIScript> ().addScore (10);
						Invoke ("makeFalseHek", 0.1f);
					}
				}
			}
		}
	}
}
