/*
 * Drives a car-selection screen with three rows of car transforms (car, car2, car3, one per
 * collection). The cars are laid out along x in four rarity tiers, and the camera is panned over
 * them by swipes with inertia, then eased onto the nearest car. Start reads the saved car,
 * collection and per-car unlock flags from PlayerPrefs, lays the cars out and places the camera.
 * Each Update, checkColor finds the tier of selectedCar, and on a tier change setTrue restarts the
 * colorShift fade and sets rarity. Update then enlarges the car nearest the camera in the active
 * row, picks the collection from the camera height and applies soft camera limits. All parallel
 * arrays share the car index and need at least car.Length entries.
 */
using UnityEngine;
using System.Collections;

public class carSelector : MonoBehaviour {
	//create individual arrays for certain cars because of limitations in textures on one material
	public Texture[] carTexture;
	public Texture[] carTexture2;
	public Texture[] carTexture3;

	/// <summary>
	/// Index i in car, car2 and car3 gets the same x position in Start, so Update tests closeness
	/// with car[i] for every collection.
	/// </summary>
	public Transform[] car;
	public Transform[] car2;
	public Transform[] car3;

	/// <summary>
	/// Set to true in Start when the matching PlayerPrefs lock flag equals 1; otherwise left at its
	/// serialized value.
	/// </summary>
	public bool[] key;
	public bool[] key2;
	public bool[] key3;

	public string[] carName;
	public string[] carName2;
	public string[] carName3;

	public string[] carDescription;
	public string[] carDescription2;
	public string[] carDescription3;

	public Transform mainCam;
	public Transform rarityObject;

	//scale
	public Vector3 targetScale;
	/// <summary>
	/// targetScale is the size of the car under the camera and targetScaleBasis its resting size;
	/// half of the basis is used for the rows of the inactive collections.
	/// </summary>
	public Vector3 targetScaleBasis;

	/// <summary>
	/// SmoothDamp velocity state, one entry per car in each row.
	/// </summary>
	public Vector3[] velocity;
	public Vector3[] velocity2;
	public Vector3[] velocity3;
	public float smoothTime = 0.3f;

	/// <summary>
	/// Index of the car within 1.25 units of the camera in the active row; it sets the tier colour
	/// and the snap target.
	/// </summary>
	public int selectedCar;

	//for the car rotation animation
	public int spinSpeed = 15;

	//get swipe movement on the x axis
	public bool continueMove = false;
	/// <summary>
	/// Set once swipe inertia dies out; while true, Update eases the camera onto the selected car.
	/// A new touch clears it.
	/// </summary>
	public bool moveTo = false;

	//speed of the camera
	public float moveSpeed = 0.0f;
	/// <summary>
	/// Last swipe step as a fraction of screen width, horizontal and vertical; glassDelta also
	/// seeds the inertia speed on release.
	/// </summary>
	float glassDelta;
	float glassDeltaY;

	float dt;

	//which car were on?
	int carNr;

	//colors
	Color bgColor;

	/// <summary>
	/// Label of the current tier, written by setRarity.
	/// </summary>
	public string rarity = "common";

	/// <summary>
	/// Tier flags; after the first setTrue exactly one of them is true.
	/// </summary>
	public bool green = false;
	public bool blue = false;
	public bool purple = false;
	public bool gold = false;

	//how many cars should there be per color
	public int greenAmount;
	/// <summary>
	/// Tier sizes in the order green, blue, purple, gold; their running totals are the index
	/// boundaries used for spacing and colour, and their sum is checked against car.Length.
	/// </summary>
	public int blueAmount;
	public int purpleAmount;
	public int goldAmount;

	/// <summary>
	/// Tier background colours stored as RGBA in x, y, z, w.
	/// </summary>
	public Vector4 greenC;
	public Vector4 blueC;
	public Vector4 purpleC;
	public Vector4 goldC;

	//in whcih collection we are
	public int collection;

