/*
 * Runs the level-complete screen: on start it resumes music, shows the cleared level's number,
 * unlocks the next level in PlayerPrefs and calls the cross-promotion and ad managers. The button
 * handlers then play a click sound before loading a scene or showing more apps.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCompleted : MonoBehaviour {
	public Text rewardText;
	private int levelCleared;
	void Start () {
		GameObject.Find ("MusicManager").GetComponent<MusicManager>().resumeMusic();
		levelCleared = PlayerPrefs.GetInt("levelSelected");
		// The stored selection is shown one higher: levelSelected 2 displays "LEVEL 3", then the
		// increment makes levelCleared 3 and sets level3Locked to 0.
		rewardText.text = "LEVEL " + (levelCleared+1);
		levelCleared++;
		PlayerPrefs.SetInt("level" + levelCleared + "Locked",0);
		PlayerPrefs.Save ();
	GameObject.Find("CrossPromotion").GetComponent<CrossPromotion>().showCPInterstatial();
		 GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager> ().showVideoAd ();
	}


	public void mainMenuClicked(){
		GameObject.Find ("SoundManager").GetComponent<SoundManager>().playSound();
		GameObject.Find("CrossPromotion").GetComponent<CrossPromotion>().showCPIcon();
		Application.LoadLevel (0);
	}

	public void replayClicked(){
		GameObject.Find ("SoundManager").GetComponent<SoundManager>().playSound();
		Application.LoadLevel (1);
	}

	public void moreAppsClicked(){
		GameObject.Find ("SoundManager").GetComponent<SoundManager>().playSound();
		GameObject.Find ("AdsInAppManager").GetComponent<AdsInappManager> ().showMoreApps ();

	}

	public void nextMissionClicked(){
		// levelCleared already holds the next selection, so values above 10 are clamped to 10
		// before being saved.
		if (levelCleared > 10) {
			levelCleared = 10;
		}
		GameObject.Find ("SoundManager").GetComponent<SoundManager>().playSound();
		PlayerPrefs.SetInt ("levelSelected",levelCleared);
		PlayerPrefs.Save ();
		Application.LoadLevel (1);
	}

}
