using UnityEngine;

/// <summary>
/// Class The InputVerification component
/// check on which side of the screen at least 1 or 2 touch are done.
/// This class check if the gesture is good
/// </summary>
class InputVerification : MonoBehaviour
{

    /// <summary>
    /// enum of the way the user has to trouch the screen
    /// NAME : 2D_DIRECTION
    /// </summary>
    public enum WayOfTouch
    {
        /// <summary>
        /// StartVerification draws a value by index, so values must stay 0 to n-1 with no gaps.
        /// </summary>
        LEFT2R,
        TOP2B,
        RIGHT2L,
        BOTTOM2T
    }

    /// <summary>
    /// Minimum number of touch to start the mouvement
    /// </summary>
    public int nbMinTouch = 1;

    /// <summary>
    /// Maximum of touch to start the mouvement
    /// </summary>
    public int nbMaxTouch = 2; 

    /// <summary>
    /// Value of the percentage of the screen which will be analyse. Ex: 10% of the bottom part of the screen for minTouch = 1 and maxTouch =1
    /// </summary>
    [Range(0, 100)]
    public float percentageOfScreen = 50;
    [Range(0, 100)]
    public float percentageOfScreenTransversalAxis = 10;

    ///<summary>
    /// To avoid miskick...
    ///</summary>
    public float sensibilityMargeMin = 2;
    public float sensibilityMargeMax = 7;

    /// <summary>
    /// Message to send to the parent if the action is good
    /// </summary>
    public string msgToSendWhenOkay = string.Empty;

    /// <summary>
    /// Message to send to the parent if the action is wrong
    /// </summary>
    public string msgToSendWhenError = string.Empty;

    /// <summary>
    /// Random number of touch associated
    /// </summary>
    private int requiredTouchCount;

    /// <summary>
    /// Random way of touch associated
    /// </summary>
    private WayOfTouch currentWay;

    /// <summary>
    /// function to know if the user has done a touch before
    /// </summary>
    private bool hasTouched;

    /// <summary>
    /// Initial position of the touch
    /// </summary>
    private Vector2 startTouch = new Vector2(-1, -1);

    //Variable used to compute the temporal direction
    private Vector2 previousTouch = new Vector2(-1, -1);

    /// <summary>
    /// Actual position of the touch
    /// </summary>
    private Vector2 actualTouch = new Vector2(-1, -1);

    /// <summary>
    /// Time before having 2 consecutifs results
    /// </summary>
    public float coldownBefor2Results = 2;

    //Storing the progressing value of the Coldown
    private float cooldownProgress = 0;

    /// <summary>
    /// indicate if the test is a success or a wrong
    /// </summary>
    private bool isGestureGood = true;

    /// <summary>
    /// variable contains the temporal value of the transversal axis
    /// </summary>
    private float transversalValue;

    /// <summary>
    /// Update does nothing while this is false.
    /// </summary>
    private bool isVerifying;

    /// <summary>
    /// getter accessor of the required touch count
    /// </summary>
    internal int RequiredTouchCount
    {
        get
        {
            return requiredTouchCount;
        }
    }

    /// <summary>
    /// getter accessor of the current way of touch
    /// </summary>
    internal WayOfTouch CurrentWay
    {
        get
        {
            return currentWay;
        }
    }
   
    /// <summary>
    /// function which is called by the parent - visu activation
    /// </summary>
    internal void StartVerification()
    {
        // The int Random.Range excludes its max, so the +1 makes nbMaxTouch reachable: 1 and 2
        // give 1 or 2.
        this.requiredTouchCount = Random.Range(nbMinTouch, nbMaxTouch + 1);

        //Provide an easy way to get the size of an enum:
        int masterLen = System.Enum.GetValues(typeof(WayOfTouch)).Length;
        // The max is exclusive again, giving 0 to masterLen - 1.
        this.currentWay = (WayOfTouch)Random.Range(0, masterLen);

        DebugMgr.Log(this.currentWay);
        DebugMgr.Log(this.requiredTouchCount);

        // we reset the touch verificator
        ResetScript();

        // indicate that we can perform the test
        this.isVerifying = true;

        // Update only runs while the component is enabled.
        this.enabled = true;
    }

