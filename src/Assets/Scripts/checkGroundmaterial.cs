/*
 * Drives ground particle effects under the two rear wheel colliders when the stored settings value
 * is 0. Start caches emission modules, OnEnable switches off the sand and grass systems, and each
 * Update toggles sand or grass emission from the tag of each wheel's ground hit. Only the right
 * wheel also drives the four sh systems.
 */
using UnityEngine;

public class checkGroundmaterial : MonoBehaviour{

	private WheelHit getInfo1;
	private WheelHit getInfo2;

	public WheelCollider RR;
	public WheelCollider RL;

	public ParticleSystem RRg;
	public ParticleSystem RLg;
	public ParticleSystem RRs;
	public ParticleSystem RLs;
	public ParticleSystem RRw;
	public ParticleSystem RLw;

	public ParticleSystem RRg2;
	public ParticleSystem RLg2;
	public ParticleSystem RRs2;
	public ParticleSystem RLs2;
	public ParticleSystem RRw2;
	public ParticleSystem RLw2;

	public ParticleSystem SH1;
	public ParticleSystem SH2;
	public ParticleSystem SH3;
	public ParticleSystem SH4;

	/// <summary>
	/// Copied from the settings key in Start; any value other than 0 stops all ground checks in
	/// Update.
	/// </summary>
	public int particles;

	/// <summary>
	/// An EmissionModule acts on its particle system, so setting enabled on these cached copies
	/// changes emission.
	/// </summary>
	ParticleSystem.EmissionModule RRs2Em;
	ParticleSystem.EmissionModule RRg2Em;

	ParticleSystem.EmissionModule SH1Em;
	ParticleSystem.EmissionModule SH2Em;
	ParticleSystem.EmissionModule SH3Em;
	ParticleSystem.EmissionModule SH4Em;

	ParticleSystem.EmissionModule RLs2Em;
	ParticleSystem.EmissionModule RLg2Em;

	void Start (){
		particles = PlayerPrefs.GetInt ("settings");
		RRs2Em = RRs2.emission;
		RRg2Em = RRg2.emission;
		SH1Em = SH1.emission;
		SH2Em = SH2.emission;
		SH3Em = SH3.emission;
		SH4Em = SH4.emission;
		RLs2Em = RLs2.emission;
		RLg2Em = RLg2.emission;
	}

	/// <summary>
	/// Unity calls OnEnable before Start, so these lines use the enableEmission property rather
	/// than the cached modules.
	/// </summary>
	void OnEnable () 
	{
		RRg.enableEmission = false;
		RLg.enableEmission = false;
		RRg2.enableEmission = false;
		RLg2.enableEmission = false;

		RRs.enableEmission = false;
		RLs.enableEmission = false;
		RRs2.enableEmission = false;
		RLs2.enableEmission = false;
	}
	
	void Update () 
	{
		if (particles == 0) {
			RR.GetGroundHit (out getInfo1);
			RL.GetGroundHit (out getInfo2);


			// With no collider, for example a wheel in the air, emission stays as it was; a water
			// tag also leaves it unchanged.
			if (getInfo1.collider) {
				if (getInfo1.collider.gameObject.CompareTag ("sand")) {
					//yes sand
					RRs2Em.enabled = true;
					RRg2Em.enabled = false;
				} else if (getInfo1.collider.gameObject.CompareTag ("grass")) {
					//yes grass
					RRg2Em.enabled = true;
					RRs2Em.enabled = false;
				} else if (!getInfo1.collider.gameObject.CompareTag ("water")) {
					RRg2Em.enabled = false;
					RRs2Em.enabled = false;
					SH1Em.enabled = false;
					SH2Em.enabled = false;
					SH3Em.enabled = false;
					SH4Em.enabled = false;
					if (getInfo1.collider.gameObject.CompareTag ("sh1")) {
						if (SH1.isPlaying == false) {
							SH1.Play ();
						}
						SH1Em.enabled = true;
					} else if (getInfo1.collider.gameObject.CompareTag ("sh2")) {
						if (SH2.isPlaying == false) {
							SH2.Play ();
						}
						SH2Em.enabled = true;
					} else if (getInfo1.collider.gameObject.CompareTag ("sh3")) {
						if (SH3.isPlaying == false) {
							SH3.Play ();
						}
						SH3Em.enabled = true;
					} else if (getInfo1.collider.gameObject.CompareTag ("sh4")) {
						if (SH4.isPlaying == false) {
							SH4.Play ();
						}
						SH4Em.enabled = true;
					}
				}
			}
				
			if (getInfo2.collider) {
				if (getInfo2.collider.gameObject.CompareTag ("sand")) {
					//yes sand
					RLs2Em.enabled = true;
					RLg2Em.enabled = false;
				} else if (getInfo2.collider.gameObject.CompareTag ("grass")) {
					//yes grass
					RLg2Em.enabled = true;
					RLs2Em.enabled = false;
				} else if (!getInfo2.collider.gameObject.CompareTag ("water")) {
					RLg2Em.enabled = false;
					RLs2Em.enabled = false;
				}
			}
		
		}
	}
}
