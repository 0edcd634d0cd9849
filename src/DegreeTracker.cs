/*
 * Detects stunt rotations during a tracked jump and awards score for them. StartJump records the
 * position and the local Y and Z angles. Update then compares the current angles with the recorded
 * ones every frame. It flags a half turn once the difference passes 150 degrees, and when the
 * angle comes back within 50 degrees of the start from the other side it adds 500 through the
 * LevelManager and stops tracking. StopJump clears the half-turn flags and returns the distance
 * covered along world Z.
 */
using UnityEngine;

public class DegreeTracker : MonoBehaviour
{
    /// <summary>
    /// Gates Update: set by StartJump, cleared by StopJump or by the first completed trick.
    /// </summary>
    public bool started = false;
    float yRot;
    float zRot;
    bool halfLeftBarrelRoll;
    bool halfRightBarrelRoll;
    bool half360right;
    bool half360left;
    Vector3 jumpStart;
    LevelManager lvl;

    // Use this for initialization
    void Start()
    {
        started = false;
        lvl = (LevelManager)FindObjectOfType(typeof(LevelManager));
    }

    public void StartJump()
    {
        jumpStart = this.transform.position;
        yRot = this.transform.localEulerAngles[1];
        zRot = this.transform.localEulerAngles[2];
        started = true;
    }

    public float StopJump()
    {
        halfLeftBarrelRoll = false;
        halfRightBarrelRoll = false;
        half360right = false;
        half360left = false;
        // Only the Z axis counts, so sideways or vertical travel adds nothing to the returned
        // distance.
        float distJumped = Mathf.Abs(this.transform.position.z - jumpStart.z);
        started = false;
        return distJumped;
    }

    // Update is called once per frame
    void Update()
    {
        if (started == false)
        {
            return;
        }
        float updatedYrot = this.transform.localEulerAngles[1];
        float updatedZrot = this.transform.localEulerAngles[2];
        // DeltaAngle(current, start) is the start-minus-current difference wrapped into -180..180.
        // Example: start Z 0 and current 160 give -160, a left half roll. A later current of 330
        // gives 30, which completes it.
        float Ydeltaangle = Mathf.DeltaAngle(updatedYrot, yRot);
        float Zdeltaangle = Mathf.DeltaAngle(updatedZrot, zRot);

        if (Zdeltaangle < -150 && Zdeltaangle > -180 && halfLeftBarrelRoll == false && halfRightBarrelRoll == false)
        {
            halfRightBarrelRoll = false;
            halfLeftBarrelRoll = true;
            Debug.Log("left half barrel roll");
        }
        if (Zdeltaangle > 0 && Zdeltaangle < 50 && halfLeftBarrelRoll == true)
        {
            halfRightBarrelRoll = false;
            halfLeftBarrelRoll = false;
            lvl.AddScore(500);
            // Clearing started ends tracking, so at most one trick scores between StartJump calls.
            started = false;
        }
        if (Zdeltaangle > 150 && Zdeltaangle < 180 && halfRightBarrelRoll == false && halfLeftBarrelRoll == false)
        {
            halfLeftBarrelRoll = false;
            halfRightBarrelRoll = true;
            Debug.Log("right half barrel roll");
        }
        if (Zdeltaangle < 0 && Zdeltaangle > -50 && halfRightBarrelRoll == true)
        {
            halfRightBarrelRoll = false;
            halfLeftBarrelRoll = false;
            lvl.AddScore(500);
            started = false;
        }
        if (Ydeltaangle > 150 && Ydeltaangle < 180 && half360left == false && half360right == false)
        {
            half360right = false;
            half360left = true;
            Debug.Log("half 360 degree left");
        }

        if (Ydeltaangle < 0 && Ydeltaangle > -50 && half360left == true)
        {
            half360right = false;
            half360left = false;
            lvl.AddScore(500);
            started = false;
        }

        if (Ydeltaangle < -150 && Ydeltaangle > -180 && half360right == false && half360left == false)
        {
            half360left = false;
            half360right = true;
            Debug.Log("half 360 degree right");
        }
        if (Ydeltaangle > 0 && Ydeltaangle < 50 && half360right == true)
        {
            half360right = false;
            half360left = false;
            lvl.AddScore(500);
            started = false;
        }


    }
}