    /// <summary>
    /// function which is called by the parent - visu deactivation
    /// </summary>
    internal void StopVerification()
    {
        this.isVerifying = false;

        this.enabled = false;
    }

    /// <summary>
    /// function which is called by the parent if an action is checked.
    /// </summary>
    void ResetScript()
    {
        startTouch = new Vector2(-1, -1);
        hasTouched = false;
        transversalValue = 0;
        // Left false here. Only a frame with a different finger count sets it back to true, so
        // such a frame must come before a gesture can pass.
        isGestureGood = false;
        cooldownProgress = 0;
    }

    void Update()
    {
        if (!this.isVerifying)
        {
            return;
        }
        // Coldown activation
        if (cooldownProgress > 0)
        {
            //Update the Coldown
            cooldownProgress = ((cooldownProgress - Time.deltaTime) < 0.0f) ? (0.0f) : (cooldownProgress - Time.deltaTime);
        }
        // Can we check any possible value
        else
        {
            // The count must match exactly: three fingers when two are required count as a wrong
            // count.
            if (Input.touchCount == requiredTouchCount)
            {
                if (!hasTouched)
                {
                    // The first matching frame only records the start point.
                    startTouch = CalculateAverageTouchPoint();
                    previousTouch = startTouch;
                    hasTouched = true;

                    DebugMgr.Log("Inial position : " + hasTouched);
                }
                else
                {
                    //Update temporal data
                    actualTouch = CalculateAverageTouchPoint();
                    Vector2 temporalVector = new Vector2(-1, -1);
                    temporalVector.x = actualTouch.x - previousTouch.x;
                    temporalVector.y = actualTouch.y - previousTouch.y;
                    transversalValue = GetTransversalAxisValue(temporalVector, currentWay);

                    // Once false, it stays false until the count changes, so one frame off
                    // direction or off axis fails the whole stroke.
                    if (isGestureGood)
                    {
                        isGestureGood = IsGoodGesture(temporalVector, currentWay, transversalValue);
                    }

                    // Non-negative once the stroke along the way reaches percentageOfScreen of the
                    // screen. At 50% and a height of 1080, BOTTOM2T needs a 540 px rise from the
                    // start.
                    float v_calculateMargin = CalculatePixelDifference(startTouch, actualTouch, currentWay);
                    if (v_calculateMargin >= 0 && isGestureGood == true)
                    {
                        DebugMgr.Log("Touch Screen OK !");
                        SendMessageUpwards(msgToSendWhenOkay);
                        // ResetScript clears hasTouched, so lifting the fingers after a success
                        // sends no error.
                        ResetScript();

                        // Set after ResetScript, which zeroes the cooldown.
                        cooldownProgress = coldownBefor2Results;
                    }

                    // We update the previous position
                    previousTouch = actualTouch;
                }
            }
            else
            { 
                //The player touch the screen during the test
                if (hasTouched)
                {
                    // Sent only when a stroke had begun; a screen with no fingers and no stroke
                    // sends nothing.
                    SendMessageUpwards(msgToSendWhenError);

                    // We put a pause before the 2 results
                    cooldownProgress = coldownBefor2Results;
                }

                // We reset the detection of touch
                hasTouched = false;
                // Re-arms the check for the next stroke.
                isGestureGood = true;

            }
        }

    }

    float CalculatePixelDifference(Vector2 v_startTouch, Vector2 v_actualTouch, WayOfTouch v_way)
    {
        // The -1 defaults are only returned for a way not listed below.
        float v_diff = -1, v_surface = -1;

        if (v_way == WayOfTouch.BOTTOM2T)
        {
            //In height
            v_diff = v_actualTouch.y - v_startTouch.y;
            v_surface = (percentageOfScreen / 100f) * Screen.height;
        }
        else if (v_way == WayOfTouch.TOP2B)
        {
            //In hight
            v_diff = v_startTouch.y - v_actualTouch.y;
            v_surface = (percentageOfScreen / 100f) * Screen.height;
        }
        else if (v_way == WayOfTouch.LEFT2R)
        {
            //In width
            v_diff = v_actualTouch.x - v_startTouch.x;
            v_surface = (percentageOfScreen / 100f) * Screen.width;
        }
        else if (v_way == WayOfTouch.RIGHT2L)
        {
            //In Width
            v_diff = v_startTouch.x - v_actualTouch.x;
            v_surface = (percentageOfScreen / 100f) * Screen.width;
        }

        return v_diff - v_surface;
    }

