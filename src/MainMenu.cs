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
	/// <summary>
	/// 1280x800 is the design resolution that GUI layout is scaled from.
	/// </summary>
	virtual public void Start () {
		native_width = 1280f;
		native_height = 800f;

		soundOnOff = soundOn;
		musicOnOff = musicOn;
		
		Constants.SHOULD_SKIP = false;
		
		// If either key is unset, GetString returns empty. Both are then set to ON, which
		// overwrites the other saved choice.
		if(PlayerPrefs.GetString(Constants.SOUND).Equals(string.Empty)||PlayerPrefs.GetString(Constants.MUSIC).Equals(string.Empty)){
			PlayerPrefs.SetString(Constants.SOUND, "ON");
			PlayerPrefs.SetString(Constants.MUSIC, "ON");
		}
		if(PlayerPrefs.GetString(Constants.SOUND).Equals("ON"))
		soundOnOff = soundOn;
		else
		soundOnOff = soundOff;
		
		if(PlayerPrefs.GetString(Constants.MUSIC).Equals("ON"))
		musicOnOff = musicOn;
		else
		musicOnOff = musicOff;
		
		isHelpShown = false;
		
		// This needs a scene object named BgSound, because Find returns null without one.
		if(!(PlayerPrefs.GetString(Constants.MUSIC).Equals("ON"))){
			GameObject go = GameObject.Find("BgSound");
			go.GetComponent<AudioSource>().mute = true;
		}
	}
	
	virtual public void Update () {

		// On Android the Back button arrives as KeyCode.Escape.
		if(Application.platform == RuntimePlatform.Android)
		{
		if(Input.GetKeyDown(KeyCode.Escape)){
			isquit = true;
				if(PlayerPrefs.GetString(Constants.SOUND).Equals("ON"))
			GetComponent< AudioSource >().PlayOneShot (buttonClick);
			}
		}
	}
	
	virtual public void Main () {
	}
}
