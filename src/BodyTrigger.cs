using UnityEngine;

public class BodyTrigger : MonoBehaviour {

	public static bool finish;
	// The stars of this run: Wheels counts them.
	public static int Star;

	// Use this for initialization
	void Start () {
		finish = false;
	}

	void OnTriggerEnter(Collider obj)
	{
		if (obj.gameObject.tag == "checkpoint")
		{
			GamePlayDesign.isCheckPointCollected = true;
			GamePlayDesign.CheckPoints = obj.transform.position.x;
		}
		// The race clock stops on finish, and the level completes once.
		if (obj.gameObject.tag == "finish" && !finish)
		{
			finish = true;
			GamePlayDesign.Instance.LevelComplete();
		}
	}
}
