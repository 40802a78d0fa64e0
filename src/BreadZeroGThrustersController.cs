/*
 * Fits a bread with zero-gravity thrusters and applies their forces each physics step. TryInit
 * must run first: it adds a corner thruster to each corner lacking one, and two centre rockets
 * built from the first corner thruster's rocket prefab. DoFixedUpdate pushes the corners whose
 * pivot test passes along their thrusters' axes; when no corner qualifies, it pushes the root body
 * instead and fires the rockets. Both paths add to Fuel and set the low-frequency rumble value
 * read for gamepad vibration.
 */
using System;
using ZenriVik;
using UnityEngine;

public class BreadZeroGThrustersController : MonoBehaviour, GamepadVibration.IGamepadVibrationTrigger
{
    public bool EnableFuelConsumption;

    public float Fuel { get; private set; }

    public float LowFreqMotor { get; private set; }
    /// <summary>
    /// The high-frequency rumble is fixed at zero; only LowFreqMotor varies.
    /// </summary>
    public float HighFreqMotor { get { return 0.0f; } }

    protected void Start()
    {
    }

    protected void OnDestroy()
    {
    }

    /// <summary>
    /// Creates the corner thrusters and centre rockets that are still missing.
    /// This method will do nothing when BreadControl.corners is empty.
    /// </summary>
    /// <param name="bread">The bread to fit with thrusters.</param>
    /// <param name="zeroGThrusterPrefab">The prefab used for each corner thruster.</param>
    public void TryInit(BreadControl bread, GameObject zeroGThrusterPrefab)
    {
        if (bread.corners.Length == 0)
        {
            return;
        }

        foreach (var corner in bread.corners)
        {
            if (corner.ZeroGCornerThruster == null)
            {
                var thrusterObj = Instantiate(zeroGThrusterPrefab);
                thrusterObj.transform.parent = corner.cornerCenter.transform;
                thrusterObj.transform.localScale = Vector3.one;
                thrusterObj.transform.localPosition = Vector3.zero;
                thrusterObj.transform.localRotation = Quaternion.identity;

                corner.ZeroGCornerThruster = thrusterObj.GetComponent<ZeroGCornerThruster>();
                corner.ZeroGCornerThruster.TryInit();

                corner.rb.angularDrag = 0.5f;
                corner.rb.drag = 0.5f;
            }
        }

        if (bread.ZeroGCentreThrusters == null)
        {
            bread.ZeroGCentreThrusters = new BreadRocket[2];
            for (int i = 0; i < 2; ++i)
            {
                // Reads the rocket prefab from the first corner's thruster, which the loop above
                // has just made sure exists.
                var breadRocketObj = Instantiate(bread.corners[0].ZeroGCornerThruster.BreadRocketPrefab);
                breadRocketObj.transform.parent = bread.rootRb.transform;
                breadRocketObj.transform.localScale = Vector3.one;
                breadRocketObj.transform.localPosition = new Vector3(0.0f, i == 0 ? 0.1f : -0.1f, 0.0f);
                breadRocketObj.transform.localRotation = Quaternion.Euler(90.0f, 135.0f, 0.0f);

                bread.ZeroGCentreThrusters[i] = breadRocketObj.GetComponent<BreadRocket>();
                // A modifier of 2 makes these rockets twice as loud per unit of thrust as a
                // BreadRocket left at the default of 1.
                bread.ZeroGCentreThrusters[i].TryInit(2.0f);
            }
        }
    }

    public void DoFixedUpdate(BreadControl bread, Vector2 lsv, Func<BreadControl.BreadCorner, bool> isAttemptingPivotFunc)
    {
        if (LTGame.Instance.InSpaceBattle)
        {
            return;
        }

        int chargeableCorners = 0;
        foreach (var corner in bread.corners)
        {
            //Debug
            corner.thrusterActive = isAttemptingPivotFunc(corner);
            // The pivot callback runs twice per corner, once for the debug flag and once here, so
            // it must give the same answer both times.
            if (isAttemptingPivotFunc(corner))
            {
                const float PISTON_FORCE = 0.5f;
                var t = corner.ZeroGCornerThruster.transform;

                ++chargeableCorners;

                var forwardDir = t.forward;
                var rightDir = t.right;
                corner.rb.AddForce(forwardDir * lsv.y * PISTON_FORCE);
                corner.rb.AddForce(rightDir * lsv.x * PISTON_FORCE);

                corner.ZeroGCornerThruster.UpdateValues(lsv.x, lsv.y);
            }
            else
            {
                corner.ZeroGCornerThruster.UpdateValues(0, 0);
            }
        }

        // Corner thrust and centre rockets exclude each other: any active corner sets the rockets
        // to zero thrust.
        if (chargeableCorners > 0)
        {
            foreach (var rocket in bread.ZeroGCentreThrusters)
            {
                rocket.Thrust = 0;
            }

            //Fuel consumption
            float powerRate = chargeableCorners * lsv.magnitude;

            // Power is the stick magnitude times the active corner count. For example, two corners
            // at stick (0.6, 0.8) give 2 * 1 = 2, adding 2 * fixedDeltaTime to Fuel.
            Fuel += powerRate * Time.fixedDeltaTime;
            UpdateLeftMotor(powerRate);
        }
        else
        {
            const float CENTRAL_FORCE = 0.5f;

            //We use the first corner as our basis, since there should be only 
            //corners with forward axis pointing towards the center.
            Vector3 centerDir = bread.corners[0].ZeroGCornerThruster.transform.up;

            // The centre push is lsv.y * 2 along the first corner thruster's up axis, so a full
            // stick of 1 applies a force of 2 to the root body.
            bread.rootRb.AddForce(centerDir * lsv.y * CENTRAL_FORCE * 4.0f);

            foreach (var rocket in bread.ZeroGCentreThrusters)
            {
                rocket.Thrust = lsv.y;
            }

            // Uses the same scale as four active corners, so a full forward or backward stick
            // gives power 4 and the strongest rumble.
            float powerRate = 4.0f * Mathf.Abs(lsv.y);
            Fuel += powerRate * Time.fixedDeltaTime;
            UpdateLeftMotor(powerRate);
        }
    }

    /// <summary>
    /// Divides power by 4, clamps it to 0..1 and raises it to 0.2, which lifts small inputs. Power
    /// 2 gives 0.5^0.2 ≈ 0.87, so about 0.13; power 0.4 gives about 0.095; power 4 or more gives
    /// the cap of 0.15.
    /// </summary>
    private void UpdateLeftMotor(float enginePower)
    {
        const float MAX_VALUE = 0.15f;
        LowFreqMotor = Mathf.Pow(Mathf.Clamp01(enginePower / 4.0f), 0.2f) * MAX_VALUE;
    }
}
