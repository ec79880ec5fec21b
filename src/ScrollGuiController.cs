using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Pans a horizontal ScrollRect from end to end, pausing at each edge.
/// </summary>
public class ScrollGuiController : MonoBehaviour
{
	public ScrollRect scrollRect; //should be horizontal scroll only

	/// <summary>
	/// With target 0 the view only moves once it has sat at the left edge for 100 frames and the
	/// target flips to 1.
	/// </summary>
	float target = 0; //should be 1 if startingScrollValue is 0
	float framesAtEdge = 0;

	void Start() {
		StartCoroutine("ScrollBackAndForth");
	}

	public void StopScrolling(){
		StopCoroutine("ScrollBackAndForth");
	}

	IEnumerator ScrollBackAndForth() {
		while(true){
			float scrollPos = scrollRect.horizontalNormalizedPosition;
			//check if at edges
			if(scrollPos <= 0.01f){
				//count to 100 frames, then move to other end
				if(framesAtEdge < 100){ framesAtEdge++; }
				else { target = 1; framesAtEdge = 0; }
			}else if(scrollPos >= .99f){
				//count to 100 frames, then move to other end
				if(framesAtEdge < 100){ framesAtEdge++; }
				else { target = 0; framesAtEdge = 0; }
			}

			// Moves at most 0.025 of the full width per second, so one full pass takes about 40
			// seconds plus the pause.
			scrollRect.horizontalNormalizedPosition = Mathf.MoveTowards(scrollPos, target, 0.025f * Time.deltaTime);

			yield return 0;
		}
	}

}
