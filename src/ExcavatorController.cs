/*
 * Drives an excavator from UI input. A joystick writes xValue and yValue, and Update turns these
 * into a per-frame turn of the whole machine and a move along its local X axis. The two arrow
 * buttons turn whichever part the four selection methods last picked. A press sets only that
 * part's up or down flag, Update steps the part each frame, and a release clears the flags. The
 * arms and the hand stop at fixed local Y angles; the cab top turns without a limit.
 */
using UnityEngine;

public class ExcavatorController : MonoBehaviour
{
    public GameObject excavator;  
    public GameObject excavatorTop;  
    public GameObject topArm;   
    public GameObject bottomArm;  
    public GameObject hand;  
    public GameObject excavatorCanvas;
    public GameObject rotateUp;
    public GameObject rotateDown;

    /// <summary>
    /// The selection methods keep exactly one of cabClicked, topArmClicked, bottomArmClicked and
    /// handClicked true. The cab starts selected, which matches the dots that Start shows.
    /// </summary>
    private bool cabClicked=true;

	private bool moveForward;
	private bool moveBackward;
	private bool turnLeft;
	private bool turnRight;

	/// <summary>
	/// While one of these flags is true, Update moves its part by a fixed step every frame. Each
	/// flag is set on an arrow's pointer-down and cleared on pointer-up.
	/// </summary>
	private bool rotateLeft;
	private bool rotateRight;

	private bool topArmRotateUp;
	private bool topArmRotateDown;

	private bool bottomArmRotateUp;
	private bool bottomArmRotateDown;

	private bool handRotateUp;
	private bool handRotateDown;

    private bool topArmClicked;
    private bool bottomArmClicked;
    private bool handClicked;

    public GameObject cabButton;
    public GameObject topArmButton;
    public GameObject bottomArmButton;
    public GameObject handButton;

    public GameObject cabDot;
    public GameObject topArmDot;
    public GameObject bottomArmDot;
    public GameObject handDot;

    /// <summary>
    /// Joystick axes written from outside this class: xValue steers and yValue drives.
    /// joyStickReset sets both to zero.
    /// </summary>
    [HideInInspector]
    public float xValue;
    [HideInInspector]
    public float yValue;

    /// <summary>
    /// Turn in degrees per frame. It grows while xValue stays non-zero.
    /// </summary>
    float yRot;

    void Start()
    {
        cabDot.gameObject.SetActive(true);
        topArmDot.gameObject.SetActive(false);
        bottomArmDot.gameObject.SetActive(false);
        handDot.gameObject.SetActive(false);
    }

    void Update()
    {
        // The built-up turn speed is dropped as soon as the stick reads exactly 0.
        if (xValue == 0)
        {
            yRot = 0;
        }

        // Turning speeds up while the stick is held. With xValue at 1 for three frames, yRot is
        // -0.01, then -0.02, then -0.03, so the machine turns -0.06 degrees in all. Travel is
        // 0.124 units per frame for each unit of yValue.
        yRot += -xValue * 0.01f;
        excavator.transform.Rotate(0, yRot, 0);
        excavator.transform.Translate(Vector3.right*yValue*0.124f);

        //Rotate Left
        if (rotateLeft == true)
        {
            excavatorTop.transform.Rotate(0, 0, -0.15f);
        }

        //Rotate Right
        if (rotateRight == true)
		{
            excavatorTop.transform.Rotate(0, 0, 0.15f);
		}

		//Top Arm Rotate Up
		if (topArmRotateUp == true)
		{
			// Rotating up lowers the angle, and the allowed band wraps through 0. From 351.0, one
			// step reaches 350.8, which lies in the blocked window, so the arm stops there. The
			// return leaves Update, so none of the checks below run in that frame.
			if (topArm.transform.localEulerAngles.y < 351 && topArm.transform.localEulerAngles.y > 13)
			{
				return;
			}
			else
			{
                topArm.transform.Rotate(0, -0.2f, 0);
			}
		}

		//Top Arm Rotate Down
		if (topArmRotateDown == true)
		{
            // Rotating down stops near 12.2. The two blocked windows are offset by about a degree,
            // so from either stop (350.8 or 12.2) the other direction is still free.
            if (topArm.transform.localEulerAngles.y > 12 && topArm.transform.localEulerAngles.y < 350)
            {
				return;
			}
			else
			{
                topArm.transform.Rotate(0, 0.2f, 0);
			}
		}

		//Bottom Arm Rotate Up
		if (bottomArmRotateUp == true)
		{
            // The bottom arm works between about 290 and 322.8. Rotating up lowers the angle and
            // stops once it falls below 290.
            if (bottomArm.transform.localEulerAngles.y < 290)
            {
                return;
            }
            else
            {
                bottomArm.transform.Rotate(0, -0.2f, 0);
            }
		}

		//Bottom Arm Rotate Down
		if (bottomArmRotateDown == true)
		{
            // Each stop lies outside the other direction's blocked range, so from either stop the
            // arm can be moved back.
            if (bottomArm.transform.localEulerAngles.y > 322.7997f)
            {
                return;
            }
            else
			{
                bottomArm.transform.Rotate(0, 0.2f, 0);
            }
		}

		//Hand Rotate Down
		if (handRotateDown == true)
		{
            // Inside the 76 to 300 window, the hand is snapped back to 299. The inner test is
            // always true here, so the 75 branch never runs.
            if (hand.transform.localEulerAngles.y < 300 && hand.transform.localEulerAngles.y > 76)
            {
                if (hand.transform.localEulerAngles.y < 300)
                {
                    hand.transform.localEulerAngles = new Vector3(hand.transform.localEulerAngles.x, 299, hand.transform.localEulerAngles.z);
                }
                else if (hand.transform.localEulerAngles.y > 76)
                {
                    hand.transform.localEulerAngles = new Vector3(hand.transform.localEulerAngles.x, 75, hand.transform.localEulerAngles.z);
                }
                return;
            }
            else
			{
                hand.transform.Rotate(0, -0.2f, 0);
            }
		}

		//Hand Rotate Up
		if (handRotateUp == true)
		{
            // Angles of 75 or less, and the wrapped range from the lower limit at 299 on, let the
            // hand rotate up. Between 75 and 298 it does not move.
            if (hand.transform.localEulerAngles.y > 75 && hand.transform.localEulerAngles.y < 298)
            {
                return;
            }
            else
			{
                // From the 299 stop, the hand climbs through 360, past 0 and up to just above 75,
                // where the window check ends the motion.
                hand.transform.Rotate(0, 0.2f, 0);
            }
		}
    }

