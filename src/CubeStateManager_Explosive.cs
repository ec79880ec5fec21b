/*
 * An explosive cube that counts down once per second on its text labels and then explodes. The
 * explosion pushes nearby rigidbodies, plays particles and sound, and removes the cube once the
 * particles finish. Smiling stops the countdown. The "RobotCubeExploded" tag marks an exploded
 * cube so later face changes and self-destruction are ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CubeStateManager_Explosive : CubeStateManager
{
	public float countdownLength = 10.0f;
	public float explosionForce = 5.0f;
	public float explosionRadius = 5.0f;
	public ParticleSystem explosionParticles;
	public bool countdownOnSpawn;

	public AudioClip explosionSound;
	public AudioClip countdownSound;

	public Text[] countdownTexts;

	private float timeLeft;

	private GameObject parentSpawnerPermanent;

	// Use this for initialization
	public override void Start ()
	{
		base.Start ();

		timeLeft = countdownLength;
		// Shows the starting value before the first tick.
		UpdateCountdownText();

		if (countdownOnSpawn)
			StartCountdown ();
	}

	public void StartCountdown()
	{
		// The guard keeps repeated calls from stacking several repeating invokes.
		if (!IsInvoking("UpdateCountdownText"))
			InvokeRepeating("UpdateCountdownText", 1.0f, 1.0f);
	}


	private void UpdateCountdownText()
	{
		// With countdownLength 10, the first tick shows 10 with no sound, the next ticks show 9 to
		// 1 with sound, and the tick at 0 explodes and stops repeating.
		if (timeLeft == 0)
		{
			Explode();
			CancelInvoke("UpdateCountdownText");
		}
		else if (timeLeft != countdownLength)
		{
			if (Settings.isSoundFxOn() && countdownSound != null)
				audioSource.PlayOneShot (countdownSound, .3f);
		}

		foreach (Text countdownText in countdownTexts)
			countdownText.text = timeLeft.ToString();

		timeLeft--;

	}
	
	public override void Smile(bool playSound)
	{
		if (tag == "RobotCubeExploded" || ignoreFaces)
			return; 
		base.Smile(playSound);

		foreach (Text countdownText in countdownTexts)
			countdownText.gameObject.SetActive(false);

		// Stopping the ticks defuses the cube once it smiles.
		CancelInvoke ("UpdateCountdownText");
	}

	public override void Frown(bool playSound)
	{
		if (tag == "RobotCubeExploded" || ignoreFaces)
			return;
		base.Frown(playSound);
	}

	protected override void SelfDestruct(bool teleport)
	{
		if (tag == "RobotCubeExploded")
			return;
		CancelInvoke ("UpdateCountdownText");
		base.SelfDestruct(teleport);
	}

	private void SetParentSpawner(GameObject spawner)
	{
        parentSpawner = spawner;
		// Unlike parentSpawner, this copy survives ForgetParentSpawner, so the spawner still gets
		// the sound-done message even when the destroy notice is skipped.
		parentSpawnerPermanent = spawner;
	}

	private void ForgetParentSpawner()
	{
        parentSpawner = null;
	}

	private void Explode()
	{	
		tag = "RobotCubeExploded";
		explosionParticles.Play();

		if (Settings.isSoundFxOn())
			audioSource.PlayOneShot(explosionSound);
		StartCoroutine (HideAfterSound (explosionSound, .5f));

		Vector3 explosionPos = rigidbody.worldCenterOfMass;
		Collider[] colliders = Physics.OverlapSphere(explosionPos, explosionRadius);
		foreach (Collider hit in colliders)
		{
			if (hit && hit.rigidbody)
			{
				// Other bodies get the full impulse with an upward modifier of 2; the cube itself
				// gets a tenth of it with no lift.
				if (hit.gameObject != gameObject)
					hit.rigidbody.AddExplosionForce(explosionForce, explosionPos, explosionRadius, 2.0f, ForceMode.Impulse);
				else
					hit.rigidbody.AddExplosionForce(explosionForce / 10, explosionPos, explosionRadius, 0.0f, ForceMode.Impulse);
			}
		}

		StartCoroutine ("DestructAfterParticle", explosionParticles);
	}

	private IEnumerator HideAfterSound(AudioClip sound, float percentage)
	{
		// With the 0.5 used here, the cube hides halfway through the explosion clip.
		yield return new WaitForSeconds(sound.length * percentage);
		if (parentSpawnerPermanent)
			parentSpawnerPermanent.SendMessage("ExplodingCubeSoundDone", SendMessageOptions.DontRequireReceiver);
		hideAllRenderers ();
	}

	protected override void hideAllRenderers()
	{
		base.hideAllRenderers();

		foreach (Text countdownText in countdownTexts)
			countdownText.gameObject.SetActive(false);
		
	}
	
	protected override void showAllRenderers()
	{
		base.showAllRenderers();

		foreach (Text countdownText in countdownTexts)
			countdownText.gameObject.SetActive(true);
	}
}
