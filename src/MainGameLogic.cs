/*
 * Sets up one level and switches control between a truck and an excavator. Start reads the chosen
 * level number, activates the matching Level_N object, places the vehicles and the main camera at
 * its spawn points, and picks the starting vehicle. Each frame, Update aims the truck's arrow at
 * the next checkpoint. It also compares the number of loaded bricks with per-level thresholds to
 * reveal brick piles, hand control back to the truck or start the win coroutine. The win and lose
 * coroutines load result scenes after two seconds.
 */
#region Import statements

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#endregion

public class MainGameLogic : MonoBehaviour 
{
    public GameObject truck;
    public GameObject excavator;

    public GameObject excavatorCanvas;
    public GameObject carCanvas;

    public GameObject excavatorCamera;
    public GameObject mainCamera;

    private GameObject levelsContainer;

    /// <summary>
    /// A one-based level number. The level menu stores its zero-based index plus one.
    /// </summary>
    private int level;
    private GameObject currentLevelGameObject;

    public GameObject loadedBricks;

    public GameObject brickPile1;
    public GameObject brickPile2;
    public GameObject brickPile3;

    private GameObject arrow;

    /// <summary>
    /// The truck's starting yaw for each level, indexed by level minus one: level 1 uses
    /// carYAngle[0].
    /// </summary>
    public float[] carYAngle;

    public GameObject joystickCanvas;

	#region MonoBehaviour Functions

	//Use this for initialization
	void Start () 
    {
        levelsContainer = GameObject.Find("Levels");
        // An absent key reads as 0, which matches no Level_N child and would index carYAngle at
        // -1. A level must therefore be stored before this scene loads.
        level = PlayerPrefs.GetInt("levelSelected");

        //Check which level to load

        foreach(Transform child in levelsContainer.transform)
        {
            // currentLevelGameObject must be found here, because the loop below and every Update
            // walk its children.
            if(child.name == "Level_" + level)
            {
                child.gameObject.SetActive(true);
                currentLevelGameObject = child.gameObject;
            }
        }

        foreach(Transform child in truck.transform)
        {
            if(child.name=="Arrow")
            {
                child.gameObject.SetActive(true);
                arrow = child.gameObject;
            }
        }

        // The spawn points' world positions are copied into localPosition. Only the truck's Y
        // angle is replaced; its X and Z angles stay.
        foreach(Transform child in currentLevelGameObject.transform)
        {
            //Spawn point for truck
            if(child.name == "TruckSpawnPoint") 
            {
                truck.transform.localPosition = new Vector3(child.position.x, child.position.y, child.position.z);
                truck.transform.localEulerAngles = new Vector3(truck.transform.localEulerAngles.x,carYAngle[level-1],truck.transform.localEulerAngles.z);

                mainCamera.transform.localPosition = new Vector3(child.position.x, child.position.y, child.position.z);
            }

            //Spawn point for Excavator
            if (child.name == "ExcavatorSpawnPoint")
            {
                excavator.transform.localPosition = new Vector3(child.position.x, child.position.y, child.position.z);
            }
        }

        // Levels 2 and 9 begin with the excavator in control. Level 3 starts with all three piles
        // shown and has no brick checks in Update.
        if(level == 2 || level == 9)
        {
            SwitchToExcavator();
        }

        if(level == 3)
        {
            brickPile1.gameObject.SetActive(true);
            brickPile2.gameObject.SetActive(true);
            brickPile3.gameObject.SetActive(true);
        }
	}
	