	public void OnPointerDownForward()
	{
		moveForward = true;
	}

	public void OnPointerUpForward()
	{
		moveForward = false;
	}

	public void OnPointerDownBackward()
	{
		moveBackward = true;
	}

	public void OnPointerUpBackward()
	{
		moveBackward = false;
	}

	public void OnPointerDownLeft()
	{
		turnLeft = true;
	}

	public void OnPointerUpLeft()
	{
		turnLeft = false;
	}

	public void OnPointerDownRight()
	{
		turnRight = true;
	}

	public void OnPointerUpRight()
	{
		turnRight = false;
	}

	/// <summary>
	/// A part that is already turning keeps its flag when the selection changes, until its arrow is
	/// released.
	/// </summary>
	public void CabClicked()
	{
        cabClicked = true;
        topArmClicked=false;
        bottomArmClicked=false;
        handClicked=false;

        cabDot.gameObject.SetActive(true);
        topArmDot.gameObject.SetActive(false);
        bottomArmDot.gameObject.SetActive(false);
        handDot.gameObject.SetActive(false);
	}
    public void TopArmClicked()
	{
        cabClicked = false;
        topArmClicked = true;
        bottomArmClicked = false;
        handClicked = false;

        cabDot.gameObject.SetActive(false);
        topArmDot.gameObject.SetActive(true);
        bottomArmDot.gameObject.SetActive(false);
        handDot.gameObject.SetActive(false);
	}
    public void BottomArmClicked()
	{
        cabClicked = false;
        topArmClicked = false;
        bottomArmClicked = true;
        handClicked = false;

        cabDot.gameObject.SetActive(false);
        topArmDot.gameObject.SetActive(false);
        bottomArmDot.gameObject.SetActive(true);
        handDot.gameObject.SetActive(false);
	}
    public void HandClicked()
	{
        cabClicked = false;
        topArmClicked = false;
        bottomArmClicked = false;
        handClicked = true;

        cabDot.gameObject.SetActive(false);
        topArmDot.gameObject.SetActive(false);
        bottomArmDot.gameObject.SetActive(false);
        handDot.gameObject.SetActive(true);
	}

	/// <summary>
	/// Only the flag of the selected part is set. Release clears the flags of every part, so a
	/// selection changed while the button is held leaves no part turning.
	/// </summary>
	public void OnPointerDownTopArrow()
	{
        if(cabClicked==true)
        {
            rotateLeft = true;
        }

        if (topArmClicked == true)
        {
            topArmRotateUp = true;
        }

        if (bottomArmClicked == true)
        {
            bottomArmRotateUp = true;
        }

        if (handClicked == true)
        {
            handRotateUp = true;
        } 
		// The excavator's AudioSource plays while either arrow is held. That component must be on
		// the excavator object.
		excavator.GetComponent<AudioSource>().enabled = true;
	}

	public void OnPointerUpTopArrow()
	{
        rotateLeft = topArmRotateUp = bottomArmRotateUp = handRotateUp = false;
        if (cabClicked == true)
        {
            rotateLeft = false;
        }

        if (topArmClicked == true)
        {
            topArmRotateUp = false;
        }

        if (bottomArmClicked == true)
        {
            bottomArmRotateUp = false;
        }

        if (handClicked == true)
        {
            handRotateUp = false;
        }
        excavator.GetComponent<AudioSource>().enabled = false;
	}

	public void OnPointerDownBottomArrow()
	{
        if (cabClicked == true)
        {
            rotateRight = true;
        }

        if (topArmClicked == true)
        {
            topArmRotateDown = true;
        }

        if (bottomArmClicked == true)
        {
            bottomArmRotateDown = true;
        }

        if (handClicked == true)
        {
            handRotateDown = true;
        }
		excavator.GetComponent<AudioSource>().enabled = true;
	}

	public void OnPointerUpBottomArrow()
	{
        // Like the top arrow's release, this clears every down flag whatever the selection.
        rotateRight = topArmRotateDown = bottomArmRotateDown = handRotateDown = false;
        if (cabClicked == true)
        {
            rotateRight = false;
        }

        if (topArmClicked == true)
        {
            topArmRotateDown = false;
        }

        if (bottomArmClicked == true)
        {
            bottomArmRotateDown = false;
        }

        if (handClicked == true)
        {
            handRotateDown = false;
        }
		excavator.GetComponent<AudioSource>().enabled = false;
	}

    /// <summary>
    /// With xValue at zero, the next Update resets yRot, so the turn halts in that frame.
    /// </summary>
    public void joyStickReset()
    {
        xValue = 0;
        yValue = 0;
    }
}
