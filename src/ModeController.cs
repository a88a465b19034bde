/*
 * Runs a round in the game scene for the mode in Constants.CURRENT_MODE: a clock in
 * TimeAttackMode, and a life bar in TargetMode and RandomMode. Start enables the mode's objects,
 * reads its high score and sets the starting bar width. Five seconds later it flips strttime,
 * which gates the timer and the bar drain. Each Update applies the pause state through
 * Time.timeScale and panels, then turns HowBouncy's static miss, istarget and isclok flags into
 * bar or time changes. OnGUI, scaled from 1280x800, draws the pause button, bar, countdown and
 * score, ends time attack and shows the game-over panel, while Update and DrainLife end the other
 * two modes.
 */
using UnityEngine;
using UnityEngine.UI ;

[System.Serializable]
public class ModeController : MonoBehaviour {

	public GameObject timeBack;
	
	public GameObject timeText;
	public Text uiTime;
	public Text uiScore;
	public Text uiPauseScore;
	
	public Text uiGameOverScore;
	
	public Text uiHighScore;
	
	public GameObject pausePanel;
	
	public GameObject GameOverPanel;
	public GameObject ScorePanel;
	public GameObject TimePanel;
	
	[System.NonSerialized] 
	public static int ballsLeft;
	
	private int startingTime = 59;
	
	/// <summary>
	/// This stays false for the first five seconds of the scene, and the countdown and DrainLife
	/// only subtract once it is true.
	/// </summary>
	[System.NonSerialized] 
	public static bool strttime ;

	virtual public void strtTimeTrue() {
		strttime =true;
	}
	public bool newTargetMod = true;
	/// <summary>
	/// Seconds left in TimeAttackMode. Update adds 10 on every frame in which HowBouncy.isclok is
	/// true.
	/// </summary>
	public float rem_time= 120f;
	public int wid;
	public int heit;
	public int time_high;
	public int target_high;
	public int random_high;
	public int high;
	private int fta;
	private int ftm;
	private int frm;
	
	/// <summary>
	/// Number of OnGUI calls the "10% Increase" label stays up before it resets to 50.
	/// </summary>
	private int cnt = 50;
	
	/// <summary>
	/// Last second announced by the countdown, so each second plays its clip only once.
	/// </summary>
	[System.NonSerialized] 
	public static int cd_num ;
	
	[System.NonSerialized] 
	public static int score  = 0 ;
	
	[System.NonSerialized] 
	public static int lastScore ;
	
	
	/// <summary>
	/// Life bar width in 1280-wide GUI units, where a tenth of the bar is 128.
	/// </summary>
	[System.NonSerialized] 
	public static float prog;
	
	public GUIStyle labelStyle;
	
	public GUIStyle valstyle;
	
	public GUIStyle labelLargeStyle;
	
	public GUIStyle emptyStyle;
	

	
	
	public GameObject clok;
	public GameObject med_target;
	public GameObject small_target;
	public GameObject target;
	public GameObject plus_ten;
	
	public GUISkin guiSkin;
	
	private float native_width;
	private float native_height;
	
	public Texture first;
	private Texture scoreTex;
	private Texture lastScoreTex;
	private Texture ballsLeftTex;
	private Texture timeLeftTex;
	public Texture pause;
	public Texture restart;
	public Texture resume;
	public Texture gamepaused;
	public Texture gameover;
	public Texture mainmenu;
	private Texture popBgTex;
	
	private Texture btnResume;
	private Texture btnPause;
	private Texture btnBack;
	private Texture btnPlayPause;
	
	private Texture onBtnTex;
	private Texture offBtnTex;
	
	private Texture onOffTex;
	

	public Texture life;
	public Texture back_life;
	
	public Texture score_bg;
	public Texture time_bg;
	
	public Rect boxWindow;
	
	[System.NonSerialized] 
	public static bool isGameOver ;
	
	[System.NonSerialized] 
	public static bool isGamePaused  ;
	
	[System.NonSerialized] 
	public static bool playgame  ;
	
	
	private string receivedTouches;
	public bool repp = false ;
	private bool tenper = false;
	
	public AudioClip[] countDownSounds;
	public AudioClip gpause;
	public AudioClip gover;
	public AudioClip gresume;

	private int currentScore;