	void Start () {
        // Both objects are looked up by tag; Update plays tikSound's AudioSource and reads the
        // Purchaser on unibill, so both tags must exist in the scene.
        tikSound = GameObject.FindGameObjectWithTag("tikSound");
        unibill = GameObject.FindGameObjectWithTag("unibill");
		carNr = PlayerPrefs.GetInt ("car");
		collection = PlayerPrefs.GetInt ("collection");

		//move cars according to colours
		int raritySpacing = 0;
		// One extra 2.5-unit slot is inserted at each tier boundary. Example: with 3 green, 2 blue
		// and 2 purple, index 3 gets spacing 1 and sits at (3+1)*2.5 = 10, which leaves x 7.5
		// empty. A zero-size tier makes two boundaries coincide and adds only one gap.
		for (int i = 0; i < car.Length; i++) {
			if (i == greenAmount || i == blueAmount + greenAmount || i == purpleAmount + blueAmount + greenAmount) {
				raritySpacing++;
			}
			// The rows rest at y 0, -2 and -4 with z 0, the same positions Update restores.
			car [i].transform.position = new Vector3 ((i + raritySpacing) * 2.5f, 0f, 0f);
			car2 [i].transform.position = new Vector3 ((i + raritySpacing) * 2.5f, -2f, 0f);
			car3 [i].transform.position = new Vector3 ((i + raritySpacing) * 2.5f, -4f, 0f);
			// "F0" formats the index as a plain integer, so for index 3 the keys are carLock3,
			// 2carLock3 and 3carLock3; a value of 1 swaps in the unlocked texture.
			if (PlayerPrefs.GetInt ("carLock" + i.ToString ("F0")) == 1) {
                car [i].GetComponent<Renderer>().material.mainTexture = carTexture[i];
				key [i] = true;
			}
			if (PlayerPrefs.GetInt ("2carLock" + i.ToString ("F0")) == 1) {
				car2 [i].GetComponent<Renderer>().material.mainTexture = carTexture2[i];
				key2 [i] = true;
			}
			if (PlayerPrefs.GetInt ("3carLock" + i.ToString ("F0")) == 1) {
				car3 [i].GetComponent<Renderer>().material.mainTexture = carTexture3[i];
				key3 [i] = true;
			}
		}

		//position camera according to colours
		if (carNr < greenAmount) {
			// The saved car's tier gives the number of gaps before it, matching the layout above.
			// Example: carNr 4 with 3 green and 2 blue is in blue, spacing 1, so the camera starts
			// at x (4+1)*2.5 = 12.5, over car 4.
			raritySpacing = 0;
		} else if (carNr < greenAmount + blueAmount) {
			raritySpacing = 1;
		} else if (carNr < greenAmount + blueAmount + purpleAmount) {
			raritySpacing = 2;
		} else {
			raritySpacing = 3;
		}
			
		// Collection 0 keeps the camera's scene y. Any other stored value outside 0 to 2 leaves
		// the camera where it is.
		if (collection == 0) {
			mainCam.transform.position = new Vector3 ((carNr + raritySpacing) * 2.5f, mainCam.transform.position.y, mainCam.transform.position.z);
		} else if(collection == 1) {
			mainCam.transform.position = new Vector3 ((carNr + raritySpacing) * 2.5f, 1f, mainCam.transform.position.z);
		}else if(collection == 2) {
			mainCam.transform.position = new Vector3 ((carNr + raritySpacing) * 2.5f, -1f, mainCam.transform.position.z);
		}


		//check if rarity is correct
		if (greenAmount + blueAmount + purpleAmount + goldAmount != car.Length) {
			// A mismatch is only logged, and Start still finishes.
			Debug.LogError ("amount of cars are not equal to the amount of cars devided into colors");
		}
	}

