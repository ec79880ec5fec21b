using UnityEngine;

/// <summary>
/// Ends a section only after eventToCount has fired requiredEventCount times while the section is
/// waiting for that event.
/// </summary>
public class EventCountTutorial : TutorialGuiController
{
	public GameEvent eventToCount;
	private int eventCount = 0;

	public int requiredEventCount = 3;

	protected override void HandleEvent(GameEvent eventIn) {
		//if this is (a type of) the event whose occurance needs to be counted then count it.
		if(eventTriggers[tutorialIndex] == eventToCount && eventIn == eventToCount) {
			eventCount++;
			if(tutorialStarted && eventCount == requiredEventCount) {
				StartCoroutine("ExitOnceDoneUpdating");
				// Resets so that a later section using the same event counts from zero again.
				eventCount = 0;
			}
		}
		else {
			base.HandleEvent(eventIn);
		}
	}

	public override void startTutorial(NotificationPanelAnimator notificationPanelIn) {
		base.startTutorial(notificationPanelIn);
		eventCount = 0;
	}

}
