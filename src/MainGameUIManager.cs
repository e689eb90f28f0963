/*
 * Runs the in-level interface: a mm:ss countdown, a pause menu with resume, replay and main-menu
 * actions, and the camera view buttons. Start reads the selected level's time limit from
 * PlayerPrefs. Update counts it down and, once it is below zero, starts the LoseGame coroutine of
 * the MainGameLogic on the same GameObject.
 */
#region Import statements

using UnityEngine;
using UnityEngine.UI;
#endregion

public class MainGameUIManager : MonoBehaviour
{
    public GameObject pauseContainer;
    public Text timeRemaining;
    /// <summary>
    /// Seconds left in the level. Because it counts down with scaled frame time, it stops while the
    /// game is paused.
    /// </summary>
    float timer;

    public GameObject mainCamera;
    public GameObject excavatorCamera;

    [HideInInspector]
    public int truckCameraView = 1;
    [HideInInspector]
    public int excavatorCameraView = 1;

    #region MonoBehaviour Functions

    //Use this for initialization
    void Start()
    {
        GameObject.Find("MusicManager").GetComponent<MusicManager>().pauseMusic();

        // The stored limit is split into minutes and seconds: 125 gives 125 / 60 = 2 and 125 % 60
        // = 5, shown as 02:05.
        int minutes = Mathf.Abs(Mathf.FloorToInt(PlayerPrefs.GetInt("level" + PlayerPrefs.GetInt("levelSelected") + "Time") / 60));
        int seconds = Mathf.Abs(Mathf.FloorToInt(PlayerPrefs.GetInt("level" + PlayerPrefs.GetInt("levelSelected") + "Time") % 60));

        string timeString = minutes.ToString("00") + ":" + seconds.ToString("00");

        timeRemaining.text = timeString;

        timer = PlayerPrefs.GetFloat("level" + PlayerPrefs.GetInt("levelSelected") + "Time");
    }

    //Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PauseClicked();
        }

        timer -= Time.deltaTime;

        // With 90.7 seconds left, minutes is 1 and seconds is 30, shown as 01:30.
        int minutes = Mathf.Abs(Mathf.FloorToInt((timer) / 60F));
        int seconds = Mathf.Abs(Mathf.FloorToInt((timer) % 60));

        string timeString = minutes.ToString("00") + ":" + seconds.ToString("00");

        timeRemaining.text = timeString;

        if (timer < 0)
        {
            StartCoroutine(GetComponent<MainGameLogic>().LoseGame());
        }
    }
    #endregion

    #region Listeners

    public void PauseClicked()
    {
        pauseContainer.gameObject.SetActive(true);
        // A zero time scale freezes the countdown and any WaitForSeconds delay until ResumeClicked
        // sets it back to 1.
        Time.timeScale = 0;

        GameObject.Find("AdsInAppManager").GetComponent<AdsInappManager>().showVideoAd();
        GameObject.Find("AdsInAppManager").GetComponent<AdsInappManager>().showInterstitialAd();
    }

    public void ResumeClicked()
    {
        pauseContainer.gameObject.SetActive(false);
        Time.timeScale = 1;
    }

    public void ReplayClicked()
    {
        // Time.timeScale is global and outlasts a scene load, so it is reset before scene 1
        // reloads.
        Time.timeScale = 1;
        Application.LoadLevel(1);
    }

    public void MainMenuClicked()
    {
        // Brings back the music paused in Start and the cross-promotion icon before scene 0 loads.
        GameObject.Find("MusicManager").GetComponent<MusicManager>().resumeMusic();
        GameObject.Find("CrossPromotion").GetComponent<CrossPromotion>().showCPIcon();
        Time.timeScale = 1;

        Application.LoadLevel(0);
    }

    /// <summary>
    /// truckCameraView switches between a far camera preset (1 to 2) and a near one (2 to 1).
    /// </summary>
    public void TruckCameraClicked()
    {
        // Any value other than 1 or 2 leaves the camera unchanged.
        if (truckCameraView == 1)
        {
            truckCameraView = 2;
            mainCamera.GetComponent<RCCCarCamera>().distance = 23.49f;
            mainCamera.GetComponent<RCCCarCamera>().height = 6.3f;
        }
        else if (truckCameraView == 2)
        {
            truckCameraView = 1;
            mainCamera.GetComponent<RCCCarCamera>().distance = 12.8f;
            mainCamera.GetComponent<RCCCarCamera>().height = 7.53f;
        }
    }

    /// <summary>
    /// excavatorCameraView steps through three fixed excavator views: 1, then 2, then 3, then back
    /// to 1.
    /// </summary>
    public void ExcavatorCameraClicked()
    {
        if (excavatorCameraView == 1)
        {
            excavatorCameraView = 2;
            excavatorCamera.transform.localPosition = new Vector3(1.43f, 3.7f, -10.26f);
            excavatorCamera.transform.localEulerAngles = new Vector3(7.23f, 17.76f, 3.22f);
        }
        else if (excavatorCameraView == 2)
        {
            excavatorCameraView = 3;
            excavatorCamera.transform.localPosition = new Vector3(-4.94f, 10.76f, 23.6f);
            excavatorCamera.transform.localEulerAngles = new Vector3(23.09f, 148.92f, 0);
        }
        else if (excavatorCameraView == 3)
        {
            excavatorCameraView = 1;
            excavatorCamera.transform.localPosition = new Vector3(-11.84f, 7.98f, 0);
            excavatorCamera.transform.localEulerAngles = new Vector3(19.59f, 90, 0);
        }
    }
    #endregion
}
