/*
 * Sets this Image to stars[count], valid for 0 to stars.Length - 1, and tints it with the parent
 * button's disabled colour when that button isn't interactable.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarPanelManager : MonoBehaviour
{
	public Sprite[] stars;

	public Button parentButton;

	//show one star + more?
	public void showStars(int count) {
		if(count < 0 || count > stars.Length - 1){
			throw new SyraniaException("You can't show " + count +"stars, if you only have " + stars.Length + "to work with");
		}

		GetComponent<Image>().sprite = stars[count];

		if(!parentButton.IsInteractable()){
			GetComponent<Image>().color = parentButton.colors.disabledColor;
		}
	}

}
