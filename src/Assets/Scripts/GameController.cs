/*
 * Runs one play session of a game scene with a player ship, enemy waves and asteroid showers, all
 * from a single MonoBehaviour. Awake resets per-game statics, loads saved settings from
 * PlayerPrefs and sets up music, the opening shield and the star backgrounds. Every frame, Update
 * either drives a timed asteroid wave or, when no enemies are counted, starts the LevelEnd
 * coroutine. LevelEnd advances the level number, waits out a title popup, then spawns enemies on
 * the grid built by PopulateSpawnGrid or starts the next wave. OnGUI draws the HUD, popups and
 * pause menus and writes changed settings back to statics and PlayerPrefs. RestartGame reloads the
 * scene, so Awake runs again while the public statics keep their values.
 */
using UnityEngine;
using System.Collections;

using System;
using Array = UnityScript.Lang.Array;
using Random = UnityEngine.Random;

/// <summary>
/// Most state below is public static and marked NonSerialized, so it stays out of the Inspector and
/// keeps its value when Application.LoadLevel reloads the scene; Awake therefore resets the
/// per-game values itself while settings, isWin and gamesCompleted carry over.
/// </summary>
[Serializable]
public class GameController : MonoBehaviour {
	// main aspects of the game
	[NonSerialized]
	public static int level;
		
	/// <summary>
	/// Set together with Time.timeScale by PauseGame and ResumeGame; OnGUI draws the pause,
	/// settings and background menus only while it is true.
	/// </summary>
	[NonSerialized]
	public	static bool gameIsPaused; // if true render only popup and wait for user action	
		
	// game variables
	[NonSerialized]
	public	static int totalEnemies;

	/// <summary>
	/// Set to true by LevelEnd's default case on a win; while true, LevelEnd does nothing,
	/// background asteroids stop and OnGUI shows the end popup.
	/// </summary>
	[NonSerialized]
	public	static bool gameOver;

	// Player - lives and draw relative- make more modular later
	[NonSerialized]
	public	static int totalLives = 3;
	/// <summary>
	/// Reset to totalLives in Awake; OnGUI uses it directly as an index into guiLivesTextures, so
	/// that array needs at least totalLives + 1 entries.
	/// </summary>
	[NonSerialized]
	public	static int lives = totalLives;

	/// <summary>
	/// Read in Awake after a reload to count completed games and pick random backgrounds, then
	/// cleared there; RestartGame reads it first to decide whether levels come in random order.
	/// </summary>
	[NonSerialized]
	public	static bool isWin; // shows if win or lose at game over

	/// <summary>
	/// Streak count stored alongside the high score when OnGUI records a new one.
	/// </summary>
	[NonSerialized]
	public static int highScoreGamesCompleted;

	// transforms
	private Transform myTransform;

	// sounds
	public GameObject[] enemies;
	public GameObject enemyFireSound;
	public GameObject enemyRocketSound;
	public GameObject player;
	public GameObject playerFireSound;
	public GameObject boss;
	public GameObject firstSceneMusic;
	public GameObject gameMusic;
	/// <summary>
	/// AudioSource components taken from the music prefabs in Awake; PlayMusic and StopMusic act on
	/// gameMusicAudioSource.
	/// </summary>
	private AudioSource firstSceneMusicAudioSource;
	private AudioSource gameMusicAudioSource;
	/// <summary>
	/// Source chosen by the latest PlaySound call; a soundType that matches no case leaves the
	/// previous choice in place.
	/// </summary>
	private AudioSource playSoundAudioSource;

	// spawn grid
	private Array[] spawnGrid;
	/// <summary>
	/// Top-left cell of the spawn grid, set on each PopulateSpawnGrid call and shifted right in
	/// portrait.
	/// </summary>
	private Vector3 firstEnemyCoordinates;
	private float horizontalDistanceBetweenEnemies;
	/// <summary>
	/// Z spacing between grid rows, which puts the four rows at 12, 10.8, 9.6 and 8.4 before any
	/// height offset.
	/// </summary>
	private float verticalDistanceBetweenEnemies = 1.2f;
	/// <summary>
	/// Either 0 or 7; subtracted from every grid Z so a whole wave can start lower.
	/// </summary>
	private float spawnGridRndHeightDifference;
	[NonSerialized]
	public	static bool wideSpawnGridUsed; // wide screen orientation using spawn grid or portrait
	[NonSerialized]
	public static Quaternion enemiesRotationVector;
	private Quaternion enemiesOppositeRotationVector;

	// prevent continuous respawning
	private bool playerIsRespawning = false;

	// sfx
	private AudioSource playerFireSoundAudioSource;
	/// <summary>
	/// Each flag records that PlaySound has already instantiated the matching sound prefab, so
	/// later calls reuse the cached AudioSource instead of creating another object.
	/// </summary>
	private bool playerFireSoundInstantiated = false;
	private AudioSource enemyFireSoundAudioSource;
	private bool enemyFireSoundInstantiated = false;
	private AudioSource enemyRocketSoundAudioSource;
	private bool enemyRocketSoundInstantiated = false;

	// yieldTimes for start of individual levels
	private int yieldTime = 5;
	/// <summary>
	/// Enemy levels wait yieldTime - yieldDifference = 2 s, show the title, then spawn after the
	/// remaining 3 s.
	/// </summary>
	private int yieldDifference = 3; // displays notification 3 seconds before start of the level
	/// <summary>
	/// Asteroid levels wait asteroidYieldTime - yieldDifference = 4 s, show the title and start the
	/// wave 3 s later; Update also keeps an ended wave active this many extra seconds.
	/// </summary>
	private int asteroidYieldTime = 7;
	private int asteroidYieldTimeDifference = 2;

// START - asteroid
	public GameObject asteroid;
	public GameObject asteroidMetal;
	/// <summary>
	/// Seconds between single background asteroids on levels that are not waves; both this gap and
	/// the wave gap are measured from asteroidLastInst, which InstAsteroid updates on every spawn.
	/// </summary>
	private float asteroidFreq = 5f;
	private float asteroidLastInst;
	/// <summary>
	/// Wave pattern 1 to 7, or 0 between waves; LevelEnd maps levels 1, 5, 9, 10, 11, 12 and 13 to
	/// patterns 1 to 7 in that order, and InstAsteroid reads it to choose area, rotation and
	/// prefab.
	/// </summary>
	[NonSerialized]
	public static int asteroidRain;
	/// <summary>
	/// Set by LevelEnd as soon as an asteroid level is chosen, before its delay, so Update leaves
	/// the enemy branch at once; Update clears it with asteroidRain when the wave and its grace
	/// time are over.
	/// </summary>
	[NonSerialized]
	public	static bool asteroidRaining;
	/// <summary>
	/// Used as the minimum gap in seconds between two wave spawns, so smaller values mean denser
	/// waves.
	/// </summary>
	private float asteroidRainFreq;
	/// <summary>
	/// Time.time when the current wave started spawning, or 0 when none runs; Update measures the
	/// wave duration from it and the level 11 star spawning also tests it.
	/// </summary>
	private float asteroidFirstInst;
	private int asteroidLevelDuration;
	[NonSerialized]
	public static float asteroidZMin; // minimum for asteroid spawning
	/// <summary>
	/// Z range for pattern 5 asteroids, which spawn below the play plane at a random depth between
	/// asteroidZMin and asteroidZMax.
	/// </summary>
	[NonSerialized]
	public static float asteroidZMax = 14f; // can't set it to screen bounds since it's initiated before they are calculated
// END - asteroid

// START asteroids 3D
	[NonSerialized]
	public static bool screenOrientationIsWide = true;
// END asteroids 3D

// START random level on win in game settings
	[NonSerialized]
	public static bool restartAfterWin;
	/// <summary>
	/// Levels already drawn in random-order mode during this scene; in_array checks it so no level
	/// repeats until all have been played.
	/// </summary>
	private Array randomLevelArray = new Array();
// END random level on win in game settings

// START random movement
	[NonSerialized]
	public static int randomMovement;
	/// <summary>
	/// Number of movement patterns; LevelEnd draws from 1 to this value inclusive.
	/// </summary>
	private int randomMovementNb = 6;
// END random movement

	// popup to display messages to the player
	private float levelLabelTimer;
	/// <summary>
	/// Set by LevelEnd together with levelLabelTimer; Update hides the title 4 seconds later.
	/// </summary>
	private bool levelLabelShow;
	/// <summary>
	/// Raised by level 10 for the two seconds it spends flipping the screen.
	/// </summary>
	private bool screenOrientationChangeLabelShow;

// START - inspector
	private int firstLevelNb = 1;
	/// <summary>
	/// Found by tag in Awake; CameraShake moves its local position.
	/// </summary>
	private GameObject mainCamera;
	/// <summary>
	/// While tilt is on and this is false, Update runs none of the wave, level, title or shield
	/// logic and OnGUI shows a hold-still message.
	/// </summary>
	[NonSerialized]
	public static bool calibratedHorizontal; // get new zero accelerometer position on game start
	/// <summary>
	/// Time.time when calibration started or restarted; Update calibrates 3 seconds later.
	/// </summary>
	private float calibratedHorizontalTimer;
	/// <summary>
	/// Accelerometer reading captured at calibration, minus y for X and x for Z.
	/// </summary>
	[NonSerialized]
	public static float orientationDeltaX;
	[NonSerialized]
	public static float orientationDeltaZ;

	// maximum number of levels available
	private int totalLevelsNb = 14;
	
	public GameObject powerUpPrefab;
	public GameObject shieldPrefab;
	/// <summary>
	/// Shields dropped in the current level; LevelEnd resets it to 0 when a new level starts.
	/// </summary>
	private int shieldInstantiatedNb;
	/// <summary>
	/// Cap used on levels 9 and 11, where up to two shields can drop; elsewhere at most one drops,
	/// and only on randomShieldLevel.
	/// </summary>
	private int shieldInstantiatedNbMax = 2;
	[NonSerialized]
	public static bool shieldIsUp;
	/// <summary>
	/// Time.time when the current shield went up; it stays up until shieldTime + shieldTimeDelta.
	/// </summary>
	private float shieldTime;
	private int shieldTimeDelta;
	/// <summary>
	/// Picked once in Awake from firstLevelNb to totalLevelsNb inclusive; the + 1 there is needed
	/// because the integer Random.Range excludes its upper bound.
	/// </summary>
	private int randomShieldLevel;
// END - inspector

	// get screen width and height
	[NonSerialized]
	public static float screenWidth;
	/// <summary>
	/// Copied from Screen at the start of each Update and used by OnGUI for all layout.
	/// </summary>
	[NonSerialized]
	public static float screenHeight;

	// settings menu vars
	private int _nrButtons;
	/// <summary>
	/// Button size is assigned only while the main pause popup draws; the settings and background
	/// panels reuse it, which works because they are reached only through that popup's buttons.
	/// </summary>
	private int _buttonWidth;
	private int _buttonHeight;
	private float _menuTop;
	private float _menuLeft;
	private int _menuWidth;
	private int _menuHeight;
	/// <summary>
	/// With _settingsBkg, selects which paused screen OnGUI draws; BackToMainMenu clears both to
	/// return to the pause popup.
	/// </summary>
	private bool _settingsMenu = false;
	private float _settingsMenuTop;
	private float _settingsMenuLeft;
	private int _settingsMenuWidth;
	private int _settingsMenuHeight;
	private float _tempTop;
	/// <summary>
	/// Saved to PlayerPrefs by the settings menu; Awake copies it into settingsTiltOriginal so
	/// OnGUI can tell when tilt was turned on during the game.
	/// </summary>
	[NonSerialized]
	public static bool settingsTilt;
	[NonSerialized]
	public static bool settingsTiltWasEnabled = false; // used in resetting tilt calibration when going from touch to tilt control from game menu
	[NonSerialized]
	public static bool settingsDrag;
	[NonSerialized]
	public static bool settingsMouse;
	public Texture[] guiLivesTextures;
	/// <summary>
	/// Ticked in the settings menu and cleared by OnGUI on the first unpaused pass after it has
	/// triggered recalibration.
	/// </summary>
	[NonSerialized]
	public static bool settingsResetCalibration = false;
	[NonSerialized]
	public static bool settingsScreenOrientationPortrait;
	[NonSerialized]
	public static bool settingsScreenOrientationLandscape;
	/// <summary>
	/// Slider value from 0 to 10; OnGUI divides it by 10 for AudioListener.volume.
	/// </summary>
	[NonSerialized]
	public static float settingsVolume;

