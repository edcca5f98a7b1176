/*
 * Keeps a row of marker transforms lined up with the bike and three star pickups by copying only
 * their x position, leaving each marker's own y and z. The star markers are placed once in Start,
 * and the player marker follows the bike every frame. Stars already flagged in
 * GamePlayDesign.isStar are hidden and their references cleared, so Update then hides the matching
 * markers.
 */
using UnityEngine;

public class CheckPointMap : MonoBehaviour {
	Transform Player;
	Transform star1, star2, star3;
	public Transform MPlayer,MStar1,Mstar2,Mstar3;
	// Use this for initialization
	void Start () {
		Player=GameObject.FindGameObjectWithTag("BikeBody").transform;
		star1=GameObject.FindGameObjectWithTag("star1").transform;
		star2=GameObject.FindGameObjectWithTag("star2").transform;
		star3=GameObject.FindGameObjectWithTag("star3").transform;

		MPlayer.position=new Vector3(Player.position.x,MPlayer.position.y,MPlayer.position.z);
		MStar1.position=new Vector3(star1.position.x,MStar1.position.y,MStar1.position.z);
		Mstar2.position=new Vector3(star2.position.x,Mstar2.position.y,Mstar2.position.z);
		Mstar3.position=new Vector3(star3.position.x,Mstar3.position.y,Mstar3.position.z);


		if(GamePlayDesign.isStar[0]){
			star1.gameObject.SetActive(false);
			star1=null;
		}
		if(GamePlayDesign.isStar[1]){
			star2.gameObject.SetActive(false);
			star2=null;
		}
		if(GamePlayDesign.isStar[2]){
			star3.gameObject.SetActive(false);
			star3=null;
		}

	}
	
	// Update is called once per frame
	void Update () {
		MPlayer.position=new Vector3(Player.position.x,MPlayer.position.y,MPlayer.position.z);


		// Unity's overloaded equality also makes a destroyed star compare equal to null, so its
		// marker hides as well.
		if(star1==null){
			MStar1.gameObject.SetActive(false);
		}
		if(star2==null){
			Mstar2.gameObject.SetActive(false);
		}
		if(star3==null){
			Mstar3.gameObject.SetActive(false);
		}
	}
}
