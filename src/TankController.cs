/*
 * Drives a tracked tank with WheelColliders. Start finds wheel meshes w1, w2… with bones b1, b2…,
 * idler wheels n1, n2…, both tracks, the gun and the centre of mass, then builds one collider per
 * wheel and copies the tuning fields onto them. Each frame, Update fades the tank out after death
 * and moves the gun within its limits. It then turns the move state into motor and brake torque,
 * syncs wheel meshes, bones and the track texture to the colliders, and reapplies the tuning
 * fields. The input methods only set state that Update reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class TankController : MonoBehaviour
{
    /// <summary>
    /// Speed 1 scrolls one full texture length per averaged wheel revolution.
    /// </summary>
    public float trackTextureSpeed = 1.0f;
    public float forwardTorque = 900;
    public float brakeTorque = 300;
    /// <summary>
    /// wheelRadius and wheelOffset choose how wheel meshes rest on the ground in
    /// CalculateWheelPosition; leaving both at zero uses the collider radius.
    /// </summary>
    public float wheelRadius = 0;
    public float wheelOffset = 0f;
    /// <summary>
    /// How far a wheel hangs when off the ground; zero falls back to a value derived from
    /// suspensionDist.
    /// </summary>
    public float wheelSuspensionDist = 0;
    public float forceAppPointDist = 0;
    public Material deathMaterial;
    public Material trackMaterial;


    /// <summary>
    /// Start overwrites this with the rigidbody mass per wheel, so the inspector value is replaced.
    /// </summary>
    public float mass = 20;
    public float wheelDampingRate = 0.25f;
    public float suspensionDist = 0.06f;
    public float spring = 100000.0f;
    public float damper = 10000.0f;
    public float extremumSlip = 0.4f;
    public float extremumValue = 1.0f;
    public float AsymptoteSlip = 0.8f;
    public float AsymptoteValue = 0.5f;
    public float stiffnes = 1.6f;

    List<Transform> tracks = new List<Transform>();

    List<WheelData> wheelDatas = new List<WheelData>();
    List<Transform> neutralWheels = new List<Transform>();

    /// <summary>
    /// Rigidbody speed recorded at the end of updateWheels, so calculateMotorForce sees the
    /// previous frame's speed when tapering torque.
    /// </summary>
    private float magnitude;
    public Transform COM;
    public Transform top;
    public Transform gun;
    public Transform gunPoint;

    public float maxAngle = 350;
    public float minAngle = 270;

    public BaseTank baseTank;

    public float shellSize = 100;

    private float trackTextureOffset = 0f;

    /// <summary>
    /// Set by move; stopMove clears it only if it still matches, so releasing one key does not
    /// cancel a newer press in the other direction.
    /// </summary>
    private float accelerate = 0f;
    private float gunMoveDirection = 0f;

    private bool isDeath = false;

    // Use this for initialization
    void Start()
    {

        // Torque is quadrupled once at start, so the inspector value is a quarter of what is
        // applied.
        forwardTorque *= 4;
        {
            bool c = true;
            int index = 1;
            // Scans w1, w2, … up to the first missing index, so a gap ends the scan. Each wheel
            // found needs a matching b bone, because setupWheels reads the bone's position.
            while (c)
            {
                c = false;
                Transform w = transform.FindChild("w" + index);
                Transform b = transform.FindChild("b" + index);
                if (w != null)
                {
                    wheelDatas.Add(setupWheels(w, b));
                    c = true;
                }
                index++;
            }
        }
        {
            bool c = true;
            int index = 1;
            while (c)
            {
                c = false;
                Transform w = transform.FindChild("n" + index);
                if (w != null)
                {
                    neutralWheels.Add(w);
                    c = true;
                }
                index++;
            }
        }
        // Both tracks must exist, because the material setup and updateWheels dereference them.
        tracks.Add(transform.FindChild("ltrack"));
        tracks.Add(transform.FindChild("rtrack"));

        top = transform.FindChild("top");
        gun = transform.FindChild("gun");
        gunPoint = gun.FindChild("gunPoint");
        COM = transform.FindChild("COM");
        GetComponent<Rigidbody>().centerOfMass = COM.localPosition;

        // A separate copy of the loaded dead material, so fading its alpha later affects only this
        // tank.
        deathMaterial = new Material(Resources.Load<Material>("Tanks/DeadMaterial"));
        foreach (Transform trackT in tracks)
        {
            // Only the first track supplies the texture; both tracks then share one copy of the
            // dead material carrying it.
            if (!trackMaterial)
            {
                trackMaterial = new Material(deathMaterial);
                trackMaterial.mainTexture = trackT.GetComponent<SkinnedMeshRenderer>().material.mainTexture;
            }
        }

        // Rigidbody mass is spread over the wheels with a 1.8 divisor: mass 3600 and 10 wheels
        // gives 200 per collider.
        mass = GetComponent<Rigidbody>().mass / 1.8f / wheelDatas.Count;

        updateParams();
    }

    /// <summary>
    /// Switches every direct child mesh and both tracks to the dead materials; passing true also
    /// starts the fade in Update that destroys the tank.
    /// </summary>
    public void applyDeathMaterial(bool isDeath)
    {
        this.isDeath = isDeath;
        foreach (Transform child in transform)
        {
            MeshRenderer mesh = child.GetComponent<MeshRenderer>();
            if (mesh)
            {
                mesh.material = deathMaterial;
            }
        }
        foreach (Transform track in tracks)
        {
            track.GetComponent<SkinnedMeshRenderer>().material = trackMaterial;
        }
    }

    public void move(float direction)
    {
        accelerate = direction;

    }
    public void stopMove(int stopDirection)
    {
        if (accelerate == stopDirection)
        {
            accelerate = 0f;
        }
    }

    public void moveGun(int direction)
    {
        gunMoveDirection = direction;
    }
    public void stopMoveGun(int stopDirection)
    {
        if (gunMoveDirection == stopDirection)
        {
            gunMoveDirection = 0f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isDeath)
        {
            Color c = deathMaterial.color;
            // Alpha falls at 0.15 per second down to 0.7, then three times as fast. Starting from
            // 1, that is 2 s to reach 0.7 plus about 1.56 s to reach zero.
            c.a -= 0.15f * Time.deltaTime * (c.a > 0.7f ? 1 : 3); 
            deathMaterial.color = c;
            foreach (Transform trackT in tracks)
            {
                trackT.GetComponent<SkinnedMeshRenderer>().material.color = c;
            }
            if (deathMaterial.color.a <= 0)
                Destroy(gameObject);
        }
        // The gun turns about x alone, so localRotation.x is cos(a / 2) for its x angle a as
        // Unity reads it on the raised side: 270 level, 350 raised 80 degrees.
        if (gunMoveDirection > 0)
        {
            if (gun.localRotation.x > Mathf.Cos(maxAngle / 360 * Mathf.PI))
            {
                gun.Rotate(new Vector3(-10 * Time.deltaTime, 0, 0));
            }
        }
        else if (gunMoveDirection < 0)
        {
            if (gun.localRotation.x < Mathf.Cos(minAngle / 360 * Mathf.PI))
            {
                gun.Rotate(new Vector3(10 * Time.deltaTime, 0, 0));
            }
        }
        // A dead tank keeps updating its wheels, but with no drive, so calculateMotorForce applies
        // the brakes.
        if ((baseTank != null) && (baseTank.battleTank.isDead))
        {
            accelerate = 0;
        }
        updateWheels(accelerate);
        // Tuning fields are reapplied every frame, so inspector edits take effect while playing.
        updateParams();
    }

    void updateParams()
    {
        foreach (WheelData wd in wheelDatas)
        {
            WheelCollider w = wd.col;
            w.mass = mass;
            w.wheelDampingRate = wheelDampingRate;
            w.suspensionDistance = suspensionDist;
            w.forceAppPointDistance = forceAppPointDist;
            JointSpring susSpring = w.suspensionSpring;
            susSpring.spring = spring;
            susSpring.damper = damper;
            w.suspensionSpring = susSpring;

            WheelFrictionCurve forwardFriction = w.forwardFriction;
            forwardFriction.extremumSlip = extremumSlip;
            forwardFriction.extremumValue = extremumValue;
            forwardFriction.asymptoteSlip = AsymptoteSlip;
            forwardFriction.asymptoteValue = AsymptoteValue;
            forwardFriction.stiffness = stiffnes;
            w.forwardFriction = forwardFriction;
        }
    }

    WheelData setupWheels(Transform wheel, Transform bone)
    {
        WheelData wd = new WheelData();

        GameObject cg = new GameObject("Collider_" + wheel.name);
        cg.transform.parent = transform;
        cg.transform.position = wheel.position;
        cg.transform.localRotation = Quaternion.Euler(0, 0, 0);
        WheelCollider wc = (WheelCollider)cg.AddComponent(typeof(WheelCollider));
        // The collider radius is 90% of half the mesh height; CalculateWheelPosition divides by
        // 0.9 to recover the visual radius.
        wc.radius = wheel.GetComponent<MeshRenderer>().bounds.size.y / 2f * 0.9f;
        wd.wheelTransform = wheel;
        wd.boneTransform = bone;
        wd.col = wc;

        wd.wheelStartPos = wheel.transform.localPosition;
        wd.boneStartPos = bone.transform.localPosition;
        wd.startWheelAngle = wheel.transform.localRotation;

        return wd;
    }

    void updateWheels(float accel)
    {
        float dt = Time.deltaTime;

        // One shared rpm for all wheels keeps every wheel and both tracks turning in step.
        float rpm = CalculateSmoothRpm(wheelDatas);

        foreach (WheelData d in wheelDatas)
        {
            Transform w = d.wheelTransform;

            Vector3 wPos = CalculateWheelPosition(d.wheelTransform, d.col, d.wheelStartPos);
            d.boneTransform.localPosition = wPos;
            w.localPosition = wPos;

            // rpm / 60 gives revolutions per second, times 360 degrees: 30 rpm over 0.02 s adds
            // 3.6 degrees, wrapped into 0 to 360.
            d.rotation = Mathf.Repeat(d.rotation + dt * rpm * 360.0f / 60.0f, 360f);
            d.wheelTransform.localRotation = Quaternion.Euler(d.rotation, d.startWheelAngle.y, d.startWheelAngle.z);
            calculateMotorForce(d.col, accel);
        }
        trackTextureOffset = Mathf.Repeat(trackTextureOffset + dt * rpm * trackTextureSpeed / 60.0f, 1f);
        foreach (Transform track in tracks)
        {
            track.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0, -trackTextureOffset));
        }
        magnitude = GetComponent<Rigidbody>().velocity.magnitude;
        // Idler wheels copy the first driven wheel's spin, so at least one w wheel must exist.
        for (int i = 0; i < neutralWheels.Count; i++)
            neutralWheels[i].localRotation = Quaternion.Euler(wheelDatas[0].rotation, wheelDatas[0].startWheelAngle.y, wheelDatas[0].startWheelAngle.z);
    }

    float CalculateSmoothRpm(List<WheelData> w)
    {
        float tempRpm = 0;
        // Averages rpm over grounded colliders, or over all wheels when none touch the ground,
        // then halves it: grounded rpm of 100 and 60 gives 40.
        List<int> grounded = new List<int>();


        for (int t = 0; t < w.Count; t++)
        {
            if (w[t].col.isGrounded)
            {
                grounded.Add(t);
            }
        }

        if (grounded.Count == 0)
        {
            foreach (WheelData d in w)
            {
                tempRpm += d.col.rpm;
            }
            tempRpm = tempRpm / w.Count;
        }
        else
        {
            for (int t = 0; t < grounded.Count; t++)
            {
                tempRpm += w[grounded[t]].col.rpm;
            }
            tempRpm = tempRpm / grounded.Count;
        }

        tempRpm = tempRpm * 0.5f;

        return tempRpm;
    }

    Vector3 CalculateWheelPosition(Transform w, WheelCollider col, Vector3 startPos)
    {
        WheelHit hit;
        Vector3 wPos = w.localPosition;

        // On the ground, the mesh moves by the gap between its centre and the hit point minus the
        // chosen radius, so its rim sits on the contact point.
        if (col.GetGroundHit(out hit))
        {
            if (wheelRadius == 0 && wheelOffset == 0)
                wPos.y -= Vector3.Dot(w.position - hit.point, transform.up) - (col.radius / 0.9f);
            else if (wheelOffset != 0)
                wPos.y -= Vector3.Dot(w.position - hit.point, transform.up) - ((col.radius / 0.9f) + wheelOffset);
            else
                wPos.y -= Vector3.Dot(w.position - hit.point, transform.up) - wheelRadius;
        }
        else
        {
            // In the air, the wheel hangs below its start height: suspensionDist 0.06 gives 0.06 /
            // 2 / 0.8 = 0.0375.
            if (wheelSuspensionDist == 0)
                wPos.y = startPos.y - suspensionDist / 2 / 0.8f;
            else
                wPos.y = startPos.y - wheelSuspensionDist;
        }

        return wPos;
    }

    /// <summary>
    /// Only grounded colliders get new torque; airborne ones keep their last motor and brake
    /// values.
    /// </summary>
    public void calculateMotorForce(WheelCollider col, float accel)
    {
        WheelHit hit;
        if (col.GetGroundHit(out hit))
        {
            if (accel == 0)
            {
                col.motorTorque = 0;
                // With no input, the brake doubles above a speed of 7.
                if (magnitude > 7f)
                    col.brakeTorque = brakeTorque * 2;
                else
                    col.brakeTorque = brakeTorque;
            }
            else
            {
                col.brakeTorque = 0;
                if (accel > 0)
                {
                    // Positive accel tapers with speed: full torque below 3.5, 48% below 5.5, 15%
                    // below 8, and none above that. Negative accel uses lower cut-offs of 1, 2.5
                    // and 4.
                    if (magnitude < 3.5f)
                        col.motorTorque = accel * forwardTorque;
                    else if (magnitude < 5.5f)
                        col.motorTorque = accel * forwardTorque * 0.48f;
                    else if (magnitude < 8f)
                        col.motorTorque = accel * forwardTorque * 0.15f;
                    else
                        col.motorTorque = 0;
                }
                else
                {
                    if (magnitude < 1f)
                        col.motorTorque = accel * forwardTorque;
                    else if (magnitude < 2.5f)
                        col.motorTorque = accel * forwardTorque * 0.48f;
                    else if (magnitude < 4f)
                        col.motorTorque = accel * forwardTorque * 0.15f;
                    else
                        col.motorTorque = 0;
                }

                {
                    // Input against the wheel's current spin direction doubles the brake, so the
                    // tank slows before reversing.
                    if (col.rpm > 0 && accel < 0)
                        col.brakeTorque = brakeTorque * 2;
                    else if (col.rpm < 0 && accel > 0)
                        col.brakeTorque = brakeTorque * 2;
                }
            }
        }
    }

    /// <summary>
    /// Per-wheel state: the visual wheel and its track bone, the generated collider, their starting
    /// local poses, and the accumulated spin angle.
    /// </summary>
    public class WheelData
    {
        public Transform wheelTransform;
        public Transform boneTransform;

        public WheelCollider col;

        public Vector3 wheelStartPos;
        public Vector3 boneStartPos;

        public float rotation;

        public Quaternion startWheelAngle;
    }
}
