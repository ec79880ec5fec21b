using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs a tutorial as indexed sections; every per-section array is read at the same tutorialIndex,
/// so all of them need at least tutorialStrings.Length entries.
/// </summary>
public class TutorialGuiController : MonoBehaviour
{
	public GameObject calloutArrow;
	RectTransform calloutArrowRectTrans;

	public string[] tutorialStrings;
	public int[] tutorialLengths; //how long each tutorial is open.
	public int[] tutorialDelays; //how long from this arrow start until the next. (tutorialLengths - ((#pointed1) + (...in between) + (#to be pointed))
	public GameObject[] guiToFocusOn;
	public bool[] focusAnimation; //pings the object.
	public bool[] useCalloutArrow; //the pointy arrow
	public GameEvent[] eventTriggers;
	public GameObject[] guiToHide;
	
	public float focusHeightMult = 1; //focal arrow height calc.

	public int indexToStartLevel = -1; //-1 means no level start. 

	private NotificationPanelAnimator notificationPanel;

	protected int tutorialIndex;
	protected bool panelUpdating; //to make sure that the next panel isn't being overridden
	protected bool tutorialStarted; //bool to handle events

	void Start() {
		// Hides the arrow at start-up and caches its RectTransform only once.
		if(calloutArrow && calloutArrowRectTrans == null) {
			calloutArrow.SetActive(false);
			calloutArrowRectTrans = calloutArrow.GetComponent<RectTransform>();
		}
	}

	protected virtual void HandleEvent(GameEvent eventIn) {
		if(tutorialStarted && eventIn == eventTriggers[tutorialIndex]) {
			StartCoroutine("ExitOnceDoneUpdating");
		}
	}

	protected IEnumerator ExitOnceDoneUpdating() {
		while(panelUpdating) { yield return 0; }
		exitSection();
	}

	public virtual void startTutorial(NotificationPanelAnimator notificationPanelIn){
		// Only three of the arrays are checked; tutorialDelays, focusAnimation, useCalloutArrow
		// and eventTriggers also have to be long enough or later indexing throws.
		if(tutorialStrings.Length != tutorialLengths.Length || guiToFocusOn.Length != tutorialLengths.Length){
			throw new SyraniaException("Poorly configured tutorial. Not starting it.");
		}

		GuiController.hideAll(guiToHide);

		notificationPanel = notificationPanelIn;
		tutorialIndex = 0;
		tutorialStarted = true;
		// Coroutines are started by name so that StopAllCoroutines and the name-based calls can
		// end them.
		StartCoroutine("UpdatePanelAfterDelay");

		//focus on first element.
		//gui to focus on
		if(guiToFocusOn[tutorialIndex] != null){
			pointAt(guiToFocusOn[tutorialIndex]);
		}

		// The first section can be the one that starts the level, or the last one, as in
		// nextTutorialSection.
		if(tutorialIndex == indexToStartLevel || tutorialIndex == tutorialStrings.Length - 1) {
			GameManager.Current.TutorialDone();
		}
	}

	private IEnumerator UpdatePanelAfterDelay () {
		//slide in the notification panel.
		notificationPanel.SlideUp();

		//start a coroutine to waitt ill the panel is up, then update the text.
		StartCoroutine("UpdateTextWhenUp");

		//show this panel in for x seconds
		yield return new WaitForSeconds(tutorialDelays[tutorialIndex]);

		//slide the notification panel down.
		notificationPanel.SlideDown();

		//if it has no events, wait for the next panel.
		if(eventTriggers[tutorialIndex] == GameEvent.Timer) {
			// Timer sections advance on their own after tutorialLengths seconds; other sections
			// wait for HandleEvent.
			StartCoroutine("WaitUntilNextPanel");
		}
	}

	/**
	 * object, should be inactive
	 * */
	protected void pointAt(GameObject obj) {
		// Started by name so the delay and the section index check happen off the current frame.
		StartCoroutine("FocusAfterSecond", obj);
	}

