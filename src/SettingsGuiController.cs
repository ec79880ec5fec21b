/*
 * Binds the settings screen toggles to Settings and keeps the master sound toggle consistent with
 * the three individual sound toggles. Start loads the stored values into the toggles and shows the
 * restore-purchase button only on iPhone. The On...Toggle handlers write each change back, and
 * OnDestroy flushes PlayerPrefs to disk.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsGuiController : MonoBehaviour
{
	public Toggle soundToggle;
	
	public Toggle musicToggle;
	public Toggle soundfxToggle;
	public Toggle robotmotorToggle;
	
	public Toggle rightJoyToggle;
	public Toggle leftJoyToggle;
	public Toggle hideJoyToggle;
	
	public GameObject restorePurchaseButton;

	void Start () {
		UpdateToggles();
		if(Application.platform != RuntimePlatform.IPhonePlayer) {
			restorePurchaseButton.SetActive(false);
		}
		else{
			restorePurchaseButton.SetActive(true);
		}
	}

	private void UpdateToggles(){
		if(Settings.isSoundOn()){
			soundToggle.isOn = true;
		}else {
			soundToggle.isOn = false;
		}

		if(Settings.isMusicOn()){
			musicToggle.isOn = true;
		}else {
			musicToggle.isOn = false;
		}

		if(Settings.isSoundFxOn()){
			soundfxToggle.isOn = true;
		}else {
			soundfxToggle.isOn = false;
		}

		if(Settings.isRobotMotorSoundOn()){
			robotmotorToggle.isOn = true;
		}else {
			robotmotorToggle.isOn = false;
		}

		// Only the toggle for the stored position is switched on here; the other two are left as
		// they were.
		Settings.JoyPosition curPos = Settings.getJoyPosition();
		switch(curPos) {
		case Settings.JoyPosition.leftJoy:
			leftJoyToggle.isOn = true;
			break;
		case Settings.JoyPosition.rightJoy:
			rightJoyToggle.isOn = true;
			break;
		case Settings.JoyPosition.hideJoy:
			hideJoyToggle.isOn = true;
			break;
		default:
			throw new SyraniaException("Joy position returned by settings is unknown:" + curPos);
		}
	}

	//if every individual sound is off, turn off the entire sound as well.
	private void checkAllOff(){
		if(!musicToggle.isOn && !soundfxToggle.isOn && !robotmotorToggle.isOn){
			soundToggle.isOn = false;
		}
	}

	public void OnSoundToggle() {
		if(soundToggle.isOn){
			Settings.setSoundOn(true);
		}else { Settings.setSoundOn(false); }

		// Turning the master toggle off forces all three individual toggles off and mutes the
		// listener.
		if(!soundToggle.isOn){
			musicToggle.isOn = false;
			soundfxToggle.isOn = false;
			robotmotorToggle.isOn = false;

			AudioListener.volume = 0.0f;

			return;
		}else {
			//if they are all off, because you just toggled on the entire sound, make everything on.
			//if at least one of the toggles were on, that value would matter for now.
			if(!musicToggle.isOn && !soundfxToggle.isOn && !robotmotorToggle.isOn){
				musicToggle.isOn = true;
				soundfxToggle.isOn = true;
				robotmotorToggle.isOn = true;
			}

			// AudioListener.volume is global, so this restores every audio source at once.
			AudioListener.volume = 1.0f;
			//at least one of the other values are on.
		}
	}

	public void OnMusicToggle() {
		if(musicToggle.isOn){
			Settings.setMusicOn(true);
			// Turning any one sound on also turns the master on. Turning it off leaves the master
			// on unless checkAllOff finds all three off.
			soundToggle.isOn = true;
		}else { Settings.setMusicOn(false); checkAllOff(); }
	}

	public void OnSoundFxToggle() {
		if(soundfxToggle.isOn){
			Settings.setSoundFxOn(true);
			soundToggle.isOn = true;
		}else { Settings.setSoundFxOn(false); checkAllOff(); }
	}

	public void OnRobotMotorToggle() {
		if(robotmotorToggle.isOn){
			Settings.setRobotSoundOn(true);
			soundToggle.isOn = true;
		}else { Settings.setRobotSoundOn(false); checkAllOff(); }
	}

	public void OnRightJoyToggle() {
		// Acts only when this toggle becomes on, so switching it off writes nothing.
		if(rightJoyToggle.isOn){
			Settings.setJoyPosition(Settings.JoyPosition.rightJoy);
		}
	}
	public void OnLeftJoyToggle() {
		if(leftJoyToggle.isOn){
			Settings.setJoyPosition(Settings.JoyPosition.leftJoy);
		}
	}

	public void OnHideJoyToggle() {
		if(hideJoyToggle.isOn){
			Settings.setJoyPosition(Settings.JoyPosition.hideJoy);
		}
	}

	void OnDestroy() {
		// Flushes to disk the PlayerPrefs writes that the handlers made through Settings.
		PlayerPrefs.Save();
	}

}
