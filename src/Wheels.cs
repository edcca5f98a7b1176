/*
 * Reacts to what one wheel of a motorcycle touches. Fan triggers set flags that FixedUpdate turns
 * into impulses on the parent controller's body, pipe triggers swap a pipe's material, and star
 * pickups set the level's star flags and count. Ground pieces with their own Rigidbody are
 * released from their constraints shortly after contact and then destroyed.
 */
using UnityEngine;
using System.Collections;

public class Wheels : MonoBehaviour {
	public Material pipeOrigMat;
	public Material pipeTranMat;
	bool isFanOn;
	bool isFanOn2;
	// Use this for initialization
	void Start () {
		isFanOn = false;
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// While inside a "fan" trigger, every physics step gives an upward impulse of 1, plus 0.1
	/// forward when the bike is accelerating. Inside "fan2" it pushes back by 10; both can apply in
	/// the same step.
	/// </summary>
	void FixedUpdate()
	{
		if (isFanOn)
		{
			float forwardPush = 0f;
			if (transform.parent.GetComponent<Motorcycle_Controller>().accelerate)
			{
				forwardPush = 0.1f;
			}
			else
			{
				forwardPush = 0f;
			}
			

			transform.parent.GetComponent<Motorcycle_Controller>().body.AddForce(new Vector3(forwardPush, 1, 0), ForceMode.Impulse);
		}
		if (isFanOn2)
		{
			transform.parent.GetComponent<Motorcycle_Controller>().body.AddForce(new Vector3(-10,0,0), ForceMode.Impulse);
		}


	}
	void OnCollisionEnter(Collision obj)
	{
		if (obj.gameObject.tag == "Ground")
		{
			// Only ground pieces with their own Rigidbody are released; ground without one is left
			// in place.
			if (obj.gameObject.GetComponent<Rigidbody>() == null)
				return;
			StartCoroutine(unfreezeRigidbody(obj));
		}
		if (obj.gameObject.tag == "landmine")
		{
		}
	}
	void OnTriggerEnter(Collider obj)
	{
		if (obj.gameObject.tag == "pipe")
		{
			obj.gameObject.GetComponent<Renderer>().material = pipeTranMat;
		}

		if (obj.gameObject.tag == "fan")
		{
			isFanOn = true;
			print("sadncjka");
		}
		if (obj.gameObject.tag == "fan2")
		{
			isFanOn2 = true;
			print("sadncjka");
		}
		if ((obj.gameObject.tag == "star1" || obj.gameObject.tag == "star2" || obj.gameObject.tag == "star3") && obj.gameObject.activeSelf)
		{
			GameObject.Find("AudioSources").transform.GetChild(0).GetComponent<AudioSource>().Play();
			GameObject coinSmoke = GameObject.Find("CoinSmoke");
			coinSmoke.transform.position = obj.transform.position;
			coinSmoke.GetComponent<ParticleSystem>().Play();
			if (obj.gameObject.tag == "star1")
			{
				GamePlayDesign.isStar[0] = true;
				print(GamePlayDesign.isStar[0]);
			}
			if (obj.gameObject.tag == "star2")
			{
				GamePlayDesign.isStar[1] = true;
				print(GamePlayDesign.isStar[1]);
			}
			if (obj.gameObject.tag == "star3")
			{
				GamePlayDesign.isStar[2] = true;
				print(GamePlayDesign.isStar[2]);
			}

			// Star pickups are hidden at once and destroyed once collected, so each one counts
			// toward BodyTrigger.Star only once, even when both wheels enter it in one frame.
			obj.gameObject.SetActive(false);
			Destroy(obj.gameObject);
			BodyTrigger.Star++;

		}

	}

	void OnTriggerExit(Collider obj)
	{
		// The original material comes back only when the rear wheel leaves, so the pipe stays
		// see-through until then.
		if (obj.gameObject.tag == "pipe" && this.gameObject.name == "rear wheel")
		{
			obj.gameObject.GetComponent<Renderer>().material = pipeOrigMat;
		}
		if (obj.gameObject.tag == "fan")
		{
			isFanOn = false;
		}

		if (obj.gameObject.tag == "fan2")
		{
			isFanOn2 = false;
		}
	}
	/// <summary>
	/// After 0.35 seconds it drops the drag and all constraints so the piece moves freely, then
	/// destroys it two seconds later.
	/// </summary>
	IEnumerator unfreezeRigidbody(Collision obj)
	{
		yield return new WaitForSeconds(0.35f);
		obj.gameObject.GetComponent<Rigidbody>().drag = 0f;
		obj.gameObject.GetComponent<Rigidbody>().angularDrag = 0f;
		obj.gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		Destroy(obj.gameObject, 2f);
	}
}