    /// <summary>
    /// The purpose of this method is to calculate the middle point of a multitouch, based on the position of all touches.
    /// </summary>
    /// <returns>The position of the average finger.</returns>
    Vector2 CalculateAverageTouchPoint()
    {
        Vector2 v_average = new Vector2(-1, -1);
        int v_count = 0;

        foreach (Touch iteratorOnAllTouch in Input.touches)
        {
            v_count++;
            // The (-1, -1) start value marks that no touch has been read yet. With no touches, it
            // is returned as is.
            if (v_average.x == -1 && v_average.y == -1)
            {
                v_average = iteratorOnAllTouch.position;
            }
            else
            {
                // Running mean: touches at x 100 and 300 give 100, then 100 + (300 - 100) / 2 =
                // 200.
                v_average.x += (iteratorOnAllTouch.position.x - v_average.x) / v_count;
                v_average.y += (iteratorOnAllTouch.position.y - v_average.y) / v_count;
            }
        }

        return v_average;
    }

    /// <summary>
    /// The purpose of this method is to check if the gesture of the player is good
    /// </summary>
    /// <param name="a_dir"></param>
    /// <param name="a_way"></param>
    /// <returns>Is the mvt good or wrong</returns>
    bool IsGoodGesture(Vector2 a_dir, WayOfTouch a_way, float a_valueTransversalAxis)
    {
        if (!(IsInGoodWay(a_dir, a_way)))
        {
            return false;
        }

        // Replaced below for each of the four ways.
        float v_margin = 2f;

        bool v_isGood = true;

        if (a_way == WayOfTouch.BOTTOM2T || a_way == WayOfTouch.TOP2B)
        {
            // Measured per frame, not from the start. At 10% of a 1920 px width, a vertical stroke
            // may drift up to 192 px sideways in one frame.
            v_margin = (percentageOfScreenTransversalAxis / 100f) * Screen.width;
        }
        else if (a_way == WayOfTouch.LEFT2R || a_way == WayOfTouch.RIGHT2L)
        {
            v_margin = (percentageOfScreenTransversalAxis / 100f) * Screen.height;
        }

        // A drift exactly equal to the margin still passes.
        if (a_valueTransversalAxis > v_margin)
        {
            v_isGood = false;
        }

        DebugMgr.Log("Good gesture : " + v_isGood);
        return v_isGood;
    }


    /// <summary>
    /// The purpose of this method is to check if the gesture is in the good temporal direction
    /// </summary>
    /// <param name="a_dir"></param>
    /// <param name="a_way"></param>
    /// <returns>Is the gesture in the good temporal direction</returns>
    bool IsInGoodWay(Vector2 a_dir, WayOfTouch a_way)
    {
        // No movement along the axis in a frame counts as the right direction.
        bool v_isInTheGoodWay = true;

        if (a_way == WayOfTouch.BOTTOM2T)
        {
            //In height
            if (a_dir.y < 0)
            {
                v_isInTheGoodWay = false;
            }
        }
        if (a_way == WayOfTouch.TOP2B)
        {
            //In hight
            if (a_dir.y > 0)
            {
                v_isInTheGoodWay = false;
            }
        }
        if (a_way == WayOfTouch.LEFT2R)
        {
            //In width
            if (a_dir.x < 0)
            {
                v_isInTheGoodWay = false;
            }
        }
        if (a_way == WayOfTouch.RIGHT2L)
        {
            //In Width
            if (a_dir.x > 0)
            {
                v_isInTheGoodWay = false;
            }
        }

        return v_isInTheGoodWay;
    }

    /// <summary>
    /// The absolute per-frame movement across the way, whatever its sign.
    /// </summary>
    float GetTransversalAxisValue(Vector2 a_dir, WayOfTouch a_way)
    {
        float result = 0;
        if (a_way == WayOfTouch.BOTTOM2T || a_way == WayOfTouch.TOP2B)
        {
            result = Mathf.Abs(a_dir.x);
        }
        if (a_way == WayOfTouch.LEFT2R || a_way == WayOfTouch.RIGHT2L)
        {
            result = Mathf.Abs(a_dir.y);
        }

        return result;
    }
}