	/// <summary>
	/// Writes the unlocked flag for every car in all three collections; textures and keys pick it
	/// up only when Start next runs.
	/// </summary>
	void unlockAll () {
		for (int i = 0; i < car.Length; i++) {
			PlayerPrefs.SetInt ("carLock" + i.ToString ("F0"), 1);
			PlayerPrefs.SetInt ("2carLock" + i.ToString ("F0"), 1);
			PlayerPrefs.SetInt ("3carLock" + i.ToString ("F0"), 1);
		}
	}

	/// <summary>
	/// Writes the locked flag for the cars again and, like unlockAll, only changes PlayerPrefs.
	/// </summary>
	void deleteAll () {
		for (int i = 0; i < car.Length; i++) {
			if (i != 0) {
				//keep unlocked first car
				PlayerPrefs.SetInt ("carLock" + i.ToString ("F0"), 0);
			}
			PlayerPrefs.SetInt ("2carLock" + i.ToString ("F0"), 0);
			PlayerPrefs.SetInt ("3carLock" + i.ToString ("F0"), 0);
		}
	}


	/// <summary>
	/// Finds the tier of selectedCar from the running totals of the tier sizes. It switches only
	/// when that tier's flag is not yet set, so the fade restarts once per tier change rather than
	/// every frame. setTrue starts colorShift before bgColor is assigned, so the first fade step
	/// still aims at the previous colour.
	/// </summary>
	void checkColor () {
		if (selectedCar < greenAmount) {
			if (!green) {
				setTrue (ref green);
				bgColor = new Color (greenC.x, greenC.y, greenC.z, greenC.w);
			}
		} else if (selectedCar < greenAmount + blueAmount) {
			if (!blue) {
				setTrue (ref blue);
				bgColor = new Color (blueC.x, blueC.y, blueC.z, blueC.w);
			}
		} else if (selectedCar < greenAmount + blueAmount + purpleAmount) {
			if (!purple) {
				setTrue (ref purple);
				bgColor = new Color (purpleC.x, purpleC.y, purpleC.z, purpleC.w);
			}
		} else {
			if (!gold) {
				setTrue (ref gold);
				bgColor = new Color (goldC.x, goldC.y, goldC.z, goldC.w);
			}
		}
	}

	/// <summary>
	/// Takes the flag field by reference, so one helper can clear all four flags and then set the
	/// chosen one. The running fade is stopped before a new one starts, so only one colorShift
	/// moves the background at a time.
	/// </summary>
	void setTrue(ref bool colorToSet) {
		green = blue = purple = gold = false;
		colorToSet = true;
		StopAllCoroutines ();
		StartCoroutine (colorShift ());
		setRarity ();
	}

	/// <summary>
	/// Falls through to legendary whenever green, blue and purple are all false.
	/// </summary>
	void setRarity () {
		if (green) {
			rarity = "common";
		} else if (blue) {
			rarity = "rare";
		} else if (purple) {
			rarity = "epic";
		} else {
			rarity = "legendary";
		}
	}

