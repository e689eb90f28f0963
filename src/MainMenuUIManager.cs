/*
 * Drives the main menu and the level picker. The menu buttons play a click sound and call the
 * popup, cross-promotion and ad managers, which are found by name. In the picker, levelCount is
 * the zero-based index of the shown level, and every PlayerPrefs key is built from levelCount + 1.
 * The arrows step through ten levels, with Update hiding each arrow at its end. The play button
 * stores the choice and loads the game scene only when that level's lock value is 0.
 */
#region Import statements

using UnityEngine;
using UnityEngine.UI;

#endregion

public class MainMenuUIManager : MonoBehaviour
{
    //Containers
    public GameObject mainMenu;
    public GameObject selectLevel;

    public Image levelImage;
    public Sprite[] levelSprites;

    /// <summary>
    /// Ranges from 0 to 9, so index 0 reads level1Time and level1Locked. Only the arrows change it,
    /// which keeps levelSprites[levelCount] in range if there are ten sprites.
    /// </summary>
    private int levelCount;

    public GameObject levelNextArrow;
    public GameObject levelPreviousArrow;
    public Text levelNumber;
    public Text levelTime;
    public Text lockStatus;

    #region MonoBehaviour Functions

    //Use this for initialization
    void Start()
    {
        mainMenu.gameObject.SetActive(true);
        // Only the time for level 1 is filled at start. A stored 120 shows as TIME: 120 seconds.
        levelTime.text = "TIME: " + PlayerPrefs.GetFloat("level" + (levelCount + 1) + "Time") + " seconds";
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape raises the quit popup only while the main menu is showing, not while the
            // level picker is.
            if(mainMenu.gameObject.activeInHierarchy)
            {
                GameObject.Find("PopupManager").GetComponent<PopUpManager>().displayApplicationQuitPopup();

            }
        }

        // Update only clears the lock text; only the arrow handlers set LOCKED. An absent key
        // reads as 0, so that level counts as unlocked.
        if(PlayerPrefs.GetInt("level" + (levelCount + 1) + "Locked")==0)
        {
            lockStatus.text = string.Empty;
        }


        if(levelCount == 0)
        {
            levelPreviousArrow.gameObject.SetActive(false);
            levelNextArrow.gameObject.SetActive(true);
        }

        if(levelCount > 0 && levelCount < 9)
        {
            levelPreviousArrow.gameObject.SetActive(true);
            levelNextArrow.gameObject.SetActive(true);
        }

        if(levelCount == 9)
        {
            levelPreviousArrow.gameObject.SetActive(true);
            levelNextArrow.gameObject.SetActive(false);
        }
    }
    #endregion

    #region Listeners
    //Play Game Button listener.
    public void PlayPressed()
    {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
        GameObject.Find("CrossPromotion").GetComponent<CrossPromotion>().hideCPIcon();
        mainMenu.gameObject.SetActive(false);
        selectLevel.gameObject.SetActive(true);

        GameObject.Find("AdsInAppManager").GetComponent<AdsInappManager>().showInterstitialAd();
    }

    public void MoreGamesPressed()
    {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
        GameObject.Find("AdsInAppManager").GetComponent<AdsInappManager>().showMoreApps();
    }

    public void AppOfTheDayPressed()
    {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();

        // If any of the three checks reports a video, the video is shown. Otherwise an
        // interstitial is requested and a Sorry popup is filled in.
        if (GameObject.Find("AdsInAppManager").GetComponent<AdsInappManager>()._isChartboostHasRewardedVideo()||(GameObject.Find("AdsInAppManager").GetComponent<AdsInappManager>().isLeadboltVideoAvailable()|| GameObject.Find("AdsInAppManager").GetComponent<AdsInappManager>().isUnityAdsVideoAvailable()))
        {
            GameObject.Find("AdsInAppManager").GetComponent<AdsInappManager>().showVideoAd();
        }
        else
        {
            GameObject.Find("AdsInAppManager").GetComponent<AdsInappManager>().showInterstitialAd();
            GameObject.Find("PopupManager").GetComponent<PopUpManager>().DisplayPopUp();
            GameObject.Find("PopupManager").GetComponent<PopUpManager>().popUpHeadingText.text = "Sorry";
            GameObject.Find("PopupManager").GetComponent<PopUpManager>().popUpMessageText.text = "No Game Available. Please try again later!";
        }
    }

    public void RateUsPressed()
    {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
        GameObject.Find("AdsInAppManager").GetComponent<AdsInappManager>().showRateUs();
    }

    public void SelectLevelNextArrowPressed()
    {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();

        // Relies on Update hiding this arrow at index 9.
        levelCount++;
        levelImage.sprite = levelSprites[levelCount];
        levelNumber.text = "LEVEL: "+(levelCount+1);
        levelTime.text = "TIME: " + PlayerPrefs.GetFloat("level" + (levelCount + 1) + "Time") + " seconds";

        // Only a stored 1 shows LOCKED; any other value, including an absent key, clears the text.
        if (PlayerPrefs.GetInt("level" + (levelCount + 1) + "Locked") == 1)
        {
            lockStatus.text = "LOCKED";
        }
        else
        {
            lockStatus.text = string.Empty;
        }
    }

    public void SelectLevelPreviousArrowPressed()
    {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();

        // Relies on Update hiding this arrow at index 0.
        levelCount--;
        levelImage.sprite = levelSprites[levelCount];
        levelNumber.text = "LEVEL: " + (levelCount + 1);
        levelTime.text = "TIME: " + PlayerPrefs.GetFloat("level" + (levelCount + 1) + "Time") + " seconds";

        if (PlayerPrefs.GetInt("level" + (levelCount + 1) + "Locked") == 1)
        {
            lockStatus.text = "LOCKED";
        }
        else
        {
            lockStatus.text = string.Empty;
        }
    }

    //SelectLevel Back Button listener.
    public void SelectLevelBackPressed()
    {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
        GameObject.Find("CrossPromotion").GetComponent<CrossPromotion>().showCPIcon();
        selectLevel.gameObject.SetActive(false);
        // Returns to the main menu and shows the cross-promotion icon again that PlayPressed hid.
        mainMenu.gameObject.SetActive(true);
    }

    //SelectLevel Play Game Button listener.
    public void SelectLevelNextButtonPressed()
    {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();

        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
        // The stored number is one-based, so index 3 stores 4, which is how MainGameLogic reads
        // it. Scene 1 is the scene that ReplayClicked reloads. A lock value other than 0 or 1 does
        // nothing.
        if (PlayerPrefs.GetInt("level" + (levelCount + 1) + "Locked") == 0)
        {
            PlayerPrefs.SetInt("levelSelected",levelCount + 1);
            PlayerPrefs.Save();
            Application.LoadLevel(1);
        }
        else if (PlayerPrefs.GetInt("level"+(levelCount+1)+"Locked")==1)
        {
            GameObject.Find("PopupManager").GetComponent<PopUpManager>().DisplayPopUp();
            GameObject.Find("PopupManager").GetComponent<PopUpManager>().popUpHeadingText.text = "Sorry";
            GameObject.Find("PopupManager").GetComponent<PopUpManager>().popUpMessageText.text = "Unlock this level by playing the previous levels first";
        }
    }
    #endregion
}
