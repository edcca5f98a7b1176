/*
 * Crashes the bike when an object whose tag contains "Player" enters the mine: it sets the static
 * crash flag, shows the first child, removes the second after a quarter second, fails the level
 * and plays the second audio source unless that is already playing.
 */
using UnityEngine;

public class landmines : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider obj)
	{
		if (obj.gameObject.tag.Contains("Player")) {
			Motorcycle_Controller.crash=true;
			transform.GetChild(0).gameObject.SetActive(true);
			Destroy(gameObject.transform.GetChild(1).gameObject,0.25f);
			GameObject.FindGameObjectWithTag("scripts").GetComponent<GamePlayDesign>().LevelFail();
			if(!GameObject.Find("AudioSources").transform.GetChild(1).GetComponent<AudioSource>().isPlaying)
				GameObject.Find("AudioSources").transform.GetChild(1).GetComponent<AudioSource>().Play();
		}
	}
}
