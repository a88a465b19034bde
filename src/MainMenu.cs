/*
 * Draws the main menu with legacy OnGUI, starts a game mode, and keeps the SOUND and MUSIC
 * preferences as "ON"/"OFF" strings in PlayerPrefs. Start fills in missing preferences, picks the
 * toggle textures from them and mutes BgSound's AudioSource when music is off. OnGUI and Update
 * share isquit, isSettingsOpened and isHelpShown. Picking a mode stores it in
 * Constants.CURRENT_MODE and loads the Game scene.
 */
using UnityEngine;

[System.Serializable]
public class MainMenu : MonoBehaviour {
public GameObject objLoader;
	public GUIStyle btnTimeAttack;
public GUIStyle btnTargetMode;
	public GUIStyle btnRandomMode;
public GUIStyle btnQuit;
	public GUIStyle btnQuit2;
public GUIStyle tryme;
	public GUIStyle emptyStyle;
	public Texture bg;
	private float native_width;
	private float native_height;
	public Texture btnSetting;
	public Texture settingBg;
	public Texture btnHelp;
	public Texture help;
	public Vector2 scrollPosition= Vector2.zero;
	public Texture musicOn;
	public Texture musicOff;
	private Texture musicOnOff;
	public Texture quit_bg;
	public Texture quit_heading;
	public Texture soundOn;
	public Texture soundOff;
	private Texture soundOnOff;
	public Texture helpTex;
	private int yPos;
	private float targetHeight;
	private float groupHeight;
	private bool isHelpShown;
	private bool isSettingsOpened;
	private bool isquit;
	public GUIStyle contentLabel;
	public AudioClip buttonClick;
	virtual public void Start () {
		native_width = 1280f;
		native_height = 800f;

		soundOnOff = soundOn;
		musicOnOff = musicOn;
		
		Constants.SHOULD_SKIP = false;
		
		// If either key is empty, both become "ON", so a stored "OFF" for one is lost when the
		// other is missing.
		if(PlayerPrefs.GetString(Constants.SOUND).Equals(string.Empty)||PlayerPrefs.GetString(Constants.MUSIC).Equals(string.Empty)){
			PlayerPrefs.SetString(Constants.SOUND, "ON");
			PlayerPrefs.SetString(Constants.MUSIC, "ON");
		}
		// These override the defaults set above, so the buttons match the stored values.
		if(PlayerPrefs.GetString(Constants.SOUND).Equals("ON"))
		soundOnOff = soundOn;
		else
		soundOnOff = soundOff;
		
		if(PlayerPrefs.GetString(Constants.MUSIC).Equals("ON"))
		musicOnOff = musicOn;
		else
		musicOnOff = musicOff;
		
		isHelpShown = false;
		
		if(!(PlayerPrefs.GetString(Constants.MUSIC).Equals("ON"))){
			GameObject.Find("BgSound").GetComponent<AudioSource>().mute = true;
		}
	}
	
	virtual public void Update () {

		// On Android the back button arrives as Escape and opens the quit dialog. The click sound
		// plays here directly rather than through ButtonClick.
		if(Application.platform == RuntimePlatform.Android)
		{
		if(Input.GetKeyDown(KeyCode.Escape)){
			isquit = true;
				if(PlayerPrefs.GetString(Constants.SOUND).Equals("ON"))
			GetComponent< AudioSource >().PlayOneShot (buttonClick);
			}
		}
	}
	
	/// <summary>
	/// Laid out at 1280x800 and scaled to the screen. The quit dialog, while open, takes the
	/// whole screen; otherwise the mode buttons, settings and help.
	/// </summary>
	virtual public void OnGUI () {
		// On a 1920x1080 screen scaleX is 1.5 and scaleY 1.35, so the 1280x800 rects below stretch
		// to fill it without keeping the aspect ratio.
		float scaleX = Screen.width/native_width ;
		float scaleY = Screen.height/native_height;
		GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(scaleX, scaleY, 1));