	private IEnumerator FocusAfterSecond(GameObject obj){
		//stores the tutorial index to make sure that the pointing is correct when the delayed item finishes.
		int currentTutorialIndex = tutorialIndex;

		// A zero delay waits a frame and then for the panel text; otherwise it waits the delay
		// minus 2 seconds, at least 2, so a delay of 5 waits 3 seconds.
		if(tutorialDelays[tutorialIndex] == 0){
			yield return 0;
			while(panelUpdating) { yield return 0; }
		}else{
			//wait for the text to update before focusing on the arrow
			yield return new WaitForSeconds(Mathf.Max(tutorialDelays[tutorialIndex] - 2, 2));
		}

		//only if this point was valid
		if(currentTutorialIndex == tutorialIndex && focusAnimation[currentTutorialIndex]){

			obj.SetActive(true); //for inactive panels
			//need to actually start the animation and make the gameobject active
			obj.SendMessage("FocusAnimation", SendMessageOptions.DontRequireReceiver);

			//set all the things from the focus item to be active, everything should be in an active state
			foreach(Transform child in obj.transform) {
				child.gameObject.SetActive(true);
			}

			if(calloutArrow && useCalloutArrow[currentTutorialIndex]) {
				//just in case this isn't done in the start call. Search only once though becuase it's a waste to search multipe times.
				if(calloutArrowRectTrans == null) {
					calloutArrowRectTrans = calloutArrow.GetComponent<RectTransform>();
				}

				RectTransform objRectTrans = obj.GetComponent<RectTransform>();

				// Subtracts half the size from the position, which gives the bottom-left corner
				// when the pivot is centred and positions match sizeDelta units.
				Vector2 topLeft = ((Vector2)objRectTrans.transform.position - (objRectTrans.sizeDelta / 2f));

				// Puts the arrow at the horizontal middle of the target, raised by the arrow's
				// height times focusHeightMult.
				calloutArrow.transform.position = (Vector3) (topLeft + new Vector2(objRectTrans.sizeDelta.x / 2, (calloutArrowRectTrans.sizeDelta.y * focusHeightMult)));
				calloutArrow.SetActive(true);
				// RequireReceiver makes Unity log an error when the arrow has no FocusAnimation
				// handler.
				calloutArrow.SendMessage("FocusAnimation", SendMessageOptions.RequireReceiver);
			}
		}
		else{
			obj.SetActive(true);
		}
	}
	
	//be sure to stop ongoing coroutines!!!
	public void exitSection() {
		// Stops every pending delay, text and focus coroutine of the old section before the next
		// one starts.
		StopAllCoroutines();
		panelUpdating = false;

		//if it's not the last section
		if(tutorialIndex < tutorialStrings.Length - 1) {
			nextTutorialSection();
		}
		else { //if it is the last section
			endTutorial();
		}
	}

	private void endTutorial() {
		notificationPanel.SlideUp(); //off the screen, as though it had never existed.
		GuiController.showAll(guiToHide);
		stopPointing();
		tutorialStarted = false;
	}

	//next section
	public void nextTutorialSection() {
		// Callers only call this when a later section exists, so the index stays within the
		// arrays.
		tutorialIndex++;
		
		StartCoroutine("UpdatePanelAfterDelay");

		//outdated pointer data needs to be removed in order to start another pointer.
		if(guiToFocusOn[tutorialIndex] != null){
			pointAt(guiToFocusOn[tutorialIndex]);
		}else {
			stopPointing();
		}

		// Hides the arrow from the previous section when the new section will not place its own.
		if(!focusAnimation[tutorialIndex] || !useCalloutArrow[tutorialIndex]){
			stopPointing();
		}

		// Tells the GameManager the tutorial is done at indexToStartLevel or on reaching the last
		// section, before that section has finished.
		if(
			tutorialIndex == indexToStartLevel || 
		   tutorialIndex == tutorialStrings.Length - 1) {
			GameManager.Current.TutorialDone();
		}
	}

	IEnumerator UpdateTextWhenUp() {
		// While this is true, ExitOnceDoneUpdating and FocusAfterSecond wait, so the text is never
		// swapped in the middle of the slide.
		panelUpdating = true;
		
		//wait for the panel to come up before updating it's text.
		while(notificationPanel.IsDown() || notificationPanel.IsMoving()) { yield return 0;}
		notificationPanel.SetText(tutorialStrings[tutorialIndex]);

		panelUpdating = false;
	}

	IEnumerator WaitUntilNextPanel() {
		yield return new WaitForSeconds(tutorialLengths[tutorialIndex]);
		
		//update data if needed.
		if(tutorialIndex < tutorialStrings.Length - 1) {
			nextTutorialSection();
		}
		else {
			endTutorial();
		}
	}

	private void stopPointing() {
	    if (calloutArrow){
	        calloutArrow.SetActive(false);
	    }
	}

	/**
	 * should shuffle back to the main tutorial and slide all the notification windows away
	 * */ 
	private void CancelTutorial() {
		//stop coroutines and slide objects back
		StopAllCoroutines();

		//slide notification panel out of view
		if(notificationPanel){
			notificationPanel.SlideUp();
		}

		tutorialIndex = 0; //done.
		tutorialStarted = false;

		stopPointing();
		GuiController.showAll(guiToHide);
	}
}
