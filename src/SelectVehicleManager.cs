/*
 * Lets the player browse five vehicles, buy a locked one with saved cash and go on to level
 * selection. count is the zero-based index of the shown model, and each vehicle's PlayerPrefs keys
 * use count + 1. The arrows hide the current model and show the next. Update hides each arrow at
 * its end of the range and clears the price for unlocked vehicles. The select button picks an
 * unlocked vehicle, or buys a locked one when PlayerCash covers its price.
 */
#region Import statements

using UnityEngine;
using UnityEngine.UI;

#endregion

public class SelectVehicleManager : MonoBehaviour
{
    public GameObject SelectVehicle;
    public GameObject selectLevel;

    public GameObject nextArrow;
    public GameObject previousArrow;

    /// <summary>
    /// Needs at least five entries, for indexes 0 to 4. While browsing, only the entry at count is
    /// active.
    /// </summary>
    public GameObject[] forklifts;

    [HideInInspector]
    public int count;

    public Text vehiclePrice;

	#region MonoBehaviour Functions

	//Use this for initialization
	void Start ()
	{
        // The price text is not filled here; it first appears after an arrow press.
        forklifts[count].gameObject.SetActive(true);
	}

	//Update is called once per frame
	void Update ()
	{
        // An absent lock key reads as 0, so that vehicle counts as unlocked and shows no price.
        if (PlayerPrefs.GetInt("vehicle" + (count + 1) + "Locked") == 0)
        {
            vehiclePrice.text = string.Empty;
        }

        if (count == 0)
        {
            previousArrow.gameObject.SetActive(false);
            nextArrow.gameObject.SetActive(true);
        }

        if (count > 0 && count<4)
        {
            nextArrow.gameObject.SetActive(true);
            previousArrow.gameObject.SetActive(true);
        }

        if (count == 4)
        {
            nextArrow.gameObject.SetActive(false);
            previousArrow.gameObject.SetActive(true);
        }
	}
	#endregion

	#region Listeners

    public void NextPressed()
    {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();

        // The old model is hidden before count changes, so one model stays active. Update hides
        // this arrow at index 4, which keeps forklifts[count] in range.
        forklifts[count].gameObject.SetActive(false);
        count++;
        forklifts[count].gameObject.SetActive(true);

        vehiclePrice.text = "PRICE: " + PlayerPrefs.GetInt("vehicle"+(count+1)+"Price");
    }

    public void PreviousPressed()
    {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();

        forklifts[count].gameObject.SetActive(false);
        count--;
        forklifts[count].gameObject.SetActive(true);
        vehiclePrice.text = "PRICE: " + PlayerPrefs.GetInt("vehicle" + (count + 1) + "Price");
    }

    public void SelectVehicleBackPressed()
	{
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();

		Application.LoadLevel(0);
	}

    public void SelectVehicleNextButtonPressed()
    {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();

        if (PlayerPrefs.GetInt("vehicle"+(count+1)+"Locked")==0)
        {
            // vehicleSelected is zero-based, unlike levelSelected, which is one-based.
            PlayerPrefs.SetInt("vehicleSelected",count);
            PlayerPrefs.Save();

            forklifts[count].gameObject.SetActive(false);
            SelectVehicle.gameObject.SetActive(false);
            selectLevel.gameObject.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("vehicle"+(count+1)+"Locked")==1)
        {
            // The price may equal the cash: at a price of 500, a balance of 500 buys the vehicle
            // and 450 shows the popup. The cash is taken through GlobalGameObject before the lock
            // is cleared and the choice is saved.
            if(PlayerPrefs.GetInt("vehicle"+(count+1)+"Price")<=PlayerPrefs.GetInt("PlayerCash"))
            {
                GameObject.Find("GlobalGameObject").GetComponent<GlobalGameObject>().removeBucks(PlayerPrefs.GetInt("vehicle" + (count + 1) + "Price"));
                PlayerPrefs.SetInt("vehicle"+ (count + 1) + "Locked", 0);
                PlayerPrefs.SetInt("vehicleSelected", count);
                PlayerPrefs.Save();

                forklifts[count].gameObject.SetActive(false);
                SelectVehicle.gameObject.SetActive(false);
                selectLevel.gameObject.SetActive(true);
            }
            else
            {
                GameObject.Find("PopupManager").GetComponent<PopUpManager>().DisplayPopUp();
                GameObject.Find("PopupManager").GetComponent<PopUpManager>().popUpHeadingText.text = "Sorry";
                GameObject.Find("PopupManager").GetComponent<PopUpManager>().popUpMessageText.text = "You do not have enough bucks to unlock this vehicle";
            }
            
        }
    }

	#endregion
}