	// settings background menu vars
	private bool _settingsBkg = false;
	private float _settingsBkgTop;
	private float _settingsBkgLeft;
	private int _settingsBkgWidth;
	private int _settingsBkgHeight;
	/// <summary>
	/// Index into settingsBkgSelItems; 0 shows no far star layer, and N enables the scene object
	/// named BackgroundStarsFar followed by N.
	/// </summary>
	[NonSerialized]
	public static int settingsBkgSelItem;

	// sounds management
	[NonSerialized]
	public static bool settingsSounds;
	[NonSerialized]
	public static bool settingsMusic;

	// menu settings bkg choice selection grid
	public Texture[] settingsBkgSelItems; // background selection grid options
	/// <summary>
	/// Scroll offsets kept between frames so the background and settings panels stay where the
	/// player left them; touch drags add to them.
	/// </summary>
	private Vector2 bkgScrollPosition = Vector2.zero;
	private Vector2 settingsScrollPosition = Vector2.zero;

	// camera and rotation aspect ratio
	private float howFarToGoBkgOriginal;
	/// <summary>
	/// Target Y for the background, -10 in wide orientation and -21 in portrait; the Original copy
	/// detects a change so the slow move starts once per change.
	/// </summary>
	private float howFarToGoBkg;
	private bool moveBckSlowly; // used to smoothen transition from perspective to orthographic
	[NonSerialized]
	public static bool settingsTiltOriginal = true;
	[NonSerialized]
	public static bool settingsScreenOrientationAuto = true;
	[NonSerialized]
	public static bool settingsAutoFire = true;
	[NonSerialized]
	public static bool settingsRandomBkgs = true;
	[NonSerialized]
	public static bool settingsRandomLevels = true;
	[NonSerialized]
	public static bool settingsTrainingLevel = true;
	[NonSerialized]
	public static bool settingsVibrate = true;
	/// <summary>
	/// Widens backgrounds on X only: the perspective scale becomes (8.586, 6.36, 6.36) and the
	/// orthographic one (2.106, 1.56, 1.56).
	/// </summary>
	[NonSerialized]
	public static float bkgScaleVectorXFactor = 1.35f;
	/// <summary>
	/// Static initializers run in text order, so bkgScaleVectorXFactor already holds 1.35 when
	/// these vectors are built.
	/// </summary>
	[NonSerialized]
	public static Vector3 bkgScaleVectorPerspective = new Vector3(6.36f * bkgScaleVectorXFactor, 6.36f, 6.36f);
	[NonSerialized]
	public static Vector3 bkgScaleVectorOrthographic = new Vector3(1.56f * bkgScaleVectorXFactor, 1.56f, 1.56f);

	// background animation vars
	public GameObject star3D; // static stars close - sparse
	// and random stars that move down, further - dense
	private int backgroundFarNb;
	/// <summary>
	/// Far layer drawn at random after a win, or 0. The highest valid layer number,
	/// backgroundFarNb, is Length - 1 because grid index 0 means no layer. The background panel
	/// preselects this value once and then clears it.
	/// </summary>
	private int backgroundFarNbRandom;
	private int backgroundFarNbDefault = 1;
	private GameObject backgrounds;
	private GameObject backgroundStarsClose; // for waterpipe asteroids 3D animation and not to render it even at Camera.main.far = 1000
	private GameObject backgroundStarsMid; 
	private GameObject backgroundStarsFarPrefab;
	/// <summary>
	/// Renderers of the close and mid star layers, cached in Awake and switched on or off there
	/// after a win.
	/// </summary>
	private Renderer backgroundStarsCloseRend;
	private Renderer backgroundStarsMidRend;
	
	// game texts
	public GUISkin guiSkin;

	/// <summary>
	/// Compared with score at game over; OnGUI saves it and gamesCompleted to PlayerPrefs when
	/// beaten.
	/// </summary>
	[NonSerialized]
	public	static int highScore;
	/// <summary>
	/// Reset to 1 in Awake unless the previous game was won, in which case it is incremented, so
	/// consecutive wins build a streak.
	/// </summary>
	[NonSerialized]
	public	static int gamesCompleted = 1;
	[NonSerialized]
	public static int score;
	/// <summary>
	/// Height reserved at the bottom of the screen; menus are centered in the space above it.
	/// </summary>
	[NonSerialized]
	public static int maxPopupHeight = 75;
	/// <summary>
	/// Screens this wide or narrower raise the shield countdown by maxPopupHeight.
	/// </summary>
	[NonSerialized]
	public static int maxPopupWidth = 550;
	/// <summary>
	/// X rotation for respawned ships; Awake resets it to 0.
	/// </summary>
	[NonSerialized]
	public static float playerRotationX = 0;
	/// <summary>
	/// Ship position captured in Awake; Respawn places new ships here.
	/// </summary>
	private Vector3 playerInitialPosition;

	// sounds
	[NonSerialized]
	public	static float randomPitchMin = 0.8f;
	/// <summary>
	/// The wider pair is used by PlaySound with pitchType 0; the Less pair is used for music and
	/// for any other pitchType.
	/// </summary>
	[NonSerialized]
	public static float randomPitchMax = 1.2f;
	[NonSerialized]
	public static float randomPitchMinLess = 0.9f;
	[NonSerialized]
	public static float randomPitchMaxLess = 1.1f;

	// variables for number of lasers that can be instantiated
	[NonSerialized]
	public	static int lasersInstantiatedMaxNb = 15;

	/// <summary>
	/// Added to the grid's first X in portrait: -5 + 2.5 = -2.5, so six columns 1 unit apart span
	/// -2.5 to 2.5.
	/// </summary>
	[NonSerialized]
	public	static float firstEnemyXCoordinateWideDifference = 2.5f;

	/// <summary>
	/// Common Y plane for enemies, shields and most asteroids; pattern 5 asteroids and 3D stars use
	/// other heights.
	/// </summary>
	[NonSerialized]
	public	static float optimalYHeightForObjects = 1.5f;