	//Update is called once per frame
	void Update () 
    {
        // The arrow targets the first child of Checkpoints, so removing that child moves the
        // target on to the next one. With no children left, the old target stays.
        foreach(Transform child in currentLevelGameObject.transform)
        {
            if(child.name == "Checkpoints")
            {
                if(child.childCount>0)
                {
                    arrow.GetComponent<LookAtTargetController>().Target = child.GetChild(0).transform;
                }
            }
        }

        Debug.Log(loadedBricks.transform.childCount);
        // The tests are strict and run every frame, so each action repeats on every frame that the
        // count stays above its threshold. In level 2, four bricks show pile 1 and start WinGame,
        // which loads scene 3.
        if(level == 2)
        {
            if(loadedBricks.transform.childCount > 3)
            {
                brickPile1.gameObject.SetActive(true);
                StartCoroutine(WinGame());
            }
        }

        // In level 4 the fifth brick shows piles 1 and 2. The ninth brick shows pile 3 and returns
        // control to the truck.
        if(level == 4)
        {
            if (loadedBricks.transform.childCount > 4)
            {
                brickPile1.gameObject.SetActive(true);
                brickPile2.gameObject.SetActive(true);
            }

            if (loadedBricks.transform.childCount > 8)
            {
                brickPile3.gameObject.SetActive(true);
                SwitchToTruck();
            }
        }

        // In level 5, piles appear at the fifth, seventh and eleventh brick. Levels 6 to 8 use 5,
        // 11 and 13, level 9 uses 5, 11 and 18, and level 10 uses 7, 16 and 21.
        if (level == 5)
        {
            if (loadedBricks.transform.childCount > 4)
            {
                brickPile1.gameObject.SetActive(true);
            }

            if (loadedBricks.transform.childCount > 6)
            {
                brickPile2.gameObject.SetActive(true);
            }

            if (loadedBricks.transform.childCount > 10)
            {
                brickPile3.gameObject.SetActive(true);
                SwitchToTruck();
            }
        }

        if (level == 6)
        {
            if (loadedBricks.transform.childCount > 4)
            {
                brickPile1.gameObject.SetActive(true);
            }

            if (loadedBricks.transform.childCount > 10)
            {
                brickPile2.gameObject.SetActive(true);
            }

            if (loadedBricks.transform.childCount > 12)
            {
                brickPile3.gameObject.SetActive(true);
                SwitchToTruck();
            }
        }

        if (level == 7)
        {
            if (loadedBricks.transform.childCount > 4)
            {
                brickPile1.gameObject.SetActive(true);
            }

            if (loadedBricks.transform.childCount > 10)
            {
                brickPile2.gameObject.SetActive(true);
            }

            if (loadedBricks.transform.childCount > 12)
            {
                brickPile3.gameObject.SetActive(true);
                SwitchToTruck();
            }
        }

        if (level == 8)
        {
            if (loadedBricks.transform.childCount > 4)
            {
                brickPile1.gameObject.SetActive(true);
            }

            if (loadedBricks.transform.childCount > 10)
            {
                brickPile2.gameObject.SetActive(true);
            }

            if (loadedBricks.transform.childCount > 12)
            {
                brickPile3.gameObject.SetActive(true);
                SwitchToTruck();
            }
        }

        if (level == 9)
        {
            if (loadedBricks.transform.childCount > 4)
            {
                brickPile1.gameObject.SetActive(true);
            }

            if (loadedBricks.transform.childCount > 10)
            {
                brickPile2.gameObject.SetActive(true);
            }

            if (loadedBricks.transform.childCount > 17)
            {
                brickPile3.gameObject.SetActive(true);
                SwitchToTruck();
            }
        }

        if (level == 10)
        {
            if (loadedBricks.transform.childCount > 6)
            {
                brickPile1.gameObject.SetActive(true);
            }

            if (loadedBricks.transform.childCount > 15)
            {
                brickPile2.gameObject.SetActive(true);
            }

            if (loadedBricks.transform.childCount > 20)
            {
                brickPile3.gameObject.SetActive(true);
                SwitchToTruck();
            }
        }
	}
    #endregion 

    #region Game Related Functions

    //Switch to excavator
    public void SwitchToExcavator()
    {
        // Swaps to the excavator's camera, joystick and canvas and hides the checkpoint arrow. The
        // truck engine call passes 0 here and 1 in SwitchToTruck.
        mainCamera.gameObject.SetActive(false);
        excavatorCamera.gameObject.SetActive(true);
        joystickCanvas.gameObject.SetActive(true);

        truck.GetComponent<RCCCarControllerV2>().KillOrStartEngine(0);

        arrow.gameObject.SetActive(false);

        carCanvas.gameObject.SetActive(false);
        excavatorCanvas.gameObject.SetActive(true);
    }

    //Switch to truck
    public void SwitchToTruck()
    {
        // Reverses SwitchToExcavator step by step.
        excavatorCamera.gameObject.SetActive(false);
        mainCamera.gameObject.SetActive(true);
        joystickCanvas.gameObject.SetActive(false);

        arrow.gameObject.SetActive(true);
        truck.GetComponent<RCCCarControllerV2>().KillOrStartEngine(1);

        carCanvas.gameObject.SetActive(true);
        excavatorCanvas.gameObject.SetActive(false);
    }

    public void GetNextCheckpoint()
    {
        // Searches for the current level by name, then activates the child at index 1 of its
        // Checkpoints, the one after the arrow's target at index 0. Checkpoints needs at least two
        // children at that point.
        foreach(Transform child in levelsContainer.transform)
        {
            if(child.name == "Level_" + level)
            {
                foreach(Transform childCheckpoint in child)
                {
                    if(childCheckpoint.name == "Checkpoints")
                    {
                        childCheckpoint.GetChild(1).gameObject.SetActive(true);
                    }
                }
            }
        }
    }
    #endregion

    #region Coroutines here
    IEnumerator WinGame()
    {
        // WaitForSeconds runs on scaled time, so a pause that sets Time.timeScale to 0 holds the
        // scene load back.
        yield return new WaitForSeconds(2);
        Application.LoadLevel(3);
    }

    public IEnumerator LoseGame()
    {
        yield return new WaitForSeconds(2);
        // Public so that MainGameUIManager can start it when the countdown passes zero.
        Application.LoadLevel(4);
    }
    #endregion
}
