using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the message popup and the quit popup. Each popup is closed by its own button.
/// </summary>
public class PopUpManager : MonoBehaviour
{
    public GameObject popUp;
    public GameObject quitPopUp;

    public Text popUpHeadingText;
    public Text popUpMessageText;

    public void DisplayPopUp()
    {
        popUp.gameObject.SetActive(true);
    }

    public void displayApplicationQuitPopup()
    {
        quitPopUp.gameObject.SetActive(true);
    }
}