	/// <summary>
	/// Runs on every scene load, including after RestartGame, so it resets the per-game statics
	/// here while leaving settings, isWin and gamesCompleted for the checks below.
	/// </summary>
	public virtual void Awake() {
// AdMob initialization
		AdBannerObserver.Initialize(200);

		myTransform = transform;

		// Two rotations 180 degrees apart around Y: grid waves and pattern 1 escorts use the
		// first, pattern 7 enemies, which spawn at Z -8 instead of 9, use the second.
		enemiesRotationVector = Quaternion.Euler(-90, 180, 0);
		enemiesOppositeRotationVector = Quaternion.Euler(-90, 0, 0);
		mainCamera = GameObject.FindWithTag("MainCamera");

		// With totalEnemies at 0 and no wave running, the first calibrated Update starts LevelEnd,
		// which moves from the start level to the first playable one.
		totalEnemies = 0;
		gameOver = false;
		score = 0;
		lives = totalLives;
		playerRotationX = 0;
		playerInitialPosition = player.transform.position;

		FireScript.laserType = 0;
    	asteroidRain = 0;
    	asteroidRaining = false;


		BossCollision.health = 500;
    

		FireScript.youAreAllowedToFire = true;

		// PlayerPrefs settings

		// screen orientation
		settingsScreenOrientationPortrait = PlayerPrefs.GetInt("settingsScreenOrientationPortrait") == 0 ? false : true;
		// Portrait and landscape default to off when never saved, because GetInt returns 0 for a
		// missing key; the flags below change only when their key exists, so otherwise they keep
		// their current value, true by default.
		settingsScreenOrientationLandscape = PlayerPrefs.GetInt("settingsScreenOrientationLandscape") == 0 ? false : true;
		if(PlayerPrefs.HasKey("settingsScreenOrientationAuto"))
			settingsScreenOrientationAuto = PlayerPrefs.GetInt("settingsScreenOrientationAuto") == 0 ? false : true;

		// autofire
		if(PlayerPrefs.HasKey("settingsAutoFire"))
			settingsAutoFire = PlayerPrefs.GetInt("settingsAutoFire") == 0 ? false : true;

		// background level
		settingsTiltOriginal = settingsTilt;
		// A saved index beyond the highest layer, for example 9 when only 7 images exist (highest
		// 6), falls back to item 1 and is saved back.
		backgroundFarNb = settingsBkgSelItems.Length - 1;
		if(PlayerPrefs.HasKey("settingsBkgSelItem")) {
			settingsBkgSelItem = PlayerPrefs.GetInt("settingsBkgSelItem");
			if(settingsBkgSelItem > backgroundFarNb) {
				settingsBkgSelItem = backgroundFarNbDefault;
				PlayerPrefs.SetInt("settingsBkgSelItem", backgroundFarNbDefault);
			}
		} else {
			settingsBkgSelItem = backgroundFarNbDefault;
		}
		if(PlayerPrefs.HasKey("settingsRandomBkgs"))
			settingsRandomBkgs = PlayerPrefs.GetInt("settingsRandomBkgs") == 0 ? false : true;

		// win play random level settings
		if(PlayerPrefs.HasKey("settingsRandomLevels"))
			settingsRandomLevels = PlayerPrefs.GetInt("settingsRandomLevels") == 0 ? false : true;
		if(PlayerPrefs.HasKey("settingsTrainingLevel"))
			settingsTrainingLevel = PlayerPrefs.GetInt("settingsTrainingLevel") == 0 ? false : true;
		// With the training level on, play starts at level 0 so LevelEnd's first increment lands
		// on 1; otherwise it starts at 1 and play begins at 2. firstLevelNb follows so shield and
		// random-level draws use the same first level.
		if(settingsTrainingLevel) {
			level = 0;
			firstLevelNb = 1;
		} else {
			level = 1;
			firstLevelNb = 2;
		}

		// vibrate
		if(PlayerPrefs.HasKey("settingsVibrate"))
			settingsVibrate = PlayerPrefs.GetInt("settingsVibrate") == 0 ? false : true;

		// The music source is read from the gameMusic prefab and a clone of that prefab is placed
		// in the scene; if music is enabled, the first scene's music is stopped before PlayMusic
		// starts.
		gameMusicAudioSource = (AudioSource) gameMusic.GetComponent(typeof(AudioSource));
		Instantiate(gameMusic, myTransform.position, myTransform.rotation);
		if(settingsMusic) {
			firstSceneMusicAudioSource = (AudioSource) firstSceneMusic.GetComponent(typeof(AudioSource));
			if (firstSceneMusicAudioSource.isPlaying)
				firstSceneMusicAudioSource.Stop();

			PlayMusic();
		}

		// activate shield for the start
		ActivateShield(3);

		randomShieldLevel = Random.Range(firstLevelNb, totalLevelsNb + 1);
		// Calls InstantiateShield now and every 3 seconds; that method decides whether a shield
		// may drop.
		InvokeRepeating("InstantiateShield", 0, 3);

// START background
// set bkg prefabs
		backgrounds = GameObject.Find("Background");
		backgroundStarsClose = GameObject.Find("BackgroundStarsClose");
		backgroundStarsMid = GameObject.Find("BackgroundStarsMid");
		backgroundStarsCloseRend = backgroundStarsClose.renderer;
		backgroundStarsMidRend = backgroundStarsMid.renderer;
		GameObject backgroundStarsFar = GameObject.Find("BackgroundStarsFar" + settingsBkgSelItem);
		if(backgroundStarsFar)
			backgroundStarsFar.renderer.enabled = true;

		// set back to default at start only if user has won at least once (or the game has been restarted on win)
		if(isWin) {
			// After a win, the close and mid layers each show with a 50% chance. With random
			// backgrounds on, one far layer from 0 to backgroundFarNb stays visible and the rest
			// are hidden, so drawing 0 hides them all.
			gamesCompleted++;
			isWin = false; // so that it's false on subsequent restarts of the game
			// set random background level on win
			backgroundStarsCloseRend.enabled = Random.Range(0, 2) == 0 ? false : true;
			backgroundStarsMidRend.enabled = Random.Range(0, 2) == 0 ? false : true;
			if(settingsRandomBkgs) {
				backgroundFarNbRandom = Random.Range(0, backgroundFarNb + 1);
				for (int i = 1; i <= backgroundFarNb; i++) {
					backgroundStarsFar = GameObject.Find("BackgroundStarsFar" + i);
					if(backgroundStarsFar)
						backgroundStarsFar.renderer.enabled = backgroundFarNbRandom == i ? true : false;
				}
			}
		} else {
			// A loss or first start resets the streak to 1 and shows both star layers.
			gamesCompleted = 1;
			backgroundStarsCloseRend.enabled = backgroundStarsMidRend.enabled = true;
		}
// END background

		// initial calibration delay
		if(settingsTilt)
			calibratedHorizontalTimer = Time.time;

		// Applies the saved orientation choice before the first frame.
		UpdateScreenOrientation();

		backgroundStarsFarPrefab = GameObject.Find("BackgroundStarsFar");


		// Keeps the display awake during play; PauseGame hands sleeping back to the system and
		// ResumeGame disables it again.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	/// <summary>
	/// Order each frame: screen size and orientation, camera and background, then waves, level
	/// start, title and shield timers once calibrated or without tilt, then level 11 stars, pause
	/// input and tilt calibration.
	/// </summary>
	public virtual void Update () {
		screenWidth = Screen.width;
		screenHeight = Screen.height;

		// Every non-Android platform counts as wide; on Android only the two landscape
		// orientations do. Spawn areas and camera mode are chosen from this flag.
		if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight || Application.platform != RuntimePlatform.Android)
			screenOrientationIsWide = true;
		else
			screenOrientationIsWide = false;

		// called in Update because of AdMob popup moving it to 50 height and back
		UpdateCameraEffects();

		// calibration (only tilt)
		if((settingsTilt && calibratedHorizontal) || !settingsTilt) {

			// While asteroidRaining is set but asteroidRain is still 0, LevelEnd is waiting out
			// the title delay and nothing spawns; once a pattern is set, the first pass here
			// stamps asteroidFirstInst.
			if(asteroidRaining) {

				// generate asteroids for level if not game over
				if(asteroidRain == 1 || asteroidRain == 2 || asteroidRain == 3 || asteroidRain == 4 || asteroidRain == 5 || asteroidRain == 6 || asteroidRain == 7) {
					if(asteroidFirstInst == 0)
						asteroidFirstInst = Time.time;

					// Durations and gaps per pattern, the first gap for wide and the second for
					// portrait: pattern 1 runs 20 s at 0.4 or 0.8 s, pattern 3 runs 25 s at 0.15
					// or 0.45 s, and pattern 5 runs 20 s at 0.07 or 0.14 s. Pattern 7 runs 25 s at
					// 0.75 or 1.2 s, and patterns 2, 4 and 6 run 20 s at 0.1 or 0.2 s.
					if(asteroidRain == 1) { // level 1
						asteroidLevelDuration = 20;
						if(screenOrientationIsWide)
							asteroidRainFreq = 0.4f;
						else
							asteroidRainFreq = 0.8f;
					} else if(asteroidRain == 3) {
						asteroidLevelDuration = 25;
						if(screenOrientationIsWide)
							asteroidRainFreq = 0.15f;
						else
							asteroidRainFreq = 0.45f;
					} else if(asteroidRain == 5) {
						asteroidLevelDuration = 20;
						if(screenOrientationIsWide)
							asteroidRainFreq = 0.07f;
						else
							asteroidRainFreq = 0.14f;
					} else if(asteroidRain == 7) {
						asteroidLevelDuration = 25;
						if(screenOrientationIsWide)
							asteroidRainFreq = 0.75f;
						else
							asteroidRainFreq = 1.2f;
					} else {
						asteroidLevelDuration = 20; // asteroid level duration
						if(screenOrientationIsWide)
							asteroidRainFreq = 0.1f; // asteroids per second frequency
						else
							asteroidRainFreq = 0.2f; // asteroids per second frequency

					}

					// Example: pattern 3 in wide mode starting at t=100 spawns until t=125, then
					// waits until after t=132 before clearing the wave, leaving time for asteroids
					// still on screen; the enemy branch can then start LevelEnd.
					if(Time.time >= asteroidFirstInst + asteroidLevelDuration) {
						// level end - set asteroidRain to 0 after a delay, as there might be some asteroids left
						if(Time.time > asteroidFirstInst + asteroidLevelDuration + asteroidYieldTime) {
							asteroidRain = 0;
							asteroidRaining = false;
						}
					} else {
						// Comparing with asteroidFirstInst pushes the first spawn to the frame
						// after the one that stamped the wave start.
						if(Time.time > asteroidLastInst + asteroidRainFreq && Time.time > asteroidFirstInst)
							InstAsteroid();
					}
				}

			} else {
				// Clearing the wave start lets the next wave stamp its own and lets level 11 stars
				// run outside a wave. Below, a new LevelEnd is started on every frame in which
				// totalEnemies is 0 or less. Each level case raises totalEnemies or sets
				// asteroidRaining before its first wait, which stops these starts on later frames.
				asteroidFirstInst = 0;

				// end level if there are no enemies
				if(totalEnemies <= 0)
					StartCoroutine(LevelEnd());

				// Between waves a single background asteroid drops every asteroidFreq seconds,
				// except on level 5, on level 9 and above, and after game over.
				if(Time.time > asteroidLastInst + asteroidFreq && gameOver == false && level != 5 && level < 9)
					InstAsteroid();
			}

			// hide text if it's been on for more than 4 seconds
			if(levelLabelShow && Time.time > (levelLabelTimer + 4))
				levelLabelShow = false;

			// hide shield after shieldTime
			if(shieldIsUp && Time.time > (shieldTime + shieldTimeDelta)) {
				// The shield visual is looked up by name each time; ActivateShield enables the
				// same object again.
				shieldIsUp = false;
				GameObject.Find("InvinceShield").renderer.enabled = false;
			}

		} // END impossible to play when settingsTilt and ship not calibrated

		// instantiate stars 3D
		if (level == 11 && ((asteroidFirstInst == 0) || (Time.time < (asteroidFirstInst + asteroidLevelDuration + 5)))) {
			// On level 11 the stars per frame scale with frame time to keep density even. A frame
			// over 0.05 s spawns 3, 0.02 to 0.05 s spawns 2 and 0.01 to 0.02 s spawns 1. Faster
			// frames spawn one star with a chance of 1/2, 1/3 or 1/4, and a delta of 0, as while
			// paused, spawns none. Stars spawn whenever no wave is stamped and during a wave until
			// 5 s after its duration.
			if(Time.deltaTime > 0.05f) { // under 20 frames per second
				Inst3DStars();
				Inst3DStars();
				Inst3DStars();
			} else if(Time.deltaTime <= 0.05f && Time.deltaTime > 0.02f) { // 50
				Inst3DStars();
				Inst3DStars();
			} else if(Time.deltaTime <= 0.02f && Time.deltaTime > 0.01f) { // 100
				Inst3DStars();
			} else if(Time.deltaTime <= 0.01f && Time.deltaTime > 0.002f) { // 500
				if(Random.Range(0, 2) == 0)
					Inst3DStars();
			} else if(Time.deltaTime <= 0.002f && Time.deltaTime > 0.001f) { // 1000
				if(Random.Range(0, 3) == 0)
					Inst3DStars();
			} else if(Time.deltaTime != 0 && Random.Range(0, 4) == 0) { // 2500
				Inst3DStars();
			}
		}

		// pause - does not work on IOS because of popup
		if (Input.GetButtonDown("Pause")) {
			// The Pause button toggles between the two states, which also set Time.timeScale and
			// so freeze Time.time-based timers such as the shield and the title.
			if (gameIsPaused) {
				ResumeGame();
			} else {
				PauseGame();
			}
		}

		// switched from touch to tilt control from game menu - recalibrate
		if(settingsTiltWasEnabled) {
			// OnGUI raises settingsTiltWasEnabled when tilt is switched on or a recalibration is
			// requested; restarting the timer here and setting settingsTiltOriginal to true makes
			// that happen once per request.
			calibratedHorizontalTimer = Time.time;
			settingsTiltWasEnabled = false;
			settingsTiltOriginal = true;
		}

		// get new calibrated position after some seconds
		if (settingsTilt && calibratedHorizontal == false && Time.time > (calibratedHorizontalTimer + 3)) {
			// Three seconds after the timer starts, the current accelerometer reading becomes the
			// neutral position for tilt control.
			calibratedHorizontal = true;

			orientationDeltaX = -Input.acceleration.y;
			orientationDeltaZ = Input.acceleration.x;
		}
	}

	/// <summary>
	/// Spawns one wave object whose X range, height, depth, rotation, prefab and scale depend on
	/// asteroidRain, with 0 using the default centered range, and stamps asteroidLastInst so Update
	/// can space the next spawn.
	/// </summary>
	public virtual void InstAsteroid() {
		// random horizontal spawn 
		float asteroidStart;
		float asteroidEnd;
		float asteroidX;
		float asteroidY = optimalYHeightForObjects;
		float asteroidZ = 9f;
		int asteroidRotationX = 0;
		int asteroidRotationZ;
		int asteroidRotationY;
		GameObject asteroidPrefab = null;

		asteroidRotationZ = Random.Range(0, 180);
		// Pattern 4 spawns in a range shifted right (-7 to 17 wide, -2 to 12 portrait) with Y
		// rotation 30, and pattern 6 mirrors it (-17 to 7, -12 to 2) with -30.
		if(asteroidRain == 4) { // from left to right
			if(screenOrientationIsWide) {
				asteroidStart = -7;
				asteroidEnd = 17;
			} else {
				asteroidStart = -2;
				asteroidEnd = 12;
			}
			asteroidRotationY = 30;
		} else if(asteroidRain == 6) { // from right to left
			if(screenOrientationIsWide) {
				asteroidStart = -17;
				asteroidEnd = 7;
			} else {
				asteroidStart = -12;
				asteroidEnd = 2;
			}
			asteroidRotationY = -30;
		} else {
			if(screenOrientationIsWide) {
				asteroidStart = -8.5f;
				asteroidEnd = 8.5f;
			} else {
				asteroidStart = -3.2f;
				asteroidEnd = 3.2f;
			}

			// perspective from side - use global asteroid rotation same as for camera
			if(asteroidRain == 5) {
				// Pattern 5 spawns at Y -10, below the play plane, at a random depth, with a
				// rotation from the same angle that turns the level 11 star layers; pattern 7
				// moves the spawn to Z -8.
				asteroidY = -10;
				asteroidZ = Random.Range(asteroidZMin, asteroidZMax); // get Z down screen not too close
				asteroidRotationZ = 180;
				asteroidRotationX = PlayerMovement.unexpectedAsteroidsRotationAngle - 90;
			} else if(asteroidRain == 7) {
				asteroidZ = -8;
			}

			asteroidRotationY = 0;
		}

		// Pattern 3 uses the metal prefab; pattern 7 leaves the prefab unset because it spawns
		// enemies instead.
		if(asteroidRain == 3)
			asteroidPrefab = asteroidMetal;
		else if(asteroidRain != 7) // level 7 is invasion of enemies
			asteroidPrefab = asteroid;

		asteroidX = Random.Range(asteroidStart, asteroidEnd);

		// in the first asteroid level occasionally spawn an enemy next to the asteroid
		if(asteroidRain == 1) {
			// The escort enemy goes 0.7 units closer to the center than the asteroid, for example
			// at 2.3 for an asteroid at X 3 and at -2.3 for one at -3. Random.Range(0, 10) < 2
			// gives it a 20% chance, and Random.Range(0, 2) picks enemies[0] or enemies[1].
			float tempXCoordinate;
			if(asteroidX < 0)
				tempXCoordinate = asteroidX + 0.7f;
			else
				tempXCoordinate = asteroidX - 0.7f;

			if(Random.Range(0, 10) < 2) {
				Instantiate(enemies[Random.Range(0, 2)], new Vector3(tempXCoordinate, asteroidY, asteroidZ), enemiesRotationVector);
			}
		}

		// In pattern 7 a roll of 0 out of 0 to 9 (10%) spawns enemies[2], otherwise enemies[0] or
		// enemies[1], all with the opposite rotation.
		if(asteroidRain == 7) { // invasion of the enemies
			if(Random.Range(0, 10) < 1) // 10% probability boss
				Instantiate(enemies[2], new Vector3(asteroidX, asteroidY, asteroidZ), enemiesOppositeRotationVector);
			else
				Instantiate(enemies[Random.Range(0, 2)], new Vector3(asteroidX, asteroidY, asteroidZ), enemiesOppositeRotationVector);
		} else {
			GameObject asteroid = (GameObject) Instantiate(asteroidPrefab, new Vector3(asteroidX, asteroidY, asteroidZ), Quaternion.Euler(asteroidRotationX, asteroidRotationY, asteroidRotationZ));

			// Metal rocks get a scale of 0.05 to 0.13, all others 0.02 to 0.05.
			if(asteroidRain == 3) { // metal asteroids small
				asteroid.transform.localScale = Vector3.one * Random.Range(0.05f, 0.13f); // metal asteroid
			} else {
				asteroid.transform.localScale = Vector3.one * Random.Range(0.02f, 0.05f); // random scale for asteroids
			}
		}

		asteroidLastInst = Time.time;
	}

