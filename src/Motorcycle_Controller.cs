using UnityEngine;

public class Motorcycle_Controller : MonoBehaviour {

	public bool isAccBtn, isBrakeBtn, isLeftBtn, isRightBtn, isJump, isNos;
	public bool accelerate;
	public Rigidbody body;
	public static bool crash;

	// Use this for initialization
	void Start () {
		crash = false;
	}

	void FixedUpdate () {
		// No control after a crash.
		if (crash)
		{
			return;
		}
		accelerate = isAccBtn;
		if (accelerate)
		{
			body.AddForce(new Vector3(20, 0, 0));
		}
		// Braking takes a tenth of the speed each step, so it never reverses the bike.
		if (isBrakeBtn)
		{
			body.velocity = body.velocity * 0.9f;
		}
		// Right leans forward and left back, 90 degrees a second; in gravity mode the device's tilt
		// leans instead.
		float lean = MainMenu.isAccelerometer ? Input.acceleration.x : (isRightBtn ? 1 : 0) - (isLeftBtn ? 1 : 0);
		body.angularVelocity = new Vector3(0, 0, -lean * 90);
		if (isJump)
		{
			body.AddForce(new Vector3(0, 5, 0), ForceMode.Impulse);
			isJump = false;
		}
		if (isNos)
		{
			body.AddForce(new Vector3(10, 0, 0), ForceMode.Impulse);
			isNos = false;
		}
	}
}
