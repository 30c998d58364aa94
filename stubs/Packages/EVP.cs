// Stand-in for EVP (Edy's Vehicle Physics, a paid asset that can't be had here): a small working
// replacement. VehicleController drives its Rigidbody every fixed step from throttle, brake, handbrake
// and steer input: it accelerates up to maxSpeedForward by maxDriveForce over the body's mass, brakes,
// reverses, turns by steerInput and maxSteerAngle with speed as far as the grip of tireFriction lets it,
// and keeps the sideways slide down by tireFriction.
// VehicleAudio and VehicleTireEffects are plain Behaviours.
using System;
using UnityEngine;

namespace EVP
{
    [Serializable]
    public class Wheel
    {
        public bool steer;
    }

    public class VehicleController : MonoBehaviour
    {
        public float throttleInput, brakeInput, handbrakeInput, steerInput;
        public float maxSpeedForward = 27, maxDriveForce = 2000, maxSteerAngle = 35, tireFriction = 1;
        public float handlingBias = 0.5f, centerOfMassPosition = 0.5f;
        public Wheel[] wheels = new Wheel[0];

        const float wheelbase = 2.5f, brakeDeceleration = 15f, rollingDrag = 0.5f;

        /// <summary>The body's speed.</summary>
        public float speed => GetComponent<Rigidbody>().velocity.magnitude;

        void FixedUpdate()
        {
            Rigidbody rb = GetComponent<Rigidbody>();
            rb.driven = true;
            if (!rb.grounded) return;
            float dt = Time.deltaTime;
            Vector3 forward = transform.forward, right = transform.right;
            forward.y = right.y = 0;
            forward = forward.normalized; right = right.normalized;
            float vf = Vector3.Dot(rb.velocity, forward), vl = Vector3.Dot(rb.velocity, right);

            float accel = throttleInput * maxDriveForce / rb.mass;
            if (throttleInput > 0 && vf < maxSpeedForward) vf = Math.Min(maxSpeedForward, vf + accel * dt);
            else if (throttleInput < 0 && vf > -maxSpeedForward / 2) vf = Math.Max(-maxSpeedForward / 2, vf + accel * dt);
            else if (vf > maxSpeedForward) vf = Math.Max(maxSpeedForward, vf - brakeDeceleration * dt);
            float braking = (Mathf.Clamp01(brakeInput) + Mathf.Clamp01(handbrakeInput) * 0.5f) * brakeDeceleration + (throttleInput == 0 ? rollingDrag : 0);
            vf = vf > 0 ? Math.Max(0, vf - braking * dt) : Math.Min(0, vf + braking * dt);

            vl *= Math.Max(0, 1 - tireFriction * 10 * dt);

            float steer = Mathf.Clamp(steerInput, -1, 1) * maxSteerAngle * Mathf.Deg2Rad;
            float yawRate = vf * (float)Math.Tan(steer) / wheelbase, grip = (tireFriction * 15 + 3) / Math.Max(Math.Abs(vf), 1);
            Quaternion turn = Quaternion.AngleAxis(Mathf.Clamp(yawRate, -grip, grip) * dt * Mathf.Rad2Deg, Vector3.up);
            rb.MoveRotation(turn * rb.rotation);
            rb.velocity = turn * (forward * vf + right * vl) + Vector3.up * rb.velocity.y;
        }
    }

    /// <summary>
    /// VehicleAudio here only holds engine.maxPitch and makes no sound, and VehicleTireEffects does
    /// nothing. In EVP they produce the engine sound and the tire effects.
    /// </summary>
    public class VehicleAudio : MonoBehaviour
    {
        [Serializable]
        public class Engine
        {
            public float maxPitch = 2;
        }
        public Engine engine = new Engine();
    }

    public class VehicleTireEffects : MonoBehaviour { }
}
