/*
 * Runs the title screen. On Awake it loads saved control, volume, sound, music and high-score
 * settings from PlayerPrefs, keeping defaults where a key is absent. It starts the menu music and
 * copies those values into GameController's static fields. OnGUI draws the title, the high score,
 * a centred controls box, a lives image and Play and Quit buttons, and sets FireScript's firing
 * flag depending on whether the pointer is over either button. ActivateShield shows the
 * "InvinceShield" renderer and starts or extends a timer, and Update hides the shield once that
 * timer runs out.
 */
using UnityEngine;

[System.Serializable]
public class FirstSceneController : MonoBehaviour
{
	public GameObject firstSceneMusic;
    public Texture[] guiLivesTextures;
    public GUISkin guiSkin;
    private Transform myTransform;
    private int highScore;
    private int highScoreGamesCompleted = 1;
    private bool shieldIsUp;
    private float shieldTime;
    private int shieldTimeDelta;
    private float screenWidth, screenHeight;
    private int _buttonWidth, _buttonHeight;
    private float _settingsMenuTop, _settingsMenuLeft, _tempTop;
    private int _settingsMenuWidth, _settingsMenuHeight;
    private bool settingsTilt;
    private bool settingsDrag = true;
    private bool settingsMouse;
    private float settingsVolume = 7f;
    private bool settingsSounds = true;
    private bool settingsMusic = true;
    private AudioSource firstSceneMusicAudioSource;
    private GameObject backgrounds, backgroundStarsMid, backgroundStarsFarPrefab;
    
