/*
 * Places the camera along x from the screen aspect ratio and sets a 5 degree downward tilt. Start
 * computes this once, and Update recomputes it only when the aspect changes while no target is
 * set.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{

    public float distance = 10.0f;
    public float height = 5.0f;
    public float offset = 5f;
    public float xRot = 5f;
    private Transform target = null;
    public float aspect;
    public float delta = 0.2f;

    TANK_TYPE type = TANK_TYPE.AT_SPG;

    void Start()
    {

        aspect = Camera.main.aspect;
        updateVars();
        CalcPos();
    }

    // This is called in every frame 
    void Update()
    {

        if (!target)
        {
            if (aspect != Camera.main.aspect)
            {
                aspect = Camera.main.aspect;
                updateVars();
            }
            CalcPos();
        }

    }

    void updateVars()
    {
        // Wider screens bring the camera closer along x: aspect 1.78 gives 78 - 44.09 = 33.91.
        distance = -24.77f * aspect + 78f;
        xRot = 5;
        height = 5.0f;
        offset = 11.0f;
        Vector3 rot = transform.eulerAngles;
        rot.x = xRot;
        transform.eulerAngles = rot;
    }

    void CalcPos()
    {
        Vector3 tmpPos = transform.position;
        tmpPos.x = distance;
        transform.position = Vector3.Slerp(transform.position, tmpPos, Time.deltaTime * delta);
        transform.position = tmpPos;
    }
}