	/// <summary>
	/// Never ends by itself. About every 0.01 s it moves the main camera's background a fraction
	/// Time.deltaTime of the remaining way to bgColor, an exponential approach. Example: at
	/// deltaTime 0.02 it closes 2% of the gap per step.
	/// </summary>
	IEnumerator colorShift () {
		while (true) {
			Color startColor = Camera.main.backgroundColor;
			Camera.main.backgroundColor = Color.Lerp (startColor, bgColor, Time.deltaTime);
			yield return new WaitForSeconds (0.01f);
		}
	}
    GameObject tikSound;
    public GameObject unibill;
	void Update() {
		// The tier check runs first and uses selectedCar as the loop below left it in the previous
		// frame.
		checkColor ();
		if (continueMove) {
			// Inertia after release: the camera moves left by moveSpeed*20 per frame, and
			// moveSpeed decays by a factor of 1 - 5*deltaTime. Example: glassDelta 0.05 gives
			// moveSpeed 0.035 and a first step of 0.7 units, then each step is 10% smaller at
			// deltaTime 0.02.
			mainCam.transform.localPosition = new Vector3 (mainCam.transform.localPosition.x - (moveSpeed * 20f), mainCam.transform.localPosition.y, mainCam.transform.localPosition.z);
			if (Mathf.Abs (moveSpeed) > 0f) {
				moveSpeed -= ((moveSpeed) * Time.deltaTime *5f);
			}
			// Once the speed is negligible, inertia hands over to the moveTo snap. A tap with no
			// movement ends with moveSpeed 0, so the camera snaps on the next frame.
			if (Mathf.Abs (moveSpeed) < 0.001) {
				moveSpeed = 0f;
				moveTo = true;
			}
		}

		// Number of gaps before the selected car, read from the tier flags; it stays 0 before any
		// flag is set.
		int raritySpacing = 0;
		if (green) {
			raritySpacing = 0;
		} else if (blue) {
			raritySpacing = 1;
		} else if (purple) {
			raritySpacing = 2;
		} else if (gold) {
			raritySpacing = 3;
		}

        // Eases x toward (selectedCar + spacing) * 2.5 and y toward the collection's row height
        // (3.6, 1.8 or -0.5), closing 2*deltaTime of each gap per frame.
        if (moveTo)
        {
            if (collection == 0)
            {
                mainCam.transform.position = new Vector3(Mathf.Lerp(mainCam.transform.position.x, (selectedCar + raritySpacing) * 2.5f, Time.deltaTime * 2f), Mathf.Lerp(mainCam.transform.position.y, 3.6f, Time.deltaTime * 2f), mainCam.transform.position.z);
            }
            else if (collection == 1)
            {
                mainCam.transform.position = new Vector3(Mathf.Lerp(mainCam.transform.position.x, (selectedCar + raritySpacing) * 2.5f, Time.deltaTime * 2f), Mathf.Lerp(mainCam.transform.position.y, 1.8f, Time.deltaTime * 2f), mainCam.transform.position.z);
            }
            else if (collection == 2)
            {
                mainCam.transform.position = new Vector3(Mathf.Lerp(mainCam.transform.position.x, (selectedCar + raritySpacing) * 2.5f, Time.deltaTime * 2f), Mathf.Lerp(mainCam.transform.position.y, -0.5f, Time.deltaTime * 2f), mainCam.transform.position.z);
            }
        }
		
		// All three rows spin. In the active row, a car within 1.25 units of the camera (half the
		// 2.5 spacing) grows to targetScale, rises 2 units and moves to z -4. The other cars
		// return to basis scale and their row's rest position.
		for (int c = 0; c < car.Length; c++) {
			car [c].transform.Rotate (Vector3.up * Time.deltaTime * spinSpeed);
			car2 [c].transform.Rotate (Vector3.up * Time.deltaTime * spinSpeed);
			car3 [c].transform.Rotate (Vector3.up * Time.deltaTime * spinSpeed);
			if (collection == 0) {
				if (Mathf.Abs (car [c].transform.position.x - mainCam.transform.position.x) < 1.25f) {
					car [c].transform.localScale = Vector3.SmoothDamp (car [c].transform.localScale, targetScale, ref velocity [c], smoothTime/2f);
					car [c].transform.position = new Vector3 (car [c].transform.position.x, 2f, -4f);
					// selectedCar changes, and the tick plays, only when a different car comes
					// under the camera.
					if (c != selectedCar) {
						selectedCar = c;
                        tikSound.GetComponent<AudioSource>().Play();
					}
				} else {
					car [c].transform.localScale = Vector3.SmoothDamp (car [c].transform.localScale, targetScaleBasis, ref velocity [c], smoothTime/2f);
					car [c].transform.position = new Vector3 (car [c].transform.position.x, 0f, 0f);
				}
			} else if (collection == 1) {
				if (Mathf.Abs (car [c].transform.position.x - mainCam.transform.position.x) < 1.25f) {
					car2 [c].transform.localScale = Vector3.SmoothDamp (car2 [c].transform.localScale, targetScale, ref velocity2 [c], smoothTime/2f);
					car2 [c].transform.position = new Vector3 (car2 [c].transform.position.x, 0f, -4f);
					if (c != selectedCar) {
						selectedCar = c;
						tikSound.GetComponent<AudioSource> ().Play ();
					}
				} else {
					car2 [c].transform.localScale = Vector3.SmoothDamp (car2 [c].transform.localScale, targetScaleBasis, ref velocity2 [c], smoothTime/2f);
					car2 [c].transform.position = new Vector3 (car2 [c].transform.position.x, -2f, 0f);
				}
			}else if (collection == 2) {
				if (Mathf.Abs (car [c].transform.position.x - mainCam.transform.position.x) < 1.25f) {
					car3 [c].transform.localScale = Vector3.SmoothDamp (car3 [c].transform.localScale, targetScale, ref velocity3 [c], smoothTime/2f);
					car3 [c].transform.position = new Vector3 (car3 [c].transform.position.x, -2f, -4f);
					if (c != selectedCar) {
						selectedCar = c;
						tikSound.GetComponent<AudioSource> ().Play ();
					}
				} else {
					car3 [c].transform.localScale = Vector3.SmoothDamp (car3 [c].transform.localScale, targetScaleBasis, ref velocity3 [c], smoothTime/2f);
					car3 [c].transform.position = new Vector3 (car3 [c].transform.position.x, -4f, 0f);
				}
			}
		}

		//reposition for better transition to next collection here
        if (mainCam.transform.position.y > 2.5f)
        {
            // The collection follows the camera height: 0 above 2.5, 1 above 0, otherwise 2. It is
            // written after the loop above, so that loop uses the previous frame's value. The two
            // inactive rows shrink toward half the basis scale and reset to their rest positions.
            collection = 0;
            for (int c = 0; c < car.Length; c++)
            {
                car2[c].transform.localScale = Vector3.SmoothDamp(car2[c].transform.localScale, targetScaleBasis / 2f, ref velocity2[c], smoothTime / 2f);
                car2[c].transform.position = new Vector3(car2[c].transform.position.x, -2f, 0f);
            }
            for (int c = 0; c < car.Length; c++)
            {
                car3[c].transform.localScale = Vector3.SmoothDamp(car3[c].transform.localScale, targetScaleBasis / 2f, ref velocity3[c], smoothTime / 2f);
                car3[c].transform.position = new Vector3(car3[c].transform.position.x, -4f, 0f);
            }
        }
        else
        {
            if (mainCam.transform.position.y > 0)
            {
                collection = 1;
                for (int c = 0; c < car.Length; c++)
                {
                    car[c].transform.localScale = Vector3.SmoothDamp(car[c].transform.localScale, targetScaleBasis / 2f, ref velocity[c], smoothTime / 2f);
                    car[c].transform.position = new Vector3(car[c].transform.position.x, 0f, 0f);
                }
                for (int c = 0; c < car.Length; c++)
                {
                    car3[c].transform.localScale = Vector3.SmoothDamp(car3[c].transform.localScale, targetScaleBasis / 2f, ref velocity3[c], smoothTime / 2f);
                    car3[c].transform.position = new Vector3(car3[c].transform.position.x, -4f, 0f);
                }
            }
            else
            {
                collection = 2;
                for (int c = 0; c < car.Length; c++)
                {
                    car[c].transform.localScale = Vector3.SmoothDamp(car[c].transform.localScale, targetScaleBasis / 2f, ref velocity[c], smoothTime / 2f);
                    car[c].transform.position = new Vector3(car[c].transform.position.x, 0f, 0f);
                }
                for (int c = 0; c < car.Length; c++)
                {
                    car2[c].transform.localScale = Vector3.SmoothDamp(car2[c].transform.localScale, targetScaleBasis / 2f, ref velocity2[c], smoothTime / 2f);
                    car2[c].transform.position = new Vector3(car2[c].transform.position.x, -2f, 0f);
                }
            }
        }

		//camera limits
		if (Input.touchCount == 0) {
			//edges
		  if (mainCam.transform.position.x < 0) {
				// With no finger down, the camera is pulled back past the left edge at x 0,
				// closing 20*deltaTime of the gap per frame.
				mainCam.transform.position = new Vector3 (Mathf.Lerp (mainCam.transform.position.x, 0f, Time.deltaTime * 20f), mainCam.transform.position.y, mainCam.transform.position.z);
			} 
			// The right edge is (car.Length + 2) * 2.5, for example 30 for 10 cars.
			if (mainCam.transform.position.x > 2.5f * (car.Length + 2)) {
				mainCam.transform.position = new Vector3 (Mathf.Lerp (mainCam.transform.position.x, (car.Length + 2) * 2.5f, Time.deltaTime * 20f), mainCam.transform.position.y, mainCam.transform.position.z);
			}


			//Vertical limits
            if (mainCam.transform.position.y > 3.6f)
            {
                // Height is softly kept between -0.8 and 3.6, the range the collection thresholds
                // split.
                mainCam.transform.position = new Vector3(mainCam.transform.position.x, Mathf.Lerp(mainCam.transform.position.y, 3.6f, Time.deltaTime * 20f), mainCam.transform.position.z);
            }
            else
            {
                if (mainCam.transform.position.y < -0.8f)
                {
                    mainCam.transform.position = new Vector3(mainCam.transform.position.x, Mathf.Lerp(mainCam.transform.position.y, -0.8f, Time.deltaTime * 20f), mainCam.transform.position.z);
                }
            }
		}

	if (Input.touchCount > 0) {
			// Only the first touch is read.
			Touch touch = Input.touches [0];
			if (touch.phase == TouchPhase.Began) {
				// A new touch cancels inertia and the snap, so the camera follows the finger
				// directly.
				continueMove = false;
				moveSpeed = 0f;
				glassDelta = glassDeltaY = 0f;
				moveTo = false;
			}
			if (touch.phase == TouchPhase.Moved) {
				// dt rescales the touch delta by frame time over touch time. A zero, NaN or
				// infinite ratio, for example when touch.deltaTime is 0, falls back to 1.
				dt = Time.deltaTime / touch.deltaTime;
				if (dt == 0f || float.IsNaN (dt) || float.IsInfinity (dt)) {
					dt = 1f;
				}
				// Horizontal movement as a fraction of screen width. Vertical movement counts only
				// when it outweighs the horizontal, and it is also divided by screen width.
				glassDelta = ((touch.deltaPosition.x * dt) / Screen.width);
				glassDeltaY = 0f;
                if (Mathf.Abs(touch.deltaPosition.y) > Mathf.Abs(touch.deltaPosition.x))
                {
                    //we swiped more vertically than horizontally
                    glassDeltaY = ((touch.deltaPosition.y * dt) / Screen.width);
                }

                // While the Purchaser on unibill reports purchasing, swipes do not move the
                // camera. Otherwise the camera moves opposite the finger by 10 times the screen
                // fraction.
                if (!unibill.GetComponent<Purchaser>().purchasing)
                {
                    mainCam.transform.localPosition = new Vector3(mainCam.transform.localPosition.x - (glassDelta * 10f), mainCam.transform.localPosition.y - (glassDeltaY * 10f), mainCam.transform.localPosition.z);
                }
			}

			if (touch.phase == TouchPhase.Ended) {
                if (!unibill.GetComponent<Purchaser>().purchasing)
                {
                    continueMove = true;
                }
                // Release sets inertia from the last Moved step even while purchasing, but the
                // camera coasts only when continueMove is set.
                moveSpeed = glassDelta * 0.7f;
			}
		}
	}
}