	/// <summary>
	/// Spawns one star below the play area at Y -20, at a random X (±30 wide, ±10 portrait) and Z
	/// from -10 to 25, rotated by the angle that tilts the level 11 star layers, at scale 0.03 to
	/// 0.05.
	/// </summary>
	public virtual void Inst3DStars() {
		float start3dStars;
		if(screenOrientationIsWide)
			start3dStars = Random.Range(-30f, 30f);
		else
			start3dStars = Random.Range(-10f, 10f);

		GameObject star3DClone = (GameObject) Instantiate(star3D, new Vector3(start3dStars, -20, Random.Range(-10f, 25f)), Quaternion.Euler(PlayerMovement.unexpectedAsteroidsRotationAngle - 90, 0, 180));

		star3DClone.transform.localScale = Vector3.one * Random.Range(0.03f, 0.05f);
	}

	/// <summary>
	/// Waits one second of scaled time, then places a new ship at the start position with a 2 s
	/// shield; the flag makes any call made during the wait return at once, so one ship is created
	/// per wait.
	/// </summary>
	public virtual IEnumerator Respawn() {
		// player respawn to create a continuous flow of gameplay - on touch start touch end
		if (!playerIsRespawning) {
			playerIsRespawning = true;
			yield return new WaitForSeconds(1);

			Instantiate(player, playerInitialPosition, Quaternion.Euler(playerRotationX, 0, 0));
			ActivateShield(2);

			playerIsRespawning = false;
		}
	}

	/// <summary>
	/// Enables the shield visual and either starts a timer or, if a shield is already up, extends
	/// it: a 3 s shield raised at t=10 and extended by 2 at t=12 drops after t=15 instead of t=14.
	/// Update hides it once Time.time passes shieldTime + shieldTimeDelta.
	/// </summary>
	public virtual void ActivateShield(int time) {
		GameObject.Find("InvinceShield").renderer.enabled = true;

		if(!shieldIsUp) {
			shieldIsUp = true;
			shieldTime = Time.time;
			shieldTimeDelta = time;
		} else
			shieldTimeDelta += time;
	}

	/// <summary>
	/// Called every 3 s by InvokeRepeating. The random shield level allows one drop and levels 9
	/// and 11 allow up to shieldInstantiatedNbMax. Each allowed call drops a shield with a 15%
	/// chance at integer X -3 to 3 and Z 11.
	/// </summary>
	public virtual void InstantiateShield() {
		if((level == randomShieldLevel && shieldInstantiatedNb == 0) || ((level == 9 || level == 11) && shieldInstantiatedNb < shieldInstantiatedNbMax)) { // one shield per level
			// corner shields cause blur in Perspective camera
			if(Random.Range(0, 100) < 15) {
				Instantiate(shieldPrefab, new Vector3(Random.Range(-3, 4), optimalYHeightForObjects, 11), Quaternion.identity);
				shieldInstantiatedNb++;
			}
		}
	}

	/// <summary>
	/// Drops a power-up with the given percent chance: Random.Range(0, 100) yields 0 to 99, so
	/// probability 25 succeeds on 25 of the 100 values, 0 never and 100 or more always. The X shift
	/// changes only this method's copy of the Vector3.
	/// </summary>
	public virtual void Drop(Vector3 transformPosition, int probability) {
		transformPosition.x += 1.4f; // because of Layer Y 1.5 added in Menu white space around block, done since snapping is used in power ups instantiation
		if(Random.Range(0, 100) < probability)
			Instantiate(powerUpPrefab, new Vector3(transformPosition.x, 1.3f, transformPosition.z), Quaternion.identity);
	}

	/// <summary>
	/// Time.timeScale 0 freezes Time.time and WaitForSeconds, so level delays and Respawn stall
	/// until ResumeGame, while OnGUI keeps drawing the menus.
	/// </summary>
	public virtual void PauseGame() {
		gameIsPaused = true;
		Time.timeScale = 0;
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}