	virtual public void replayy() {
		repp =true;
	}
	
	virtual public void Start () {
		strttime = false;
		// Invoke runs on scaled time, so a pause during the first five seconds delays strttime.
		Invoke("strtTimeTrue",5);
		playgame = false;
		native_width = 1280f;
		native_height = 800f;

		if(Constants.CURRENT_MODE =="TimeAttackMode"){
			timeBack.SetActive(true);
			timeText.SetActive(true);
			time_high = PlayerPrefs.GetInt("time_high");
			target.SetActive(false);
			plus_ten.SetActive(false);
		}else if(Constants.CURRENT_MODE.Equals("TargetMode")){
			TimePanel.SetActive(false);
			target_high = PlayerPrefs.GetInt("target_high");
			// TargetMode starts at half the bar: 1280 / 10 * 5 = 640. RandomMode below starts full
			// at 1280.
			prog = (native_width/10 )*5;

			med_target.SetActive(true);
			
			small_target.SetActive(true);
			
			plus_ten.SetActive(false);

		}else if(Constants.CURRENT_MODE.Equals("RandomMode")){
			TimePanel.SetActive(false);
			random_high = PlayerPrefs.GetInt("random_high");
			prog = native_width;
			
			med_target.SetActive(false);
			plus_ten.SetActive(true);
			clok.SetActive(false);
			// In Random mode, DrainLife drains the life bar once a second.
			InvokeRepeating("DrainLife", 0, 1);
		}

			
		isGameOver = false;
		
		
		boxWindow = new Rect(150, 200, native_width-350, native_height-300);

		scoreTex = (Texture)Resources.Load("btnScore",typeof(Texture));
		lastScoreTex = (Texture)Resources.Load("btnLastScore",typeof(Texture));
		ballsLeftTex = (Texture)Resources.Load("btnBallsLeft",typeof(Texture));
		timeLeftTex = (Texture)Resources.Load("btnTimeLeft",typeof(Texture));
		
		popBgTex = (Texture)Resources.Load("popupGameOver",typeof(Texture));
		
		btnResume = (Texture)Resources.Load("resume",typeof(Texture));
		btnPause = (Texture)Resources.Load("pause",typeof(Texture));
		
		onBtnTex = (Texture)Resources.Load("on",typeof(Texture));
		offBtnTex = (Texture)Resources.Load("off",typeof(Texture));
		
		btnBack = (Texture)Resources.Load("backButton",typeof(Texture));
		btnPlayPause = btnPause;
		isGamePaused = false;
		
		
		
		
		// A missing SOUND preference is filled in as "ON", as the menu does.
		if(PlayerPrefs.GetString(Constants.SOUND).Equals(string.Empty))
			PlayerPrefs.SetString(Constants.SOUND, "ON");
		if(PlayerPrefs.GetString(Constants.SOUND).Equals("ON"))
			onOffTex = onBtnTex;
		else
			onOffTex = offBtnTex;

		isScoreSet = false;

	}
	
	virtual public void Update () {
		if(isGamePaused){
			// pausePanel.activeSelf records whether the panel switch has already happened, so
			// panels and the pause score change once per pause or resume. Time.timeScale, by
			// contrast, is set on every frame.
			if(!(pausePanel.activeSelf)){
				playgame = false;
			pausePanel.SetActive(true);
			RayCastTest.isGamePausedCSharp = true;
			ScorePanel.SetActive(false);
			uiPauseScore.text ="YOUR SCORE IS "+(GameController.score)+" POINTS";
			}
			Time.timeScale = 0;
		}
		else {
			if(pausePanel.activeSelf){
			pausePanel.SetActive(false);
			ScorePanel.SetActive(true);
			}
			Time.timeScale = 1;
			playgame = true;
		}
		
		if(Constants.CURRENT_MODE.Equals("TargetMode")){
			// While istarget is true, each Update sets tenper. When newTargetMod is false and the
			// bar isn't full, it also adds 128, so 640 becomes 768.
			if(HowBouncy.istarget){
			tenper = true;
				if(!(newTargetMod))
				if(!(prog >= native_width))
				prog += native_width/10;
			}
			// A miss is ignored once after replayy sets repp. Otherwise 128 comes off the bar, so
			// 640 becomes 512. At 128 or less the bar drops to 0, target_high is saved if beaten
			// and the game ends.
			if(HowBouncy.miss){
				if(!(repp))
				if(!(prog <= native_width/10))
					prog -= (native_width/10);
				else
				{prog = 0;
					
					if(GameController.score > target_high){
						PlayerPrefs.SetInt("target_high", GameController.score);
						}
						Debug.Log("GAME OVER");
					isGameOver = true;
						
				ScorePanel.SetActive(false);
						if(PlayerPrefs.GetString(Constants.SOUND).Equals("ON"))
			GetComponent< AudioSource >().PlayOneShot (gover);
				Constants.SHOULD_SKIP = false;
				}
				repp = false;
			}
		}else if(Constants.CURRENT_MODE.Equals("TimeAttackMode")){
			if(HowBouncy.isclok)
			rem_time += 10;
		}else if(Constants.CURRENT_MODE.Equals("RandomMode")){
			// A clock adds a tenth, capped at full width: 1000 becomes 1128 and 1200 becomes 1280.
			if(HowBouncy.isclok)
			if(!(prog >= native_width))
				if(!(prog+ (native_width/10) <=native_width))
				prog= native_width;
			else
				prog += native_width/10;
		}

	}