    public virtual void  Awake()
    {
        myTransform = transform;

        // Resets the shared laser type to 0 each time this scene starts.
        FireScript.laserType = 0;

        // Tilt and mouse need no HasKey check because GetInt returns 0 for a missing key, which
        // maps to their false default; drag defaults to true, so it is read only when saved.
        settingsTilt = PlayerPrefs.GetInt("settingsTilt") == 0 ? false : true;
        if (PlayerPrefs.HasKey("settingsDrag"))
            settingsDrag = PlayerPrefs.GetInt("settingsDrag") == 0 ? false : true;
        settingsMouse = PlayerPrefs.GetInt("settingsMouse") == 0 ? false : true;

        backgroundStarsMid = GameObject.Find("BackgroundStarsMid");
        backgroundStarsFarPrefab = GameObject.Find("BackgroundStarsFar");

        if (PlayerPrefs.HasKey("highScore"))
        {
            highScore = PlayerPrefs.GetInt("highScore");
            // gamesCompleted is read only when a high score exists; otherwise
            // highScoreGamesCompleted keeps its default of 1.
            highScoreGamesCompleted = PlayerPrefs.GetInt("gamesCompleted");
        }
        if (PlayerPrefs.HasKey("settingsSounds"))
            settingsSounds = PlayerPrefs.GetInt("settingsSounds") == 0 ? false : true;
        if (PlayerPrefs.HasKey("settingsMusic"))
            settingsMusic = PlayerPrefs.GetInt("settingsMusic") == 0 ? false : true;

        UpdateVolume();
        // The AudioSource is taken from the firstSceneMusic reference, not from the object
        // Instantiate returns, so the pitch and Play calls act on that referenced object's
        // component.
        firstSceneMusicAudioSource = (AudioSource)firstSceneMusic.GetComponent(typeof(AudioSource));
        Instantiate(firstSceneMusic, myTransform.position, myTransform.rotation);
        if (settingsMusic)
        {
            // The pitch is randomised within GameController's bounds on every scene load.
            firstSceneMusicAudioSource.pitch = Random.Range(GameController.randomPitchMinLess, GameController.randomPitchMaxLess);
            firstSceneMusicAudioSource.Play();
        }

        backgrounds = GameObject.Find("Background");
        GameObject.Find("BackgroundStarsMid").renderer.enabled = true;

        GameController.highScore = highScore;
        GameController.highScoreGamesCompleted = highScoreGamesCompleted;
        GameController.settingsTilt = settingsTilt;
        GameController.settingsDrag = settingsDrag;
        GameController.settingsMouse = settingsMouse;
        GameController.settingsVolume = settingsVolume;
        GameController.settingsSounds = settingsSounds;
        GameController.settingsMusic = settingsMusic;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public virtual void Update()
    {
        // The shield expires once the time passes its start plus the accumulated duration: started
        // at 10 s with 5, then extended by 3, it hides after 18 s.
        if (shieldIsUp && Time.time > shieldTime + shieldTimeDelta)
        {
            shieldIsUp = false;
            GameObject shield = GameObject.Find("InvinceShield");
            shield.renderer.enabled = false;
        }
    }

    /// <summary>
    /// Each call re-enables the renderer. While the shield is already up, only the duration grows
    /// and the start time stays fixed, so repeated calls add up.
    /// </summary>
    public virtual void ActivateShield(int time)
    {
        GameObject shield = GameObject.Find("InvinceShield");
        shield.renderer.enabled = true;
        if (!shieldIsUp)
        {
            shieldIsUp = true;
            shieldTime = Time.time;
            shieldTimeDelta = time;
        }
        else
            shieldTimeDelta += time;
    }

    /// <summary>
    /// Keeps the current volume (default 7) when none is saved, then scales the 0–10 setting to the
    /// listener's 0–1 range, so 7 becomes 0.7.
    /// </summary>
    public virtual void UpdateVolume()
    {
        if (PlayerPrefs.HasKey("settingsVolume"))
            settingsVolume = PlayerPrefs.GetFloat("settingsVolume");
        AudioListener.volume = settingsVolume / 10;
    }

    public virtual void OnGUI()
    {
        GUI.skin = guiSkin;
        screenWidth = Screen.width;
        screenHeight = Screen.height;

        // GetStyle returns the skin's own Label style, so changing its alignment here alters that
        // style for every later use of it.
        GUIStyle myTitle = GUI.skin.GetStyle("Label");
        myTitle.alignment = TextAnchor.UpperLeft;
        GUI.Label(new Rect(30, 20, 400, 50), "High Score: " + highScore + " (" + highScoreGamesCompleted + ")", "xirod16");

        myTitle.alignment = TextAnchor.MiddleCenter;

        _buttonWidth = 270; _buttonHeight = 40;

        // The box is 500×200 and shrinks to the screen size minus 20 px when the screen is
        // smaller, so a 480 px wide screen gives 460.
        _settingsMenuWidth = 500;
        if (screenWidth < _settingsMenuWidth)
            _settingsMenuWidth = (int) (screenWidth - 20);

        _settingsMenuHeight = 200;                
        if (screenHeight < _settingsMenuHeight)
            _settingsMenuHeight = (int) (screenHeight - 20);

        // Centres the box: on an 800×600 screen it sits at left 150, top 200.
        _settingsMenuLeft = (screenWidth - _settingsMenuWidth) / 2;
        _settingsMenuTop = (screenHeight - _settingsMenuHeight) / 2;
        // The title sits a third of the way down the space above the box: (600 − 200) / 3 ≈ 133.
        GUI.Label(new Rect(0, (screenHeight - _settingsMenuHeight) / 3, screenWidth, 50), "Galaxy Defense War", "xirod26");
        GUI.Box(
            new Rect(_settingsMenuLeft, _settingsMenuTop, _settingsMenuWidth, _settingsMenuHeight),
            string.Empty
        );

        int top = 20;
        int left = 20;

        // Row n is placed n × (button height + 3 px) below the box's inner top, so the rows start
        // at 20, 63 and 106 px.
        _tempTop = _settingsMenuTop + top + (0 * (_buttonHeight + 3));        
		GUI.Label (new Rect (_settingsMenuLeft + left, _tempTop, 120, _buttonHeight), "Attack:", "xirod16");
        GUI.Label(new Rect(_settingsMenuLeft + _settingsMenuWidth / 3, _tempTop, 380, _buttonHeight),
        		(Application.platform == RuntimePlatform.Android) ? "Tap Screen" : "Space"
        		, "xirod16");
        
        string move = null;
		// Precedence: tilt and drag together, then tilt, drag, mouse, and finally arrow keys.
		if(settingsTilt && settingsDrag) move = "Tilt & Drag";
		else if(settingsTilt) move = "Device Tilt";
		else if(settingsDrag) move = "Finger Drag";
		else if(settingsMouse) move = "Mouse";
		else move = "Arrow Keys";
		
		_tempTop = _settingsMenuTop + top + (1 * (_buttonHeight + 3));        
		GUI.Label (new Rect (_settingsMenuLeft + left, _tempTop, 100, _buttonHeight), "Move:", "xirod16");
		GUI.Label (new Rect (_settingsMenuLeft + _settingsMenuWidth / 3, _tempTop, 430, _buttonHeight), move, "xirod16");
        
		_tempTop = _settingsMenuTop + top + (2 * (_buttonHeight + 3));             
		GUI.Label (new Rect (_settingsMenuLeft + left, _tempTop, 100, _buttonHeight), "Menu:", "xirod16");
		GUI.Label (new Rect (_settingsMenuLeft + _settingsMenuWidth / 3, _tempTop, _settingsMenuWidth * 3 / 4, _buttonHeight), 
			"Back (during play)", "xirod16");
		                             
		// (box height + screen height) / 2 is the box's bottom edge, so the Play button sits 10 px
		// above it: on an 800×600 screen, 400 − 40 − 10 = 350.
		Rect playButtonRect = new Rect((screenWidth - _buttonWidth) / 2, (_settingsMenuHeight + screenHeight) / 2 - _buttonHeight - 10, _buttonWidth, _buttonHeight);
        if (GUI.Button(playButtonRect, "Play"))					
	        Application.LoadLevel("Game");
        
        // Lives
        GUI.DrawTexture(new Rect(screenWidth - 150, 7, 120, 60), guiLivesTextures[GameController.totalLives]); 		
        
        // Quit sits in the bottom-left corner with 10 px margins.
        Rect quitButtonRect = new Rect(10, screenHeight - _buttonHeight - 10, _buttonWidth, _buttonHeight);        
		if(GUI.Button (quitButtonRect, "Quit"))
			Application.Quit();

		// Shield time
		if(shieldIsUp)
        	GUI.Label(new Rect(0, 0, screenWidth, screenHeight), "Shield Up: " + Mathf.Round(shieldTime + shieldTimeDelta - Time.time), "xirod9");
		
		
		// OnGUI runs for every GUI event, so the flag is rewritten each time: it is cleared while
		// the pointer is over Play or Quit and set again as soon as the pointer leaves them.
		if (playButtonRect.Contains(Event.current.mousePosition) || quitButtonRect.Contains(Event.current.mousePosition))
			FireScript.youAreAllowedToFire = false;
		else
			FireScript.youAreAllowedToFire = true;
    }
}