		GUI.DrawTexture(new Rect(0, 0, native_width, native_height), bg);
		if(isquit){
			GUI.DrawTexture(new Rect(340, 200, 600, 400), quit_bg);
			GUI.DrawTexture(new Rect(440, 230, 400, 80), quit_heading);
			if(GUI.Button(new Rect(400, 450, 200, 80), "", btnQuit)){
				ButtonClick();
				Application.Quit();
			}
			if(GUI.Button(new Rect(680, 450, 200, 80), "", btnQuit2)){
				ButtonClick();
				isquit = false;
			}
			return;
		}

		if(GUI.Button(new Rect(490, 250, 300, 90), "", btnTimeAttack))
			StartMode("TimeAttackMode");
		if(GUI.Button(new Rect(490, 370, 300, 90), "", btnTargetMode))
			StartMode("TargetMode");
		if(GUI.Button(new Rect(490, 490, 300, 90), "", btnRandomMode))
			StartMode("RandomMode");

		if(GUI.Button(new Rect(1140, 20, 100, 100), btnSetting, emptyStyle)){
			ButtonClick();
			// Settings and help close each other, so at most one panel is open.
			isSettingsOpened = !(isSettingsOpened);
			isHelpShown = false;
		}
		if(GUI.Button(new Rect(1020, 20, 100, 100), btnHelp, emptyStyle)){
			ButtonClick();
			isHelpShown = !(isHelpShown);
			isSettingsOpened = false;
		}

		if(isSettingsOpened){
			GUI.DrawTexture(new Rect(880, 130, 360, 260), settingBg);
			if(GUI.Button(new Rect(920, 170, 280, 90), soundOnOff, emptyStyle)){
				// Switch stores the new value first, and its result picks the texture drawn from
				// the next call on.
				soundOnOff = Switch(Constants.SOUND) ? soundOn : soundOff;
				ButtonClick();
			}
			if(GUI.Button(new Rect(920, 280, 280, 90), musicOnOff, emptyStyle)){
				musicOnOff = Switch(Constants.MUSIC) ? musicOn : musicOff;
				// Mute is read back from MUSIC after Switch has written it.
				GameObject.Find("BgSound").GetComponent<AudioSource>().mute = !(PlayerPrefs.GetString(Constants.MUSIC).Equals("ON"));
				ButtonClick();
			}
		}

		if(isHelpShown){
			GUI.DrawTexture(new Rect(40, 130, 420, 560), help);
			// The content height follows the help texture, so taller images scroll further.
			// scrollPosition is kept between OnGUI calls so the scroll stays where it was left.
			scrollPosition = GUI.BeginScrollView(new Rect(60, 180, 380, 490), scrollPosition, new Rect(0, 0, 360, helpTex.height));
			GUI.DrawTexture(new Rect(0, 0, 360, helpTex.height), helpTex);
			GUI.EndScrollView();
		}
	}

	/// <summary>
	/// The chosen mode is what ModeController reads when the game scene starts.
	/// </summary>
	virtual public void StartMode (string mode) {
		ButtonClick();
		// This is set before the load so the new scene can read it.
		Constants.CURRENT_MODE = mode;
		objLoader.SetActive(true);
		Application.LoadLevel("Game");
	}

	/// <summary>
	/// Switches a setting between "ON" and "OFF" and tells whether it is now ON.
	/// </summary>
	virtual public bool Switch (string key) {
		// Anything but "ON", including an empty value, becomes "ON", and "ON" becomes "OFF".
		PlayerPrefs.SetString(key, PlayerPrefs.GetString(key).Equals("ON") ? "OFF" : "ON");
		return PlayerPrefs.GetString(key).Equals("ON");
	}

	virtual public void ButtonClick () {
		if(PlayerPrefs.GetString(Constants.SOUND).Equals("ON"))
			GetComponent< AudioSource >().PlayOneShot (buttonClick);
	}

	virtual public void Main () {
	}
}
