/*
 * Each Update turns the input fields into a speed in km/h, a lean, a heading and forward movement,
 * then derives the gear and engine RPM from the new speed. Input counts only while activeControl
 * is set and crash is not. OnCollisionEnter sets crash on any collision while moving, and nothing
 * here clears it. Direction is chosen only at standstill, so the bike must stop before it can
 * reverse.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Drives the bike from the input that Cameraaa passes on, from "Go!" until a crash.
/// </summary>
public class BikeControl : MonoBehaviour {
	public BikeSetting bikeSetting = new BikeSetting();

	/// <summary>
	/// powerShift is a 0 to 100 reserve: boosting drains it at 25 a second, and otherwise it
	/// refills at 10 a second.
	/// </summary>
	[HideInInspector]
	public float accelFwd, accelBack, steerAmount, powerShift = 100;
	[HideInInspector]
	public bool brake, shift, crash, activeControl, NeutralGear = true;
	// Speed in km/h, never negative; currentGear 0 means the bike moves backwards.
	[HideInInspector]
	public float speed, motorRPM;
	[HideInInspector]
	public int currentGear = 1;
	private float lean;

	void Update () {
		float dt = Time.deltaTime;
		bool control = activeControl && !crash;
		float fwd = control ? accelFwd : 0;
		float back = control ? accelBack : 0;
		bool reverse = currentGear == 0;
		// For example, stopped with back 1 and fwd 0, the bike picks reverse; while moving, the
		// opposite pedal only brakes.
		if (speed == 0 && back != fwd) reverse = back > fwd;

		bool boost = control && shift && powerShift > 0;
		powerShift = Mathf.MoveTowards(powerShift, boost ? 0 : 100, (boost ? 25 : 10) * dt);
		float topSpeed = bikeSetting.maxSpeed + (boost ? bikeSetting.shiftSpeed : 0);
		float pull = reverse ? back : fwd;
		float against = reverse ? fwd : back;

		if (control && brake) {
			speed = Mathf.MoveTowards(speed, 0, bikeSetting.brakePower * dt);
		} else if (against > 0) {
			speed = Mathf.MoveTowards(speed, 0, bikeSetting.brakePower * against * dt);
		} else if (pull > 0) {
			// The target speed scales with the pedal: full gas aims at 150 km/h, gaining 15 km/h a
			// second, or 30 while boosting.
			float accel = bikeSetting.acceleration * (boost ? 2 : 1);
			speed = Mathf.MoveTowards(speed, (reverse ? bikeSetting.reverseSpeed : topSpeed) * pull, accel * dt);
		} else {
			speed = Mathf.MoveTowards(speed, 0, 5 * dt);
		}

		// Steers only while moving, leaning more as the speed rises.
		float steer = control && speed > 0 ? steerAmount : 0;
		// For example, steer 0.5 at 25 km/h aims at a lean of -7.5 degrees, reached at 60 degrees
		// a second.
		lean = Mathf.MoveTowards(lean, -steer * bikeSetting.maxLean * Mathf.Clamp(speed / 50, 0, 1), 60 * dt);
		float yaw = transform.eulerAngles.y + steer * bikeSetting.turnSpeed * dt * (reverse ? -1 : 1);
		transform.rotation = Quaternion.Euler(0, yaw, lean);
		// Dividing km/h by 3.6 gives m/s, so 36 km/h moves 0.2 m per 0.02 s frame.
		transform.Translate(0, 0, (reverse ? -speed : speed) / 3.6f * dt);

		// Gear n runs up to gearSpeed[n-1]; the RPM climbs through each gear's band.
		float[] gears = bikeSetting.gearSpeed;
		// For example, 45 km/h passes 30 but not 60, giving gear 2 with band 0.5 and 3000 RPM.
		// Above the last limit the bike stays in the top gear, with the RPM capped at maxRPM.
		currentGear = 1;
		while (currentGear < gears.Length && speed > gears[currentGear - 1]) currentGear++;
		float low = currentGear > 1 ? gears[currentGear - 2] : 0;
		float high = gears[currentGear - 1];
		if (reverse) {
			currentGear = 0;
			low = 0;
			high = bikeSetting.reverseSpeed;
		}
		NeutralGear = speed == 0 && fwd == 0 && back == 0;
		float band = NeutralGear ? 0 : Mathf.Clamp((speed - low) / (high - low), 0, 1);
		motorRPM = bikeSetting.idleRPM + (bikeSetting.maxRPM - bikeSetting.idleRPM) * band;
	}

	void OnCollisionEnter(Collision collision) {
		if (speed > 0) {
			crash = true;
		}
	}

	[System.Serializable]
	public class BikeSetting {
		public bool automaticGear = true;
		public List<Transform> cameraSwitchView = new List<Transform>();
		public Transform bikerMan;
		public float maxSpeed = 150;
		public float reverseSpeed = 20;
		public float acceleration = 15;
		public float brakePower = 60;
		public float turnSpeed = 60;
		public float maxLean = 30;
		public float shiftSpeed = 30;
		public float[] gearSpeed = {30, 60, 90, 120, 180};
		public float idleRPM = 1000;
		public float maxRPM = 5000;
	}
}
