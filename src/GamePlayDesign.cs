/*
 * Runs one level session. Awake enables the floor, level and bike chosen through MainMenu's
 * statics. Start places the player at the stored checkpoint x or a default x, syncs lives with
 * PlayerPrefs, and chooses which fail-panel button to show. Update runs a countdown and then the
 * race clock. The button handlers reload scenes, and because statics such as isStar, CheckPoints
 * and isCheckPointCollected survive a reload, each path decides which of them to reset first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GamePlayDesign : MonoBehaviour {


	public GameObject Reward;
	public static bool isRewardShown=false;
	public static bool isCheckPointCollected=false;

	public static bool isLevelComplete=false;
	public static bool isReward2=false;


	float StartTimer;
	float GameStartTimer;

	public static float CheckPoints;
	int minutes;
	int seconds;
	string niceTime;
	public Text TimerText;
	public Text GameTimerText;

	public Text[] lives;
	[HideInInspector]
	public static bool[] isStar=new bool[3]; 
	public Material SignalLightGreen;
	public GameObject FSignal,HUD,LevelsToEnable,BikesToEnable;
	GameObject Player;
	public GameObject LevelFailPanel,LevelCompletePanel,LevelPausePanel;
	public Text LevelCompleteScore,BFScore,FFScore,coinsScore,timeScore,totalScore;
	public static float timeS;
	public GameObject[] floors;
	public static int livesTemp;
	private static GamePlayDesign instance;
	/// <summary>
	/// The first access searches the scene for the component and caches it for later calls.
	/// </summary>
	public static GamePlayDesign Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<GamePlayDesign>();
			}
			return instance;
		}
		
	}
	
	void Awake(){
		isLevelComplete=false;
		floors[MainMenu.floorNo].SetActive(true);
		// CurrentLevel counts from 1, so level 1 enables child 0.
		LevelsToEnable.transform.GetChild(MainMenu.CurrentLevel-1).gameObject.SetActive(true);
		BikesToEnable.transform.GetChild(MainMenu.CurrentBike).gameObject.SetActive(true);
		// The chosen bike is enabled first and then unparented, so it becomes a root object.
		BikesToEnable.transform.GetChild(MainMenu.CurrentBike).parent=null;
	}
	// Use this for initialization
	void Start () {
		Time.timeScale=1;
		isRewardShown=false;
		StartTimer = 3.499f;
	    HUD.SetActive(false);
		// With 3 lives, the two labels show "3" and "x 3".
		lives[0].text= Mathf.Clamp(MainMenu.Currentlives, 0, MainMenu.Currentlives).ToString();
		lives[1].text="x "+ Mathf.Clamp(MainMenu.Currentlives,1,MainMenu.Currentlives);

		// The stored count is only ever lowered or kept here. For example, with 5 stored and 3
		// current, 3 is saved, but with 6 current nothing is written.
		if(MainMenu.Currentlives>=0 && MainMenu.Currentlives<=PlayerPrefs.GetInt("lives")){
			PlayerPrefs.SetInt("lives",MainMenu.Currentlives);
		}
		Player = GameObject.FindGameObjectWithTag("OurPlayer");
		if( isCheckPointCollected) {
			Player.transform.position = new Vector3(CheckPoints,0,0);
			print(Player.name);
		}
		else{
			// Default start x, used when no checkpoint has been collected.
			CheckPoints =-47;
			Player.transform.position = new Vector3(CheckPoints,0,0);
			
		}
		print(CheckPoints);

		// Element 0 is shown when lives remain. At zero lives, element 1 appears only if an ad is
		// ready, and negative lives hide both.
		if(MainMenu.Currentlives==0){
			ContAndrewardVideoButton[0].SetActive(false);
			if(Advertisement.IsReady()){
				ContAndrewardVideoButton[1].SetActive(true);
			}
		}else if(MainMenu.Currentlives<0){
			ContAndrewardVideoButton[0].SetActive(false);
			ContAndrewardVideoButton[1].SetActive(false);
		}else{
			ContAndrewardVideoButton[0].SetActive(true);
			ContAndrewardVideoButton[1].SetActive(false);
		}

	}


    public string Zone = "rewardedVideo";
	
	// Update is called once per frame
	void Update () {
		// The countdown starts at 3.499 and displays rounded whole values, so 2.4 shows "2". From
		// 1 down to 0.5 it shows "GO!" and the HUD. From 0.5 down to 0 the text hides and the
		// signal turns green, and only below 0 does the race clock run.
		if(StartTimer > 0.5f){
			StartTimer -= Time.deltaTime;
			if(StartTimer > 1f){
				TimerText.text = StartTimer.ToString("F0");
			}
			else{
				TimerText.text ="GO!";
				HUD.SetActive(true);
			}
		}
		else if(StartTimer >= 0f){
			StartTimer -= Time.deltaTime;
			TimerText.gameObject.SetActive(false);
			FSignal.GetComponent<Renderer>().material=SignalLightGreen;
		}
		else if(!BodyTrigger.finish){
			GameStartTimer += Time.deltaTime;
			GameTimerText.transform.parent.gameObject.SetActive(true);
			minutes = Mathf.FloorToInt(GameStartTimer/60f);
			// For example, 125.7 seconds gives minutes 2 and seconds 5, so the label reads "02:05"
			// and timeS is 125.
			seconds = Mathf.FloorToInt(GameStartTimer - minutes*60);
			GameTimerText.text = string.Format("{0:00}:{1:00}",minutes,seconds);
			timeS=((minutes*60)+seconds);
		}
	}

	public GameObject[] ContAndrewardVideoButton;

	public void GameButtonDesign(string ButtonName){
		if(ButtonName == "home"){			
			AdsManager.Instance.ShowInterstitial();
			Application.LoadLevel(Application.loadedLevel-1);
		}
		else if(ButtonName == "restart"){
			// Bike 0 gets 2 lives, bike 1 gets 4, and any other bike gets 8.
			MainMenu.Currentlives =MainMenu.CurrentBike==0? 2: MainMenu.CurrentBike==1? 4: 8;
			BodyTrigger.Star=0;
			isStar[0]=false;
			isStar[1]=false;
			isStar[2]=false;
			isCheckPointCollected=false;
			Time.timeScale = 1;
			Application.LoadLevel(Application.loadedLevel);
		}
		else if(ButtonName == "nextr"){
			isLevelComplete=true;
			isCheckPointCollected=false;
			isStar[0]=false;
			isStar[1]=false;
			isStar[2]=false;
			Application.LoadLevel(0);


		}else if(ButtonName == "continue"){
			// Without a checkpoint, the collected stars are cleared so they reappear. With a
			// checkpoint they stay collected, and CheckPointMap keeps them hidden.
			if(!isCheckPointCollected){
				BodyTrigger.Star=0;
				isStar[0]=false;
				isStar[1]=false;
				isStar[2]=false;
			}
		    MainMenu.Currentlives--;
			Application.LoadLevel(Application.loadedLevel);
		}else if(ButtonName=="watchvideo"){

			Advertisement.Show (Zone,new ShowOptions{ resultCallback = HandleShowResult });


		}else if(ButtonName=="close"){
			LevelFailPanel.transform.GetChild(7).gameObject.SetActive(false);
		
		}else if(ButtonName=="link1"){
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.jeep.jungle.sim.hunting");
		}else if(ButtonName=="link2"){
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.modern.fury.gun.shooting");
		}




	}

	/// <summary>
	/// Only a fully watched ad grants the reward; skipped or failed results do nothing.
	/// </summary>
	void HandleShowResult (ShowResult result)
	{
		switch (result) {
		case ShowResult.Finished:
			isRewardShown=true;
			reward ();
			break;
	
		case ShowResult.Skipped:

			break;
		
		case ShowResult.Failed:
			
			break;
		}
	}

	


	public void reward(){


		if(isRewardShown){
			ContAndrewardVideoButton[0].SetActive(true);
			ContAndrewardVideoButton[1].SetActive(false);
			MainMenu.Currentlives ++;
			isRewardShown=false;
		}
		else{
			isRewardShown=false;
			// Reached only when reward is called without a finished ad, and then it shows the
			// panel's child 6.
			LevelFailPanel.transform.GetChild(6).gameObject.SetActive(true);

		}

	}
	public void rewardFail(){
		
		LevelFailPanel.transform.GetChild(7).gameObject.SetActive(true);
		
		
		
	}
	
	public void InappReward () {
		
			MainMenu.Currentlives =10;
			PlayerPrefs.SetInt("lives",MainMenu.Currentlives);
			lives[0].text= MainMenu.Currentlives.ToString();
			lives[1].text="X "+ MainMenu.Currentlives;
		Application.LoadLevel(Application.loadedLevel);

		
	}
	public void LevelPause(){
		HUD.SetActive(false);
		Time.timeScale =1;
		LevelPausePanel.SetActive(true);
		// A time scale of 0 freezes the physics and the scaled timers until LevelResume sets it
		// back to 1.
		Time.timeScale = 0;
		AdsManager.Instance.PauseComplete();
		
	}
	public void LevelResume(){
		LevelPausePanel.SetActive(false);
		Time.timeScale=1;
	}
	
	public void LevelFail(){
		AdsManager.Instance.Fail();
		HUD.SetActive(false);
		// Invoke runs on scaled time, so the fail panel appears two game seconds later.
		Invoke("Fail",2);
		
	}
	
	public void LevelComplete(){
		HUD.SetActive(false);
		// The star count is saved only when it matches or beats the stored best for that level.
		if(PlayerPrefs.GetInt("star"+(MainMenu.CurrentLevel-1))<=BodyTrigger.Star){
            PlayerPrefs.SetInt("star"+(MainMenu.CurrentLevel-1),BodyTrigger.Star);
		}
		// Unlocks the next level, whose zero-based index is CurrentLevel, up to the last level.
		if(MainMenu.CurrentLevel<LevelsToEnable.transform.childCount && PlayerPrefs.GetInt("levels")<MainMenu.CurrentLevel){
			PlayerPrefs.SetInt("levels",MainMenu.CurrentLevel);
		}
		Invoke("Complete",2);
		print(string.Empty);
		AdsManager.Instance.PauseComplete();
		
	}
	
	void Fail(){

		LevelFailPanel.SetActive(true);
	}
	void Complete(){
		
		LevelCompletePanel.SetActive(true);
		print("Complete funtion called");
	}
	
	/// <summary>
	/// Each input handler looks up the player by tag on every call and sets one flag on its
	/// Motorcycle_Controller. Press and release pass true and false.
	/// </summary>
	public void AccButton(bool use){
		if(use){
			GameObject.FindGameObjectWithTag("OurPlayer").GetComponent<Motorcycle_Controller>().isAccBtn=true;
		}
		else{
			
			GameObject.FindGameObjectWithTag("OurPlayer").GetComponent<Motorcycle_Controller>().isAccBtn=false;
		}
		
	}
	public void BrakeingButton(bool use){
		if(use){
			GameObject.FindGameObjectWithTag("OurPlayer").GetComponent<Motorcycle_Controller>().isBrakeBtn=true;
		}
		else{
			
			GameObject.FindGameObjectWithTag("OurPlayer").GetComponent<Motorcycle_Controller>().isBrakeBtn=false;
		}
		
	}
	
	public void LeftButton(bool use){
		if(use){
			GameObject.FindGameObjectWithTag("OurPlayer").GetComponent<Motorcycle_Controller>().isLeftBtn=true;
		}
		else{
			
			GameObject.FindGameObjectWithTag("OurPlayer").GetComponent<Motorcycle_Controller>().isLeftBtn=false;
		}
		
	}
	public void RightButton(bool use){
		if(use){
			GameObject.FindGameObjectWithTag("OurPlayer").GetComponent<Motorcycle_Controller>().isRightBtn=true;
		}
		else{
			
			GameObject.FindGameObjectWithTag("OurPlayer").GetComponent<Motorcycle_Controller>().isRightBtn=false;
		}
		
	}
	/// <summary>
	/// Jump and boost only ever set their flag to true here.
	/// </summary>
	public void JumpButton(){
		GameObject.FindGameObjectWithTag("OurPlayer").GetComponent<Motorcycle_Controller>().isJump=true;
		
	}
	public void NosButton(){
		
		GameObject.FindGameObjectWithTag("OurPlayer").GetComponent<Motorcycle_Controller>().isNos=true;
		
	}

}