	public virtual void ResumeGame() {
		gameIsPaused = false;
		Time.timeScale = 1;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	/// <summary>
	/// restartAfterWin is static, so LevelEnd in the reloaded scene sees it and draws levels at
	/// random; after a loss or with the setting off it is cleared and play returns to sequential
	/// order.
	/// </summary>
	public virtual void RestartGame() {
		// random win restart level
		if(isWin && settingsRandomLevels)
			restartAfterWin = true;
		else
			restartAfterWin = false;

		Application.LoadLevel("Game");
	}

	/// <summary>
	/// Returns from either submenu to the main pause popup; the game stays paused.
	/// </summary>
	public virtual void BackToMainMenu() {
		_settingsMenu = false;
		_settingsBkg = false;
	}

	// manage sounds
	public virtual void PlayMusic() {
		// Because it starts only when not already playing, OnGUI can call this every pass while
		// music is on without restarting the track; each start gets a fresh pitch from 0.9 to 1.1.
		if (!gameMusicAudioSource.isPlaying) {
			gameMusicAudioSource.pitch = Random.Range(randomPitchMinLess, randomPitchMaxLess);
			gameMusicAudioSource.Play();
		}
	}

	/// <summary>
	/// Also called on every settings-menu pass while music is off.
	/// </summary>
	public virtual void StopMusic() {
		if (gameMusicAudioSource.isPlaying)
			gameMusicAudioSource.Stop();
	}

	/// <summary>
	/// Plays one of three effects by key. Each effect prefab is instantiated once and its
	/// AudioSource cached, so repeated calls only set the pitch and restart the sound. pitchType 0
	/// picks a pitch from 0.8 to 1.2, any other value from 0.9 to 1.1.
	/// </summary>
	public virtual void PlaySound(string soundType, int pitchType) {
		switch (soundType) {
		case "playerFire":
			if (playerFireSoundInstantiated == false) {
				Instantiate(playerFireSound, myTransform.position, myTransform.rotation);
				playerFireSoundAudioSource = (AudioSource) playerFireSound.GetComponent(typeof(AudioSource));
				playerFireSoundInstantiated = true;
			}
			playSoundAudioSource = playerFireSoundAudioSource;
			break;
		case "enemyFire":
			if (enemyFireSoundInstantiated == false) {
				Instantiate(enemyFireSound, myTransform.position, myTransform.rotation);
				enemyFireSoundAudioSource = (AudioSource) enemyFireSound.GetComponent(typeof(AudioSource));
				enemyFireSoundInstantiated = true;
			}
			playSoundAudioSource = enemyFireSoundAudioSource;
			break;
		case "enemyRocket":
			if (enemyRocketSoundInstantiated == false) {
				Instantiate(enemyRocketSound, myTransform.position, myTransform.rotation);
				enemyRocketSoundAudioSource = (AudioSource) enemyRocketSound.GetComponent(typeof(AudioSource));
				enemyRocketSoundInstantiated = true;
			}
			playSoundAudioSource = enemyRocketSoundAudioSource;
			break;
		}

		// randomize which effect version to play
		if (pitchType != 0) {
			playSoundAudioSource.pitch = Random.Range(randomPitchMinLess,randomPitchMaxLess);
		} else {
			playSoundAudioSource.pitch = Random.Range(randomPitchMin,randomPitchMax);
		}
		playSoundAudioSource.Play();
	}

	// shake the camera on ship to enemy collision
	// pass parameters for different explosion shakes
	public virtual IEnumerator CameraShake(
		int numberOfShakes,
		float shakeDistance,
		float shakeSpeed,
		float decreasePercentage,
		bool bigShake,
		bool vibrate
	) {

		// Vibration is skipped on level 1 and when either flag is off; the shake itself still
		// runs.
		if(level != 1)
			if(vibrate && settingsVibrate)
				Handheld.Vibrate();

		// Each shake is one sine period: timer is elapsed time times shakeSpeed, and once it
		// passes 2π the period ends, timing restarts and the amplitude is multiplied by
		// decreasePercentage. Example: speed 20, distance 0.4, factor 0.5 and 3 shakes give
		// periods of about 0.31 s with amplitudes 0.4, 0.2 and 0.1. Zero or fewer shakes skip the
		// loop.
		float hitTime = Time.time;
		Vector3 originalPosition = mainCamera.transform.localPosition;
		int randomValue = Random.Range(0, 2);

		while(numberOfShakes > 0) {
			float timer  = (Time.time - hitTime) * shakeSpeed;
			float shakeValue = Mathf.Sin(timer) * shakeDistance;

			// A big shake offsets all three axes by the same value; otherwise one axis, X or Z, is
			// chosen once per call and only it moves.
			if(bigShake)
				mainCamera.transform.localPosition = originalPosition + new Vector3(shakeValue, shakeValue, shakeValue);
			else {
				if(randomValue != 0)
					mainCamera.transform.localPosition = new Vector3(originalPosition.x + shakeValue, mainCamera.transform.localPosition.y, mainCamera.transform.localPosition.z);
				else
					mainCamera.transform.localPosition = new Vector3(mainCamera.transform.localPosition.x, mainCamera.transform.localPosition.y, originalPosition.z + shakeValue);
			}

			// 1 shake performed
			if(timer > 6.28318548202515f) {
				hitTime = Time.time;
				shakeDistance = shakeDistance*decreasePercentage; // decrease camera shake
				numberOfShakes--;
			} 			

			yield return null;
		}

		// Restores the position saved at the start so the camera ends where it began.
		mainCamera.transform.localPosition = originalPosition;

	} // end CameraShake

	// screen orientation
	public virtual void UpdateScreenOrientation() {
		// Portrait takes precedence over landscape, which takes precedence over auto. The forced
		// orientation is not applied while the device is in the other variant of it
		// (PortraitUpsideDown or LandscapeRight), so a flip such as level 10's is kept. With no
		// option set nothing changes.
		if(settingsScreenOrientationPortrait && Screen.orientation != ScreenOrientation.PortraitUpsideDown)
			Screen.orientation = ScreenOrientation.Portrait;
		else if (settingsScreenOrientationLandscape && Screen.orientation != ScreenOrientation.LandscapeRight)
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		else if (settingsScreenOrientationAuto)
			Screen.orientation = ScreenOrientation.AutoRotation;
	}

	// wide or portrait screen orientation - to scale perspective pictures to cover the area
	public virtual void UpdateCameraEffects() {
			// portrait and orthographic - problem is that objects are less in the camera because of rotation
			if(screenOrientationIsWide == false && (Camera.main.orthographic == true)) {
				// Portrait switches to a perspective camera with the large background scale, and
				// wide switches to orthographic with the small one except on level 11; testing the
				// current mode first makes each switch happen once.
				Camera.main.orthographic = false;
				backgrounds.transform.localScale = bkgScaleVectorPerspective;
			// wide
			} else if (screenOrientationIsWide == true && level != 11 && Camera.main.orthographic == false) {
				Camera.main.orthographic = true;
				backgrounds.transform.localScale = bkgScaleVectorOrthographic;
			}
			if(screenOrientationIsWide == true)
				howFarToGoBkg = -10;
			else
				howFarToGoBkg = -21; // because of perspective - can't set far because not covered

			// When the target height changes, moveBckSlowly starts a Slerp that covers a
			// Time.deltaTime share of the remaining distance each frame, so the background eases
			// into place.
			if(howFarToGoBkg != howFarToGoBkgOriginal) {
				howFarToGoBkgOriginal = howFarToGoBkg;
				moveBckSlowly = true;
			}

			if(moveBckSlowly)
				if(backgrounds.transform.position.y != howFarToGoBkg)
					backgrounds.transform.position = Vector3.Slerp(backgrounds.transform.position, new Vector3(0, howFarToGoBkg, 0), Time.deltaTime);
				else
					moveBckSlowly = false;

			// asteroids 3D create "overwaterfall effect" with water decreasing perspective - normal in level (starting when player is at 30% of player damage)
			// use far background to not get trash when turning occurs
			if(level == 11) {

				// Level 11 uses a perspective camera in both orientations, with scale (6.156,
				// 4.56, 4.56) when wide and the normal perspective scale in portrait; the close
				// and mid layers turn toward the PlayerMovement angle, and on other levels they
				// ease back to no rotation.
				Vector3 tempScale;
				tempScale = new Vector3(4.56f * bkgScaleVectorXFactor, 4.56f, 4.56f); // scale to rotate
				if(Camera.main.orthographic == true) {
					Camera.main.orthographic = false;
					backgrounds.transform.localScale = tempScale;
				}

				// don't change for close background
				if(screenOrientationIsWide) {
					if(backgrounds.transform.localScale != tempScale)
	                	backgrounds.transform.localScale = tempScale;
				} else {
					if(backgrounds.transform.localScale != bkgScaleVectorPerspective)
						backgrounds.transform.localScale = bkgScaleVectorPerspective;
				}
				backgroundStarsClose.transform.rotation = Quaternion.Slerp(backgroundStarsClose.transform.rotation, Quaternion.Euler(PlayerMovement.unexpectedAsteroidsRotationAngle, 0, 0), Time.deltaTime);
				backgroundStarsMid.transform.rotation = Quaternion.Slerp(backgroundStarsMid.transform.rotation, Quaternion.Euler(PlayerMovement.unexpectedAsteroidsRotationAngle, 0, 0), Time.deltaTime);
			} else {
				backgroundStarsClose.transform.rotation = Quaternion.Slerp(backgroundStarsClose.transform.rotation, Quaternion.identity, Time.deltaTime);
				backgroundStarsMid.transform.rotation = Quaternion.Slerp(backgroundStarsMid.transform.rotation, Quaternion.identity, Time.deltaTime);
			}
	}

	/// <summary>
	/// Builds a 6-column by 4-row table of spawn points, spawnGrid[column][row], for LevelEnd's
	/// enemy waves. Wide mode starts at X -5 with 2 units between columns (-5 to 5); portrait
	/// starts at -2.5 with 1 unit (-2.5 to 2.5). Rows sit at Z 12, 10.8, 9.6 and 8.4, all moved 7
	/// lower with movement 2, or with a 20% chance with movement 5 or 6.
	/// </summary>
	public virtual void PopulateSpawnGrid() {
		if(randomMovement == 2 || ((randomMovement == 5 || randomMovement == 6) && Random.Range(0, 10) < 2)) // for TriangleTopic to not be blocked from start (y height difference)
			spawnGridRndHeightDifference = 7; // random height panic wave
		else
			spawnGridRndHeightDifference = 0; // random height panic wave

		firstEnemyCoordinates = new Vector3(-5, optimalYHeightForObjects, 12);
		if(screenOrientationIsWide) {
			horizontalDistanceBetweenEnemies = 2;
			wideSpawnGridUsed = true;
		} else {
			firstEnemyCoordinates += new Vector3(firstEnemyXCoordinateWideDifference, 0, 0);
			horizontalDistanceBetweenEnemies = 1; // closer enemy spawning on portrait screen
			wideSpawnGridUsed = false;
		}

		// Each column is a UnityScript Array holding Vector3 values as objects, so LevelEnd casts
		// each entry back to Vector3.
		spawnGrid = new Array[6];

		// create 2d array by columns (vertical)
		spawnGrid[0] = new Array();
		spawnGrid[0].Push(new Vector3(firstEnemyCoordinates.x, firstEnemyCoordinates.y, firstEnemyCoordinates.z - spawnGridRndHeightDifference));
		spawnGrid[0].Push(new Vector3(firstEnemyCoordinates.x, firstEnemyCoordinates.y, firstEnemyCoordinates.z - verticalDistanceBetweenEnemies - spawnGridRndHeightDifference));
		spawnGrid[0].Push(new Vector3(firstEnemyCoordinates.x, firstEnemyCoordinates.y, firstEnemyCoordinates.z - verticalDistanceBetweenEnemies * 2 - spawnGridRndHeightDifference));
		spawnGrid[0].Push(new Vector3(firstEnemyCoordinates.x, firstEnemyCoordinates.y, firstEnemyCoordinates.z - verticalDistanceBetweenEnemies * 3 - spawnGridRndHeightDifference));

		spawnGrid[1] = new Array();
		spawnGrid[1].Push(new Vector3(firstEnemyCoordinates.x + horizontalDistanceBetweenEnemies, firstEnemyCoordinates.y, firstEnemyCoordinates.z - spawnGridRndHeightDifference));
		spawnGrid[1].Push(new Vector3(firstEnemyCoordinates.x + horizontalDistanceBetweenEnemies, firstEnemyCoordinates.y, firstEnemyCoordinates.z - verticalDistanceBetweenEnemies - spawnGridRndHeightDifference));
		spawnGrid[1].Push(new Vector3(firstEnemyCoordinates.x + horizontalDistanceBetweenEnemies, firstEnemyCoordinates.y, firstEnemyCoordinates.z - verticalDistanceBetweenEnemies * 2 - spawnGridRndHeightDifference));
		spawnGrid[1].Push(new Vector3(firstEnemyCoordinates.x + horizontalDistanceBetweenEnemies, firstEnemyCoordinates.y, firstEnemyCoordinates.z - verticalDistanceBetweenEnemies * 3 - spawnGridRndHeightDifference));

		spawnGrid[2] = new Array();
		spawnGrid[2].Push(new Vector3(firstEnemyCoordinates.x + horizontalDistanceBetweenEnemies * 2, firstEnemyCoordinates.y, firstEnemyCoordinates.z - spawnGridRndHeightDifference));
		spawnGrid[2].Push(new Vector3(firstEnemyCoordinates.x + horizontalDistanceBetweenEnemies * 2, firstEnemyCoordinates.y, firstEnemyCoordinates.z - verticalDistanceBetweenEnemies - spawnGridRndHeightDifference));
		spawnGrid[2].Push(new Vector3(firstEnemyCoordinates.x + horizontalDistanceBetweenEnemies * 2, firstEnemyCoordinates.y, firstEnemyCoordinates.z - verticalDistanceBetweenEnemies * 2 - spawnGridRndHeightDifference));
		spawnGrid[2].Push(new Vector3(firstEnemyCoordinates.x + horizontalDistanceBetweenEnemies * 2, firstEnemyCoordinates.y, firstEnemyCoordinates.z - verticalDistanceBetweenEnemies * 3 - spawnGridRndHeightDifference));

		spawnGrid[3] = new Array();
		spawnGrid[3].Push(new Vector3(firstEnemyCoordinates.x + horizontalDistanceBetweenEnemies * 3, firstEnemyCoordinates.y, firstEnemyCoordinates.z - spawnGridRndHeightDifference));
		spawnGrid[3].Push(new Vector3(firstEnemyCoordinates.x + horizontalDistanceBetweenEnemies * 3, firstEnemyCoordinates.y, firstEnemyCoordinates.z - verticalDistanceBetweenEnemies - spawnGridRndHeightDifference));
		spawnGrid[3].Push(new Vector3(firstEnemyCoordinates.x + horizontalDistanceBetweenEnemies * 3, firstEnemyCoordinates.y, firstEnemyCoordinates.z - verticalDistanceBetweenEnemies * 2 - spawnGridRndHeightDifference));
		spawnGrid[3].Push(new Vector3(firstEnemyCoordinates.x + horizontalDistanceBetweenEnemies * 3, firstEnemyCoordinates.y, firstEnemyCoordinates.z - verticalDistanceBetweenEnemies * 3 - spawnGridRndHeightDifference));

		spawnGrid[4] = new Array();
		spawnGrid[4].Push(new Vector3(firstEnemyCoordinates.x + horizontalDistanceBetweenEnemies * 4, firstEnemyCoordinates.y, firstEnemyCoordinates.z - spawnGridRndHeightDifference));
		spawnGrid[4].Push(new Vector3(firstEnemyCoordinates.x + horizontalDistanceBetweenEnemies * 4, firstEnemyCoordinates.y, firstEnemyCoordinates.z - verticalDistanceBetweenEnemies - spawnGridRndHeightDifference));
		spawnGrid[4].Push(new Vector3(firstEnemyCoordinates.x + horizontalDistanceBetweenEnemies * 4, firstEnemyCoordinates.y, firstEnemyCoordinates.z - verticalDistanceBetweenEnemies * 2 - spawnGridRndHeightDifference));
		spawnGrid[4].Push(new Vector3(firstEnemyCoordinates.x + horizontalDistanceBetweenEnemies * 4, firstEnemyCoordinates.y, firstEnemyCoordinates.z - verticalDistanceBetweenEnemies * 3 - spawnGridRndHeightDifference));

		spawnGrid[5] = new Array();
		spawnGrid[5].Push(new Vector3(firstEnemyCoordinates.x + horizontalDistanceBetweenEnemies * 5, firstEnemyCoordinates.y, firstEnemyCoordinates.z - spawnGridRndHeightDifference));
		spawnGrid[5].Push(new Vector3(firstEnemyCoordinates.x + horizontalDistanceBetweenEnemies * 5, firstEnemyCoordinates.y, firstEnemyCoordinates.z - verticalDistanceBetweenEnemies - spawnGridRndHeightDifference));
		spawnGrid[5].Push(new Vector3(firstEnemyCoordinates.x + horizontalDistanceBetweenEnemies * 5, firstEnemyCoordinates.y, firstEnemyCoordinates.z - verticalDistanceBetweenEnemies * 2 - spawnGridRndHeightDifference));
		spawnGrid[5].Push(new Vector3(firstEnemyCoordinates.x + horizontalDistanceBetweenEnemies * 5, firstEnemyCoordinates.y, firstEnemyCoordinates.z - verticalDistanceBetweenEnemies * 3 - spawnGridRndHeightDifference));
	}

	/// <summary>
	/// OnGUI can run several times a frame; each pass redraws the score and lives and then, by
	/// state, the end popup, level title, pause screens or calibration notice, and the menus write
	/// settings straight back to statics and PlayerPrefs.
	/// </summary>
	public virtual void OnGUI() {
		// game
		GUI.skin = guiSkin;
		GUIStyle guiStyle = GUI.skin.GetStyle("Label");
		guiStyle.alignment = TextAnchor.UpperLeft;
// START score and lives
		GUI.Label(new Rect(30, 20, 200, 100), score.ToString());
		guiStyle.alignment = TextAnchor.MiddleCenter;
		// lives indexes guiLivesTextures directly; negative lives draw nothing.
		if(lives >= 0) {
			GUI.DrawTexture(new Rect(screenWidth - 150, 7, 120, 62), guiLivesTextures[lives]);
		}
// END score and lives

		if ((settingsTilt && calibratedHorizontal) || !settingsTilt) {

			// game is over
			if(gameOver) {
				int linesPlus = 100;
				// Centers a 400-pixel block above the reserved strip, for example (800 - 400 - 75)
				// / 2 = 162 on an 800-pixel screen, and clamps to 0 on short screens.
				int popupTop = (int)((screenHeight - 400 - maxPopupHeight) / 2);
				if(popupTop < 0)
					popupTop = 0;

				// only display high score if game is over to not give hint for difficult levels!
				if(score > highScore) { // set highscore
					// Runs on each pass during game over but writes only when the score is higher,
					// saving the streak reached with it.
					highScore = score;
					highScoreGamesCompleted = gamesCompleted;
					PlayerPrefs.SetInt("highScore", highScore);
					PlayerPrefs.SetInt("gamesCompleted", gamesCompleted);
				}

				// A win shows the result, the best score with its streak and a restart button
				// below them; a loss shows only a centered restart button. Neither button appears
				// while paused.
				if (isWin) {
					GUI.Label(new Rect(0, popupTop, screenWidth, 100), "You Win!");
					GUI.Label(new Rect(0, popupTop + 40, screenWidth, 100), "High Score: " + highScore + " (" + highScoreGamesCompleted + ")");
					GUI.Label(new Rect(0, popupTop + 80, screenWidth, 100), "GAMES COMPLETED: " + gamesCompleted);
					if (gameIsPaused == false) {
						if(GUI.Button(new Rect(screenWidth / 2 - 150, popupTop + 190, 300, linesPlus), "Restart")) {
							RestartGame();
						}
					}
				}

				if (gameIsPaused == false && isWin == false) {
					if(GUI.Button(new Rect(screenWidth / 2 - 150, (screenHeight - linesPlus) / 2, 300, linesPlus), "Restart")) {
						RestartGame();
					}
				}

				if(isWin && settingsRandomLevels)
					GUI.Label(new Rect(0, popupTop + linesPlus + 200, screenWidth, 100), "After restart, levels will load randomly!");

			} else if(levelLabelShow) {
				// popup level start with increased font size
				switch (level) {
				// Titles are keyed by level number; level 0 and anything past 14 show none.
				case 1:
					GUI.Label(new Rect(0, 0, screenWidth, screenHeight), "Training Level");
					break;
				case 2:
					GUI.Label(new Rect(0, 0, screenWidth, screenHeight), "Few Enemies");
					break;
				case 3:
					GUI.Label(new Rect(0, 0, screenWidth, screenHeight), "Enemies Again");
					break;
				case 4:
					GUI.Label(new Rect(0, 0, screenWidth, screenHeight), "Some More Enemies");
					break;
				case 5:
					GUI.Label(new Rect(0, 0, screenWidth, screenHeight), "Asteroid Rain");
					break;
				case 6:
					GUI.Label(new Rect(0, 0, screenWidth, screenHeight), "More Enemies");
					break;
				case 7:
					GUI.Label(new Rect(0, 0, screenWidth, screenHeight), "Destroy The Invaders");
					break;
				case 8:
					GUI.Label(new Rect(0, 0, screenWidth, screenHeight), "A Lot More Enemies");
					break;
				case 9:
					GUI.Label(new Rect(0, 0, screenWidth, screenHeight), "Indistructible Asteroids");
					break;
				case 10:
					GUI.Label(new Rect(0, 0, screenWidth, screenHeight), "Another Asteroid Rain");
					break;
				case 11:
					GUI.Label(new Rect(0, 0, screenWidth, screenHeight), "Asteroids 3D");
					break;
				case 12:
					GUI.Label(new Rect(0, 0, screenWidth, screenHeight), "Last Asteroid Rain");
					break;
				case 13:
					GUI.Label(new Rect(0, 0, screenWidth, screenHeight), "Enemies From Behind");
					break;
				case 14: // totalLevelsNb
					GUI.Label(new Rect(0, 0, screenWidth, screenHeight), "Watch Out For The Boss");
					break;
				}
			} else if(screenOrientationChangeLabelShow) {
				GUI.Label(new Rect(0, 0, screenWidth, screenHeight), "Changing Screen Orientation..");
			}

			// This notice stays on for all of level 1, alongside any other popup.
			if(level == 1)
				GUI.Label(new Rect((screenWidth / 2) - 185, 0, 370, 30), "You can't really die during Training Level", "xirod9");

		}

		// settings menu
		int iPosition;
		string boolText;
		int currentSettingsMenu;
		int maxSettingsMenuHeight;
		int maxSettingsMenuWidth;
		// While paused exactly one screen is drawn, settings, background choice or the main pause
		// popup; otherwise the calibration handling below runs.
		if(gameIsPaused) {
			if(_settingsMenu == true) { // settings

				// scroll init and layout display
				maxSettingsMenuWidth = 435;
				// The panel is 435 by 500 but shrinks to the screen minus 20 pixels, measured
				// above the reserved strip; on a 480 by 320 screen the height becomes 320 - 75 -
				// 20 = 225. The content keeps the unclamped size less 30 wide and less the button
				// height plus 20 high, 405 by 440 with 40-pixel buttons, so small screens scroll.
				_settingsMenuWidth = maxSettingsMenuWidth;
				if(maxSettingsMenuWidth > screenWidth)
					_settingsMenuWidth = (int)screenWidth - 20;

				maxSettingsMenuHeight = 500;
				_settingsMenuHeight = maxSettingsMenuHeight;
				if(maxSettingsMenuHeight > screenHeight - maxPopupHeight)
					_settingsMenuHeight = (int)(screenHeight - maxPopupHeight) - 20;

				_settingsMenuLeft = (screenWidth - _settingsMenuWidth) / 2 + 5;
				_settingsMenuTop = ((screenHeight - _settingsMenuHeight) - maxPopupHeight) / 2;

				maxSettingsMenuWidth -= 30;
				maxSettingsMenuHeight -= (_buttonHeight + 20); // + 20 for spacing and not cutting it off

				GUI.Box(new Rect(_settingsMenuLeft - 5, _settingsMenuTop, _settingsMenuWidth, _settingsMenuHeight), string.Empty);
				settingsScrollPosition = GUI.BeginScrollView(new Rect(_settingsMenuLeft, _settingsMenuTop, _settingsMenuWidth - 5, _settingsMenuHeight - (_buttonHeight + 20)), settingsScrollPosition, new Rect(_settingsMenuLeft, _settingsMenuTop, maxSettingsMenuWidth, maxSettingsMenuHeight));

				// enable dragging scrollbar
				if (Input.touchCount > 0) {
					// A moving first touch adds its delta to the scroll offset so the panel can be
					// dragged on touch screens.
					if(Input.GetTouch(0).phase == TouchPhase.Moved) {
						settingsScrollPosition.x += Input.GetTouch(0).deltaPosition.x;
						settingsScrollPosition.y += Input.GetTouch(0).deltaPosition.y;
					}
				}

				// Rows are spaced button height + 3 apart from an offset of 10 for the first row
				// and 20 for the others; with 40-pixel buttons row 1 starts 20 + 43 = 63 below the
				// panel top.
				currentSettingsMenu = 10;

				iPosition = 0;
				_tempTop = _settingsMenuTop + currentSettingsMenu + (iPosition * (_buttonHeight + 3));
				GUI.Label(new Rect(_settingsMenuLeft, _tempTop, 300, _buttonHeight), "Screen Orientation:", "xirod16");
				settingsScreenOrientationPortrait = GUI.Toggle(new Rect(_settingsMenuLeft + 5, _tempTop + 30, 130, 20), settingsScreenOrientationPortrait, "Portrait");
				settingsScreenOrientationLandscape = GUI.Toggle(new Rect(_settingsMenuLeft + 150, _tempTop + 30, 160, 20), settingsScreenOrientationLandscape, "Landscape");
				settingsScreenOrientationAuto = GUI.Toggle(new Rect(_settingsMenuLeft + 330, _tempTop + 30, 90, 20), settingsScreenOrientationAuto, "Auto");
				// The three orientation toggles act as a radio group. A toggle that is on while
				// its saved value is still 0 was just ticked, so the other two are cleared;
				// ticking Portrait while Landscape is saved clears Landscape and Auto. Values are
				// saved later in the same pass, so afterwards saved and current values agree.
				if(settingsScreenOrientationPortrait && PlayerPrefs.GetInt("settingsScreenOrientationPortrait") == 0) {
					settingsScreenOrientationLandscape = settingsScreenOrientationAuto = false;
				} else if(settingsScreenOrientationLandscape && PlayerPrefs.GetInt("settingsScreenOrientationLandscape") == 0) {
					settingsScreenOrientationPortrait = settingsScreenOrientationAuto = false;
				} else if(settingsScreenOrientationAuto && PlayerPrefs.GetInt("settingsScreenOrientationAuto") == 0) {
					settingsScreenOrientationPortrait = settingsScreenOrientationLandscape = false;
				}
				currentSettingsMenu = 20;
				// Reapplied on every pass so the orientation follows the toggles at once.
				UpdateScreenOrientation();

				iPosition = 1;
				_tempTop = _settingsMenuTop + currentSettingsMenu + (iPosition * (_buttonHeight + 3));
				GUI.Label(new Rect(_settingsMenuLeft, _tempTop, 240, _buttonHeight), "Move ship using:", "xirod16");
				// On Android at least one of Tilt and Drag stays on: if both are off before Drag
				// is drawn, Drag is turned on, and if the player unticks both, Tilt comes back on.
				// Both may be on together. Other platforms show only the Mouse toggle.
				if(Application.platform == RuntimePlatform.Android) {
					settingsTilt = GUI.Toggle(new Rect(_settingsMenuLeft + 250, _tempTop + 10, 80, _buttonHeight), settingsTilt, "Tilt");
					if(settingsTilt == false && settingsDrag == false)
						settingsDrag = true;
					settingsDrag = GUI.Toggle(new Rect(_settingsMenuLeft + 330, _tempTop + 10, 80, _buttonHeight), settingsDrag, "Drag");
					if(settingsTilt == false && settingsDrag == false)
						settingsTilt = true;
				} else {
					settingsMouse = GUI.Toggle(new Rect(_settingsMenuLeft + 250, _tempTop + 10, 100, _buttonHeight), settingsMouse, "Mouse");
				}

				iPosition = 2;
				_tempTop = _settingsMenuTop + currentSettingsMenu + (iPosition * (_buttonHeight + 3));
				GUI.Label(new Rect(_settingsMenuLeft, _tempTop, 310, _buttonHeight), "Play Training Level:", "xirod16");
				// Each Yes/No label is computed from the value before this pass's toggle, so a
				// click shows its new label on the next pass.
				boolText = !settingsTrainingLevel ? "No" : "Yes";
				settingsTrainingLevel = GUI.Toggle(new Rect(_settingsMenuLeft + 320, _tempTop + 10, 100, _buttonHeight), settingsTrainingLevel, boolText);

				iPosition = 3;
				_tempTop = _settingsMenuTop + currentSettingsMenu + (iPosition * (_buttonHeight + 3));
				GUI.Label(new Rect(_settingsMenuLeft, _tempTop, 340, _buttonHeight), "Reset Ship Calibration:", "xirod16");
				boolText = !settingsResetCalibration ? "No" : "Yes";
				settingsResetCalibration = GUI.Toggle(new Rect(_settingsMenuLeft + 350, _tempTop + 10, 100, _buttonHeight), settingsResetCalibration, boolText);

				iPosition = 4;
				_tempTop = _settingsMenuTop + currentSettingsMenu + (iPosition * (_buttonHeight + 3));
				GUI.Label(new Rect(_settingsMenuLeft, _tempTop, 320, _buttonHeight), "Random Level On Win:", "xirod16");
				boolText = !settingsRandomLevels ? "No" : "Yes";
				settingsRandomLevels = GUI.Toggle(new Rect(_settingsMenuLeft + 330, _tempTop + 10, 100, _buttonHeight), settingsRandomLevels, boolText);

				iPosition = 5;
				_tempTop = _settingsMenuTop + currentSettingsMenu + (iPosition * (_buttonHeight + 3));
				GUI.Label(new Rect(_settingsMenuLeft, _tempTop, 220, _buttonHeight), "Allow Vibrate:", "xirod16");
				boolText = !settingsVibrate ? "No" : "Yes";
				settingsVibrate = GUI.Toggle(new Rect(_settingsMenuLeft + 230, _tempTop + 10, 100, _buttonHeight), settingsVibrate, boolText);

				iPosition = 6;
				_tempTop = _settingsMenuTop + currentSettingsMenu + (iPosition * (_buttonHeight + 3));
				GUI.Label(new Rect(_settingsMenuLeft, _tempTop, 150, _buttonHeight), "Auto Fire:", "xirod16");
				boolText = !settingsAutoFire ? "Off" : "On";
				settingsAutoFire = GUI.Toggle(new Rect(_settingsMenuLeft + 160, _tempTop + 10, 100, _buttonHeight), settingsAutoFire, boolText);

				iPosition = 7;
				_tempTop = _settingsMenuTop + currentSettingsMenu + (iPosition * (_buttonHeight + 3));
				GUI.Label(new Rect(_settingsMenuLeft, _tempTop, 120, _buttonHeight), "Sounds:", "xirod16");
				boolText = !settingsSounds ? "Off" : "On";
				settingsSounds = GUI.Toggle(new Rect(_settingsMenuLeft + 130, _tempTop + 10, 100, _buttonHeight), settingsSounds, boolText);

				iPosition = 8;
				_tempTop = _settingsMenuTop + currentSettingsMenu + (iPosition * (_buttonHeight + 3));
				GUI.Label(new Rect(_settingsMenuLeft, _tempTop, 100, _buttonHeight), "Music:", "xirod16");
				boolText = !settingsMusic ? "Off" : "On";
				settingsMusic = GUI.Toggle(new Rect(_settingsMenuLeft + 110, _tempTop + 10, 100, _buttonHeight), settingsMusic, boolText);
				if(settingsMusic)
					PlayMusic();
				else
					StopMusic();

				iPosition = 9;
				_tempTop = _settingsMenuTop + currentSettingsMenu + (iPosition * (_buttonHeight + 3));
				GUI.Label(new Rect(_settingsMenuLeft, _tempTop, 120, _buttonHeight), "Volume", "xirod16");
				// The slider runs from 0 to 10; the label rounds to one decimal and the listener
				// gets a tenth, so 7.46 shows 7.5 and sets volume 0.746.
				settingsVolume = GUI.HorizontalSlider(new Rect(_settingsMenuLeft + 130, _tempTop + 10, 230, _buttonHeight), settingsVolume, 0, 10);
				GUI.Label(new Rect(_settingsMenuLeft + 365, _tempTop, 50, _buttonHeight), (Mathf.Round(settingsVolume * 10) / 10).ToString(), "xirod16");
				AudioListener.volume = settingsVolume / 10;

				// end scroller
				GUI.EndScrollView();

				// Every setting except the reset request is saved on each pass while this panel is
				// open.
				PlayerPrefs.SetInt("settingsTilt", !settingsTilt ? 0 : 1);
				PlayerPrefs.SetInt("settingsDrag", !settingsDrag ? 0 : 1);
				PlayerPrefs.SetInt("settingsMouse", !settingsMouse ? 0 : 1);
				PlayerPrefs.SetInt("settingsScreenOrientationPortrait", !settingsScreenOrientationPortrait ? 0 : 1);
				PlayerPrefs.SetInt("settingsScreenOrientationLandscape", !settingsScreenOrientationLandscape ? 0 : 1);
				PlayerPrefs.SetInt("settingsScreenOrientationAuto", !settingsScreenOrientationAuto ? 0 : 1);
				PlayerPrefs.SetInt("settingsRandomLevels", !settingsRandomLevels ? 0 : 1);
				PlayerPrefs.SetInt("settingsAutoFire", !settingsAutoFire ? 0 : 1);

				PlayerPrefs.SetInt("settingsSounds", !settingsSounds ? 0 : 1);
				PlayerPrefs.SetInt("settingsMusic", !settingsMusic ? 0 : 1);
				PlayerPrefs.SetFloat("settingsVolume", settingsVolume);
				PlayerPrefs.SetInt("settingsTrainingLevel", !settingsTrainingLevel ? 0 : 1);
				PlayerPrefs.SetInt("settingsVibrate", !settingsVibrate ? 0 : 1);

				// back button - fixed on settings box bottom
				if(GUI.Button(new Rect((screenWidth - _buttonWidth) / 2, (_settingsMenuHeight + screenHeight - maxPopupHeight) / 2 - _buttonHeight - 10, _buttonWidth, _buttonHeight), "Back")) {
					BackToMainMenu();
				}
			} else if(_settingsBkg == true) { // background
				// Same sizing rule as the settings panel, with a 900 by 1000 maximum.
				_settingsBkgWidth = 900;
				if(_settingsBkgWidth > screenWidth)
					_settingsBkgWidth = (int)screenWidth - 20;

				_settingsBkgHeight = 1000;
				if(_settingsBkgHeight > screenHeight - maxPopupHeight)
					_settingsBkgHeight = (int)(screenHeight - maxPopupHeight) - 20;

				_settingsBkgLeft = (screenWidth - _settingsBkgWidth) / 2;
				_settingsBkgTop = ((screenHeight - _settingsBkgHeight) - maxPopupHeight) / 2;

				GUI.Box(new Rect(_settingsBkgLeft, _settingsBkgTop, _settingsBkgWidth, _settingsBkgHeight), string.Empty);

// background background selection grid variables
				int settingsBkgSelItemWidth = 150;
				// Columns hold 150-pixel thumbnails, floor(width / 150) but at least 1, and rows
				// round up: a 460-pixel panel with 7 images gets 3 columns and 3 rows. Grid height
				// is the panel top plus 5 plus 150 per row.
				float selGridXColumns = Mathf.Floor(_settingsBkgWidth / settingsBkgSelItemWidth);
				if(selGridXColumns == 0) {
					selGridXColumns = 1;
				}
				int gridYRows = (int) Mathf.Ceil(settingsBkgSelItems.Length / selGridXColumns);

				int selGridWidth;
				int selGridHeight;

				int settingsBkgTopAndSpace = (int) (_settingsBkgTop + 5);
				selGridWidth = 0;

				selGridHeight = 0;

				// A panel narrower than one thumbnail still gets a full 150-pixel column, which
				// then scrolls sideways.
				if(_settingsBkgWidth < settingsBkgSelItemWidth) {
					selGridWidth = settingsBkgSelItemWidth; // 1 col 150px + space 30 px
				} else {
					selGridWidth = _settingsBkgWidth - 30;
				}

				selGridHeight = settingsBkgTopAndSpace + (gridYRows * settingsBkgSelItemWidth); // 5 - space, rest - max 6 images width 150px in a row
// end background background selection grid variables
				bkgScrollPosition = GUI.BeginScrollView(new Rect(_settingsBkgLeft, _settingsBkgTop, _settingsBkgWidth, _settingsBkgHeight - (_buttonHeight + 60)), bkgScrollPosition, new Rect(_settingsBkgLeft, _settingsBkgTop, selGridWidth, selGridHeight));
				if (Input.touchCount > 0) {
					if(Input.GetTouch(0).phase == TouchPhase.Moved) {
						bkgScrollPosition.x += Input.GetTouch(0).deltaPosition.x;
						bkgScrollPosition.y += Input.GetTouch(0).deltaPosition.y;
					}
				}
				// After a win the randomly shown layer is preselected once.
				if(backgroundFarNbRandom != 0)
					settingsBkgSelItem = backgroundFarNbRandom; // set in background mode to the one generated
				settingsBkgSelItem = GUI.SelectionGrid(new Rect(_settingsBkgLeft, _settingsBkgTop, selGridWidth, selGridHeight), settingsBkgSelItem, settingsBkgSelItems, (int) selGridXColumns);

				// The random layer's object is then hidden and the value cleared, so later passes
				// start from the saved choice; otherwise the saved layer is hidden before the
				// current choice is shown, leaving only the new one visible. Item 0 shows none,
				// and the choice is saved on each pass.
				if(backgroundFarNbRandom != 0) { // found random background

					GameObject.Find("BackgroundStarsFar" + backgroundFarNbRandom).renderer.enabled = false; // get rid of random from display
					backgroundFarNbRandom = 0;

				} else if(PlayerPrefs.GetInt("settingsBkgSelItem") != 0) // get rid of selected before another one is selected
					GameObject.Find("BackgroundStarsFar" + PlayerPrefs.GetInt("settingsBkgSelItem")).renderer.enabled = false;

				// selected
				if(settingsBkgSelItem != 0) // "none" is selected
					GameObject.Find("BackgroundStarsFar" + settingsBkgSelItem).renderer.enabled = true;

				PlayerPrefs.SetInt("settingsBkgSelItem", settingsBkgSelItem);

				GUI.EndScrollView(); // end for background selection

// random background on win
				GUI.Label(new Rect(_settingsBkgLeft, ((_settingsBkgHeight + screenHeight - maxPopupHeight) / 2) - _buttonHeight - 60, 410, 50), "Random Background On Win:", "xirod16");
				boolText = !settingsRandomBkgs ? "No" : "Yes";
				settingsRandomBkgs = GUI.Toggle(new Rect(_settingsBkgLeft + 420, ((_settingsBkgHeight + screenHeight - maxPopupHeight) / 2) - _buttonHeight - 45, 100, _buttonHeight), settingsRandomBkgs, boolText);

				// Saved on each pass; Awake reads it after a win.
				PlayerPrefs.SetInt("settingsRandomBkgs", !settingsRandomBkgs ? 0 : 1);

				// back button - fixed on settings box bottom
				if(GUI.Button(new Rect((screenWidth - _buttonWidth) / 2, ((_settingsBkgHeight + screenHeight - maxPopupHeight) / 2) - _buttonHeight - 10, _buttonWidth, _buttonHeight), "Back")) {
					BackToMainMenu();
				}
				// close background settings
			} else {


				// pause popup
				_nrButtons = 5;
				// Button count and size are set here on every pass of the main popup, and the
				// submenus reuse them; the box is 290 wide and 10 + 5 × 50 = 260 high.
				_buttonWidth = 270; // panel width
				_buttonHeight = 40;

				_menuWidth = (_buttonWidth + 20); // box width
				_menuHeight = 10 + _nrButtons * (_buttonHeight + 10);
				_menuLeft = (screenWidth - _menuWidth) / 2;
				// can have menu top positioned above player if needed
				_menuTop = ((screenHeight - _menuHeight) - maxPopupHeight) / 2;

				GUI.Box(new Rect(_menuLeft, _menuTop, _menuWidth, _menuHeight), string.Empty);

				if(GUI.Button(new Rect(_menuLeft + 10, _menuTop + 10 + (0 * (_buttonHeight + 10)), _buttonWidth, _buttonHeight), "Resume"))
					ResumeGame();
				// ResumeGame runs first so Time.timeScale is back to 1 in the reloaded scene,
				// since timeScale is global and loading a scene does not reset it.
				if(GUI.Button(new Rect(_menuLeft + 10, _menuTop + 10 + (1 * (_buttonHeight + 10)), _buttonWidth, _buttonHeight), "Restart")) {
					ResumeGame();
					RestartGame();
				}
				if(GUI.Button(new Rect(_menuLeft + 10, _menuTop + 10 + (2 * (_buttonHeight + 10)), _buttonWidth, _buttonHeight), "Background"))
					_settingsBkg = true;
				if(GUI.Button(new Rect(_menuLeft + 10, _menuTop + 10 + (3 * (_buttonHeight + 10)), _buttonWidth, _buttonHeight), "Settings"))
					_settingsMenu = true;
				// Application.Quit has no effect in the editor.
				if(GUI.Button(new Rect(_menuLeft + 10, _menuTop + 10 + (4 * (_buttonHeight + 10)), _buttonWidth, _buttonHeight), "Quit"))
					Application.Quit();
			}
		} else {

 			// reset calibration mode if switched during the game
			if((settingsTiltOriginal == false && settingsTilt) || settingsResetCalibration) {
				// Runs once play resumes after tilt was switched on or a reset was ticked; Update
				// restarts the 3 s calibration timer from this flag, and until it ends, waves and
				// level logic wait.
				settingsTiltWasEnabled = true; // tell calibratedHorizontalTimer that it needs to restart
				calibratedHorizontal = false; // start calibration again
			}
			
			// info for player to not move device while calibrating starting position
			if(settingsTilt && calibratedHorizontal == false)
				GUI.Label(new Rect(0, 0, screenWidth, screenHeight - 30), "Hold Still, Calibrating Ship Position..");

			settingsResetCalibration = false; // final - set it back to false after all the code has been executed
		}

		// LOCATION DOES NOT MATTER
		// while shield is active show time until it goes down
		if(shieldIsUp) {
			// The countdown shows the rounded seconds left, shieldTime + shieldTimeDelta -
			// Time.time, near the bottom-right corner, raised by maxPopupHeight on screens 550
			// pixels wide or narrower.
			int shieldPopupWidth = 200;
			int shieldPopupHeight = 100;
			int additionalMaxPopupHeight = 0;

			// switched to portrait orientation on Android (not sure if it happens)
			if(screenWidth <= maxPopupWidth)
				additionalMaxPopupHeight = maxPopupHeight;

			GUI.Label(new Rect(screenWidth - shieldPopupWidth - 10, screenHeight - shieldPopupHeight - additionalMaxPopupHeight, shieldPopupWidth, shieldPopupHeight), "Shield Up: " + Mathf.Round(shieldTime + shieldTimeDelta - Time.time), "xirod9");
		}

		// On desktop builds the cursor shows only in menus and at game over; Android and the
		// Windows editor are left unchanged.
		if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.WindowsEditor) {
			if(gameIsPaused || gameOver)
				Screen.showCursor = true;
			else
				Screen.showCursor = false;
		}

	} // end OnGUI function