	/// <summary>
	/// Runs once a second in RandomMode and acts only while playgame is set and no replay is
	/// showing. Each call after strttime removes 10.67, so a full 1280 bar empties in about 120
	/// calls. At 0 or below it saves random_high if beaten and ends the game.
	/// </summary>
	virtual public void DrainLife () {
			if(playgame &&  !(GameController.isreplay) && !(GameController.showReplyCams))
				if(!(prog <= 0))
			{
			if(strttime)
				prog -= 10.67f;
			}
				else
				{
					if(GameController.score > random_high){
						PlayerPrefs.SetInt("random_high", GameController.score);
						}
						
						Debug.Log("GAME OVER");
						// Stopping the repeat makes the game-over steps run once.
						CancelInvoke("DrainLife");
					isGameOver = true;
				ScorePanel.SetActive(false);
						if(PlayerPrefs.GetString(Constants.SOUND).Equals("ON"))
			GetComponent< AudioSource >().PlayOneShot (gover);
				Constants.SHOULD_SKIP = false;
					
				}
		 }

	 	
	private bool isScoreSet  ;

	
	virtual public void StartPlaying (string val) {	
		playgame = true;
		
		Debug.Log("Game Start");
		
	}
	
	virtual public void OnGUI ()
	{
		float scaleX = Screen.width/native_width ;
		float scaleY = Screen.height/native_height;
		
		GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(scaleX, scaleY, 1));
		
		// The pause button appears only in live play before game over. With a 100-pixel pause
		// texture it sits at x 1140 and is 110 wide.
		if(!GameController.isreplay && !GameController.showReplyCams && playgame && !(isGameOver)  && GUI.Button(new Rect(native_width-pause.width- 40, Screen.height/50, pause.width+ 10, pause.height+ 10),"", guiSkin.customStyles[0])){
			isGamePaused = true;
			if(PlayerPrefs.GetString(Constants.SOUND).Equals("ON"))
			GetComponent< AudioSource >().PlayOneShot (gpause);
		}
	
	if(isGameOver){
		
		// The inactive-panel check makes the score text and the Gold award happen once, and Gold
		// grows by the round's score.
		if(!(GameOverPanel.activeSelf)){
		GameOverPanel.SetActive(true);
		RayCastTest.isGameOverCSharp = true;
		uiGameOverScore.text ="YOUR SCORE IS "+(GameController.score)+" PTS";
		PlayerPrefs.SetInt("Gold",PlayerPrefs.GetInt("Gold") + GameController.score);
		}

	}
	else 
	if(isGamePaused){
		}
		
