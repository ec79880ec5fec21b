/*
 * Handles a cube's face and end of life. It swaps the smile and frown material sets, runs a blink
 * loop, plays particles and sounds once, and keeps the rigidbody awake. On self-destruction it
 * waits one second, hides its meshes, plays the destroy particles and a sound, and then waits for
 * those particles to stop. Only then does it report to GameManager.Current and the spawner and
 * destroy itself. The teleport and punish flags set beforehand decide which reports are sent.
 */
using UnityEngine;
using System.Collections;

public class CubeStateManager : MonoBehaviour
{
	public GameObject sidePanelsParent;
	public GameObject bodyParent;
	public LanraRo.CUBE_TYPE cubeType;

	public Material smileMat;
	public Material smileBodyMat;
	public Material smileBlinkMat;
	public Material frownMat;
	public Material frownBodyMat;
	public Material frownBlinkMat;
	/// <summary>
	/// Index 0 of each blink array is used while frowning and index 1 while smiling; e.g. a frown
	/// waits 2 to 7 s between blinks.
	/// </summary>
	public float[] blinkMinIntervals = new float[] { 2.0f, 2.0f };
	public float[] blinkMaxIntervals = new float[] { 7.0f, 7.0f };
	public float[] blinkMinDurations = new float[] { .1f, .1f };
	public float[] blinkMaxDurations = new float[] { .2f, .2f };

	public ParticleSystem happyParticles;
	public ParticleSystem destroyParticles;

	public AudioClip selfDestructDeathSound;
	public AudioClip selfDestructTeleportSound;
	public AudioClip[] smileSounds;
	public AudioClip[] frownSounds;

	public bool ignoreFaces = false;

	private bool smileSoundPlayed = false;
	private bool frownSoundPlayed = false;

	private bool smileParticlesPlayed = false;

	protected AudioSource audioSource;
	private bool teleportOnDestruct;
	private bool punishOnDestruct;

	public bool canCubeTeleport = true;

	private Face face = Face.Frown;

	protected GameObject parentSpawner;

	// Use this for initialization
	public virtual void Start ()
	{
		audioSource = GetComponent<AudioSource>();

		// The blink loop starts only when a frown blink material is assigned.
		if (frownBlinkMat != null)
		{
			StartCoroutine("Blink");
		}
	}