	/// <summary>
	/// Started from Update whenever totalEnemies is 0 or less. It proceeds only if the game is not
	/// over and no object tagged Enemy remains, then picks the next level, sets up movement and
	/// grid, waits for the title and starts the wave. A level of 0 or past 14 ends the game as a
	/// win.
	/// </summary>
	public virtual IEnumerator LevelEnd() {
		// load next level in this scene by changing it's number - level numbers instead of images representation
		if (gameOver == false) {
			// check if coroutine is already running, because it executes to the end despite invokation every frame
			Array totalEnemiesArray = GameObject.FindGameObjectsWithTag("Enemy");
			int totalEnemiesArrayNb = totalEnemiesArray.length;

			// Tagged objects are counted as a second check beside totalEnemies, so any leftover
			// enemy makes this pass do nothing and Update retries on the next frame.
			if (totalEnemiesArrayNb == 0) {
				shieldInstantiatedNb = 0;

				// random level on win
				if(restartAfterWin) {
					// Random mode draws from firstLevelNb to 13, since the integer Random.Range
					// excludes totalLevelsNb, and rejects repeats. That range holds 14 -
					// firstLevelNb levels, the same limit checked here, so the redraw loop always
					// finds an unused level. Once all are used the next pass jumps to boss level
					// 14, and the one after sets level 0, which ends the game as a win.
					int randomLevelArrayLength = randomLevelArray.length;
					if(randomLevelArrayLength < totalLevelsNb - firstLevelNb) {
						level = Random.Range(firstLevelNb, totalLevelsNb);
						while(in_array(level, randomLevelArray))
							level = Random.Range(firstLevelNb, totalLevelsNb);

						randomLevelArray[randomLevelArrayLength] = level;

					} else {
						if(level != 0 && level != totalLevelsNb) // not in training/boss level then end game
							level = totalLevelsNb;
						else
							level = 0;

					}

				} else {
					// Sequential mode counts up, so after 14 the value 15 falls to the default win
					// case.
					level++;
				}

				// Enemy levels choose a movement: a draw of 1 gives 5, 2 gives 6, and 0 gives any
				// of 1 to 6, so 5 and 6 each come out with chance 1/3 + 1/18 = 7/18. The boss
				// level picks 5 with chance 1/3 and 6 with 2/3 and skips the grid, since the boss
				// spawns at a fixed point.
				if(level == 2 || level == 3 || level == 4 || level == 6 || level == 7 || level == 8 || level == 14) {
					// spawn grid random movement no repeat - except somewhat easier TriangleTopic and last level Boss
					int tempRandomNb = Random.Range(0, 3); // 33% for each move type
					if(level == 14) { // boss level
						if(tempRandomNb == 1)
							randomMovement = 5;
						else
							randomMovement = 6;
					} else {
						if(tempRandomNb == 1)
							randomMovement = 5;
						else if(tempRandomNb == 2)
							randomMovement = 6;
						else
							randomMovement = Random.Range(1, randomMovementNb + 1);

						// Rebuilt for each enemy level because the height offset depends on the
						// new movement and the layout on the current orientation.
						PopulateSpawnGrid();
					}

				}

				// Every case sets totalEnemies or asteroidRaining before its first wait, which
				// stops Update from starting more coroutines on later frames. Enemy levels wait 2
				// s, show the title and spawn 3 s later; asteroid levels wait 4 s, show the title
				// and set the pattern 3 s later.
				switch (level) {
				case 1: // training level
					asteroidRaining = true;
					yield return new WaitForSeconds(asteroidYieldTime - yieldDifference);
					levelLabelTimer = Time.time;
					levelLabelShow = true;

					yield return new WaitForSeconds(yieldDifference);
					asteroidRain = 1;
					break;
				case 2:
					// The count set here equals the number of enemies instantiated below: 4 here,
					// then 6, 10, 14, 20 and 24 on later enemy levels and 1 for the boss.
					totalEnemies = 4;
					yield return new WaitForSeconds(yieldTime - yieldDifference);
					levelLabelTimer = Time.time;
					levelLabelShow = true;

					yield return new WaitForSeconds(yieldDifference);
					// The first wave row uses the middle four columns of the top grid row.
					Instantiate(enemies[0], (Vector3) spawnGrid[1][0], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[2][0], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[3][0], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[4][0], enemiesRotationVector);
					break;
				case 3:
					totalEnemies = 6;
					yield return new WaitForSeconds(yieldTime - yieldDifference);
					levelLabelTimer = Time.time;
					levelLabelShow = true;

					yield return new WaitForSeconds(yieldDifference);
					Instantiate(enemies[0], (Vector3) spawnGrid[1][0], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[2][0], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[3][0], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[4][0], enemiesRotationVector);
	
					Instantiate(enemies[0], (Vector3) spawnGrid[2][1], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[3][1], enemiesRotationVector);
					break;
				case 4:
					totalEnemies = 10;
					yield return new WaitForSeconds(yieldTime - yieldDifference);
					levelLabelTimer = Time.time;
					levelLabelShow = true;

					yield return new WaitForSeconds(yieldDifference);
					Instantiate(enemies[0], (Vector3) spawnGrid[1][0], enemiesRotationVector);
					Instantiate(enemies[1], (Vector3) spawnGrid[2][0], enemiesRotationVector);
					Instantiate(enemies[1], (Vector3) spawnGrid[3][0], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[4][0], enemiesRotationVector);
	
					Instantiate(enemies[0], (Vector3) spawnGrid[1][1], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[2][1], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[3][1], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[4][1], enemiesRotationVector);
	
					Instantiate(enemies[0], (Vector3) spawnGrid[0][0], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[5][0], enemiesRotationVector);
					break;
				case 5:
					asteroidRaining = true;
					yield return new WaitForSeconds(asteroidYieldTime - yieldDifference);
					levelLabelTimer = Time.time;
					levelLabelShow = true;

					yield return new WaitForSeconds(yieldDifference);

					// start next asteroid raining type level
					asteroidRain = 2;
					break;
				case 6:
					totalEnemies = 14;
					yield return new WaitForSeconds(yieldTime - yieldDifference);
					levelLabelTimer = Time.time;
					levelLabelShow = true;

					yield return new WaitForSeconds(yieldDifference);
					Instantiate(enemies[0], (Vector3) spawnGrid[1][0], enemiesRotationVector);
					Instantiate(enemies[1], (Vector3) spawnGrid[2][0], enemiesRotationVector);
					Instantiate(enemies[1], (Vector3) spawnGrid[3][0], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[4][0], enemiesRotationVector);
	
					Instantiate(enemies[1], (Vector3) spawnGrid[1][1], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[2][1], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[3][1], enemiesRotationVector);
					Instantiate(enemies[1], (Vector3) spawnGrid[4][1], enemiesRotationVector);
	
					Instantiate(enemies[0], (Vector3) spawnGrid[0][0], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[5][0], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[0][1], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[5][1], enemiesRotationVector);

					Instantiate(enemies[2], (Vector3) spawnGrid[2][2], enemiesRotationVector);
					Instantiate(enemies[2], (Vector3) spawnGrid[3][2], enemiesRotationVector);
					break;
				case 7:
					totalEnemies = 20;
					yield return new WaitForSeconds(yieldTime - yieldDifference);
					levelLabelTimer = Time.time;
					levelLabelShow = true;

					yield return new WaitForSeconds(yieldDifference);
					Instantiate(enemies[2], (Vector3) spawnGrid[1][0], enemiesRotationVector);
					Instantiate(enemies[1], (Vector3) spawnGrid[2][0], enemiesRotationVector);
					Instantiate(enemies[1], (Vector3) spawnGrid[3][0], enemiesRotationVector);
					Instantiate(enemies[2], (Vector3) spawnGrid[4][0], enemiesRotationVector);
	
					Instantiate(enemies[1], (Vector3) spawnGrid[1][1], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[2][1], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[3][1], enemiesRotationVector);
					Instantiate(enemies[1], (Vector3) spawnGrid[4][1], enemiesRotationVector);
	
					Instantiate(enemies[0], (Vector3) spawnGrid[0][0], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[5][0], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[0][1], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[5][1], enemiesRotationVector);

					Instantiate(enemies[2], (Vector3) spawnGrid[2][2], enemiesRotationVector);
					Instantiate(enemies[2], (Vector3) spawnGrid[3][2], enemiesRotationVector);

					Instantiate(enemies[1], (Vector3) spawnGrid[1][2], enemiesRotationVector);
					Instantiate(enemies[1], (Vector3) spawnGrid[0][2], enemiesRotationVector);
					Instantiate(enemies[1], (Vector3) spawnGrid[4][2], enemiesRotationVector);
					Instantiate(enemies[1], (Vector3) spawnGrid[5][2], enemiesRotationVector);

					Instantiate(enemies[0], (Vector3) spawnGrid[0][3], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[5][3], enemiesRotationVector);
					break;
				case 8:
					totalEnemies = 24;
					yield return new WaitForSeconds(yieldTime - yieldDifference);
					levelLabelTimer = Time.time;
					levelLabelShow = true;

					yield return new WaitForSeconds(yieldDifference);
					Instantiate(enemies[2], (Vector3) spawnGrid[1][0], enemiesRotationVector);
					Instantiate(enemies[1], (Vector3) spawnGrid[2][0], enemiesRotationVector);
					Instantiate(enemies[1], (Vector3) spawnGrid[3][0], enemiesRotationVector);
					Instantiate(enemies[2], (Vector3) spawnGrid[4][0], enemiesRotationVector);
	
					Instantiate(enemies[1], (Vector3) spawnGrid[1][1], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[2][1], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[3][1], enemiesRotationVector);
					Instantiate(enemies[1], (Vector3) spawnGrid[4][1], enemiesRotationVector);
	
					Instantiate(enemies[0], (Vector3) spawnGrid[0][0], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[5][0], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[0][1], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[5][1], enemiesRotationVector);

					Instantiate(enemies[2], (Vector3) spawnGrid[2][2], enemiesRotationVector);
					Instantiate(enemies[2], (Vector3) spawnGrid[3][2], enemiesRotationVector);

					Instantiate(enemies[1], (Vector3) spawnGrid[1][2], enemiesRotationVector);
					Instantiate(enemies[1], (Vector3) spawnGrid[0][2], enemiesRotationVector);
					Instantiate(enemies[1], (Vector3) spawnGrid[4][2], enemiesRotationVector);
					Instantiate(enemies[1], (Vector3) spawnGrid[5][2], enemiesRotationVector);

					Instantiate(enemies[0], (Vector3) spawnGrid[0][3], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[5][3], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[1][3], enemiesRotationVector);
					Instantiate(enemies[1], (Vector3) spawnGrid[2][3], enemiesRotationVector);
					Instantiate(enemies[1], (Vector3) spawnGrid[3][3], enemiesRotationVector);
					Instantiate(enemies[0], (Vector3) spawnGrid[4][3], enemiesRotationVector);

					break;
				case 9:
					asteroidRaining = true;
					yield return new WaitForSeconds(asteroidYieldTime - yieldDifference);
					levelLabelTimer = Time.time;
					levelLabelShow = true;

					yield return new WaitForSeconds(yieldDifference);

					// start next asteroid raining type level
					asteroidRain = 3;
					break;
				case 10:
					asteroidRaining = true;
					// Level 10 flips the screen to the other variant of its orientation, Portrait
					// with PortraitUpsideDown and LandscapeLeft with LandscapeRight, showing a
					// notice during the two seconds around the switch; any other orientation value
					// is left as it is.
					screenOrientationChangeLabelShow = true;
					yield return new WaitForSeconds(1);
					if(Screen.orientation == ScreenOrientation.Portrait)
						Screen.orientation = ScreenOrientation.PortraitUpsideDown;
					else if(Screen.orientation == ScreenOrientation.LandscapeLeft)
						Screen.orientation = ScreenOrientation.LandscapeRight;
					else if(Screen.orientation  == ScreenOrientation.PortraitUpsideDown)
						Screen.orientation = ScreenOrientation.Portrait;
					else if(Screen.orientation == ScreenOrientation.LandscapeRight)
						Screen.orientation = ScreenOrientation.LandscapeLeft;
					
					yield return new WaitForSeconds(1);
					screenOrientationChangeLabelShow = false;
					// The remaining 7 - 3 - 2 = 2 s keep the total delay equal to the other
					// asteroid levels; auto rotation is restored afterwards only if that setting
					// is on.
					yield return new WaitForSeconds(asteroidYieldTime - yieldDifference - 2);
					if(settingsScreenOrientationAuto)
						Screen.orientation = ScreenOrientation.AutoRotation;
					levelLabelTimer = Time.time;
					levelLabelShow = true;
					yield return new WaitForSeconds(yieldDifference);
					// start next asteroid raining type level
					asteroidRain = 4;
					break;
				case 11:
					asteroidRaining = true;
					yield return new WaitForSeconds(asteroidYieldTime - yieldDifference);
					levelLabelTimer = Time.time;
					levelLabelShow = true;
					yield return new WaitForSeconds(yieldDifference);
					// start next asteroid raining type level
					asteroidRain = 5;
					break;
				case 12:
					asteroidRaining = true;
					yield return new WaitForSeconds(asteroidYieldTime - yieldDifference);
					levelLabelTimer = Time.time;
					levelLabelShow = true;
					yield return new WaitForSeconds(yieldDifference);
					// start next asteroid raining type level
					asteroidRain = 6;
					break;
				case 13:
					asteroidRaining = true;
					yield return new WaitForSeconds(asteroidYieldTime - yieldDifference);
					levelLabelTimer = Time.time;
					levelLabelShow = true;
					yield return new WaitForSeconds(yieldDifference);
					// start next asteroid raining type level
					asteroidRain = 7;
					break;
				case 14: // totalLevelsNb
					totalEnemies = 1;
					yield return new WaitForSeconds(yieldTime - yieldDifference);
					levelLabelTimer = Time.time;
					levelLabelShow = true;
					yield return new WaitForSeconds(yieldDifference);
					// The boss spawns at a fixed point, not from the spawn grid.
					Instantiate(boss, new Vector3(1.5f, 0.7f, 10), Quaternion.Euler(0, 90, 0)); // parameter
					break;
				default: 
					// game over - win!
					yield return new WaitForSeconds(yieldTime / 2);
					isWin = true;
					gameOver = true;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Linear search of the stored levels; the entries are boxed, so object.Equals compares the int
	/// values, and an empty list returns false.
	/// </summary>
	public virtual bool in_array(int needle, Array haystack) {
		for (int i = 0; i < haystack.length; i++) {
			if (object.Equals(haystack[i], needle)) {
				return true;
			}
		}
		return false;
	}
}