		else{
		
			if(Constants.CURRENT_MODE.Equals("TimeAttackMode")){
				// The tutorial image shows while the stored time_attack_mode value is 0.
				if(PlayerPrefs.GetInt("time_attack_mode")==0 && playgame)
					GUI.DrawTexture(new Rect(325, 220, native_width-638, native_height-280),first);
					wid=20;
		heit=70;
			
			if(playgame){
				if(!(rem_time <= 1f)  && !(GameController.isreplay) && !(GameController.showReplyCams)){
					// Half of Time.deltaTime comes off on each OnGUI call, and OnGUI can run more
					// than once per frame.
					if(strttime)
				rem_time -= Time.deltaTime/2;
		// A value of 75.4 shows as "1 : 15" with no zero padding. When not playing, the else
		// branch below pads the seconds, so 120 shows "2 : 00".
		uiTime.text = ""+Mathf.FloorToInt(rem_time / 60) + " : "+Mathf.FloorToInt(rem_time % 60);
						// In the last minute, seconds 12 down to 1 each play
						// countDownSounds[second - 1], so the array needs at least 12 clips.
						if(Mathf.FloorToInt(rem_time % 60)<=12 && Mathf.FloorToInt(rem_time % 60)>=1 && Mathf.FloorToInt(rem_time / 60) ==0 && cd_num != Mathf.FloorToInt(rem_time % 60) ){
							cd_num = Mathf.FloorToInt(rem_time % 60);
			if(PlayerPrefs.GetString(Constants.SOUND).Equals("ON"))
				GetComponent< AudioSource >().PlayOneShot (countDownSounds[cd_num-1]);
						}
			}
			// Once isGameOver is set, OnGUI takes the game-over branch, so this ending runs once
			// and saves time_high only if beaten.
			if(!(rem_time >1f)){
					
					if(GameController.score > time_high){
						PlayerPrefs.SetInt("time_high", GameController.score);
						
						}
						
					Debug.Log("Time Over TELTEREL");
					isGameOver = true;
						ScorePanel.SetActive(false);
						TimePanel.SetActive(false);
						if(PlayerPrefs.GetString(Constants.SOUND).Equals("ON"))
			GetComponent< AudioSource >().PlayOneShot (gover);
			Constants.SHOULD_SKIP = false;
				
			}
			}else
			uiTime.text = ""+Mathf.FloorToInt(rem_time / 60)+" : "+"0"+(Mathf.FloorToInt(rem_time % 60));
			
			
			high = time_high;
					
		}else if(Constants.CURRENT_MODE.Equals("TargetMode")){
		        if(PlayerPrefs.GetInt("target_mode")==0 && playgame)
					GUI.DrawTexture(new Rect(325, 220, native_width-638, native_height-280),first);
					wid=50;
		heit=100;
			
				if(!(GameController.isreplay) && !(GameController.showReplyCams)){
			GUI.DrawTexture(new Rect(0, native_height-30, native_width, 30),back_life);
					GUI.DrawTexture(new Rect(0, native_height-30, prog, 30),life);
						
						// The label follows the end of the bar, and tenper clears after 50 OnGUI
						// calls.
						if(tenper && cnt <= 50){
							GUI.Label(new Rect(prog,native_height-80,50,30),"10% Increase",labelStyle);
							cnt--;
									if(cnt==0){
							cnt = 50;
							tenper = false;
							}
						}
				}

		high = target_high;
		}else if(Constants.CURRENT_MODE.Equals("RandomMode")){
			  if(PlayerPrefs.GetInt("random_mode")==0 && playgame)
					GUI.DrawTexture(new Rect(325, 220, native_width-638, native_height-280),first);
					wid=50;
		heit=100;
			
			if(!(GameController.isreplay) && !(GameController.showReplyCams)){
			GUI.DrawTexture(new Rect(0, native_height-30, native_width, 30),back_life);
					GUI.DrawTexture(new Rect(0, native_height-30, prog, 30),life);
						}
			
		high = random_high;
		}
			
			// Score and best keep their old values during replays.
			if(!(GameController.isreplay) && !(GameController.showReplyCams)){
			uiScore.text = (GameController.score)+"";
			uiHighScore.text = high+"";
			}
		}
	}

	/// <summary>
	/// This only clears the pause flags. The next Update hides pausePanel, shows ScorePanel and
	/// sets Time.timeScale back to 1.
	/// </summary>
	virtual public void Resume () {
					Debug.Log("test resume");
			
			playgame = true;
			isGamePaused = false;
			RayCastTest.isGamePausedCSharp = false;
			if(PlayerPrefs.GetString(Constants.SOUND).Equals("ON"))
			GetComponent< AudioSource >().PlayOneShot (gresume);
		
	}

	virtual public void showUnityAd () {
	}

	virtual public void Main () {
	}
}