	private IEnumerator Blink()
	{
		while (true)
		{
			// The face is read again after every wait, so a face change in mid-blink still
			// restores the current face's material.
			if (face == Face.Frown)
				yield return new WaitForSeconds(Random.Range(blinkMinIntervals[0], blinkMaxIntervals[0]));
			else
				yield return new WaitForSeconds(Random.Range(blinkMinIntervals[1], blinkMaxIntervals[1]));

			if (face == Face.Frown)
				applyMaterialToChildren(sidePanelsParent, frownBlinkMat);
			else
				applyMaterialToChildren(sidePanelsParent, smileBlinkMat);

			if (face == Face.Frown)
				yield return new WaitForSeconds(Random.Range(blinkMinDurations[0], blinkMaxDurations[0]));
			else
				yield return new WaitForSeconds(Random.Range(blinkMinDurations[1], blinkMaxDurations[1]));

			if (face == Face.Frown)
				applyMaterialToChildren(sidePanelsParent, frownMat);
			else
				applyMaterialToChildren(sidePanelsParent, smileMat);
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// A sleeping rigidbody is woken every frame, so it never stays asleep.
		if (rigidbody.IsSleeping())
			rigidbody.WakeUp();
	}

	private void applyMaterialToChildren(GameObject parent, Material mat)
	{
		// Includes the parent's own renderer as well as all its descendants.
		Renderer[] renderers = parent.GetComponentsInChildren<Renderer>();

		foreach(Renderer renderer in renderers)
			renderer.material = mat;
	}

	private void Hide()
	{
		hideAllRenderers();
	}

	private void UnHide()
	{
		showAllRenderers();
	}


	protected virtual void hideAllRenderers()
	{

		// Covers every mesh under the cube, not just bodyParent.
		MeshRenderer [] bodyRenderers = GetComponentsInChildren<MeshRenderer>();
		foreach ( MeshRenderer bodyRenderer in bodyRenderers)
		{
			bodyRenderer.enabled = false;
		}
	}

	protected virtual void showAllRenderers()
	{
		MeshRenderer [] bodyRenderers = GetComponentsInChildren<MeshRenderer>();
		foreach ( MeshRenderer bodyRenderer in bodyRenderers)
		{
			bodyRenderer.enabled = true;
		}
	}

	public virtual void Smile(bool playSound)
	{
		face = Face.Smile;
		applyMaterialToChildren(bodyParent, smileBodyMat);
		applyMaterialToChildren(sidePanelsParent, smileMat);

		// Happy particles play only on the first smile; the flag is set even when no particle
		// system is assigned.
		if (!smileParticlesPlayed)
		{
			if (happyParticles)
				happyParticles.Play();
			smileParticlesPlayed = true;
		}

		if (playSound && !smileSoundPlayed)
		{
			// The sound is delayed by one second, but the flag is set at once, so repeated smiles
			// never schedule it a second time.
			Invoke("playSmileSound", 1.0f);
			smileSoundPlayed = true;
		}
	}

	private void playSmileSound()
	{
		// Random.Range with ints excludes the upper bound, so any clip index can be chosen.
		if (Settings.isSoundFxOn() && smileSounds.Length > 0)
			audioSource.PlayOneShot(smileSounds[Random.Range(0, smileSounds.Length)], .4f);
	}

	public virtual void Frown(bool playSound)
	{
		face = Face.Frown;
		applyMaterialToChildren(bodyParent, frownBodyMat);
		applyMaterialToChildren(sidePanelsParent, frownMat);

		if (playSound && !frownSoundPlayed)
		{
			playFrownSound();
			frownSoundPlayed = true;
		}
	}

	private void playFrownSound()
	{
		// Plays at once through a temporary source at the centre of mass, not through the cube's
		// own AudioSource.
		if (Settings.isSoundFxOn() && frownSounds.Length > 0)
			AudioSource.PlayClipAtPoint(frownSounds[Random.Range(0, frownSounds.Length)],
                                 	gameObject.rigidbody.worldCenterOfMass, .4f);
	}

	protected virtual void SelfDestruct(bool teleport)
	{
		StartCoroutine("SelfDestructInSeconds", 1.0f);
		// The flag is set after the coroutine starts, which works because the coroutine reads it
		// only after its one-second wait; teleporting also needs canCubeTeleport.
		teleportOnDestruct = teleport && canCubeTeleport;
	}

	public void SetPunishOnDestruct(bool b)
	{
		punishOnDestruct = b;
	} 

	private IEnumerator SelfDestructInSeconds(float seconds)
	{
		yield return new WaitForSeconds (seconds);

		hideAllRenderers ();

		if (destroyParticles)
			destroyParticles.Play ();

		// With no destroyParticles, DestructAfterParticle ends its wait at once.
		StartCoroutine ("DestructAfterParticle", destroyParticles);

		if (Settings.isSoundFxOn())
		{
			if (teleportOnDestruct)
			{
				AudioSource.PlayClipAtPoint(selfDestructTeleportSound,
		                                    gameObject.rigidbody.worldCenterOfMass);
			}
			else
			{
				AudioSource.PlayClipAtPoint(selfDestructDeathSound,
		                               		 gameObject.rigidbody.worldCenterOfMass);
			}
		}
	}

	protected IEnumerator DestructAfterParticle(ParticleSystem particles)
	{
		// Waits frame by frame until the particles stop, so the removal follows the visual effect.
		while (particles != null && particles.isPlaying)
			yield return 0;

		// A teleport destruction reports a scored cube, while punish reports a loss; both can be
		// sent together.
		if (teleportOnDestruct)
		{
			GameManager.Current.ScoredCubeDestroyed();
		}

		if (punishOnDestruct)
		{
			GameManager.Current.PunishCubeLoss();
		}

		if(parentSpawner != null)
		{
			parentSpawner.SendMessage("CubeOnSpawnerDestroyed");
		}

		Destroy (gameObject);
	}
}
