/*
 * Shows the lock state of a grippable handle with a colour and a sound. It also passes grip start
 * and end on to a coordinator object by message.
 */
using UnityEngine;

public class DoorHandle : MonoBehaviour
{
    public GameObject parentCoordinator;
    public Renderer lockColorChangeRenderer;
    public Color lockColor;
    public Color unlockColor;
    public AudioSource audioSource;
    public AudioClip unlockAudioClip;
    public AudioClip lockAudioClip;

    void Start()
    {
        // The handle starts in the locked colour until the first grip.
        lockColorChangeRenderer.material.color = lockColor;
    }

	void GripStart()
	{
        // The coordinator is told first, so the grip is counted before the handle changes colour
        // and plays its sound.
        parentCoordinator.SendMessage("HandleGripStart");
        lockColorChangeRenderer.material.color = unlockColor;
        audioSource.PlayOneShot(unlockAudioClip);
	}

    void GripEnd()
    {
        parentCoordinator.SendMessage("HandleGripEnd");
        lockColorChangeRenderer.material.color = lockColor;
        audioSource.PlayOneShot(lockAudioClip);
    }
}
