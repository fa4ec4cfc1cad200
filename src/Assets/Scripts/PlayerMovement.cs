/*
 * Moves the player ship each frame from touch drag, tilt, mouse or keyboard, then clamps it to a
 * screen-space rectangle and pins its world height. Update recomputes the bounds from screen size,
 * orientation, camera projection and level. It then applies the chosen input, adjusts jet-fire
 * particles and ship roll, and handles the level-11 pitch change. Finally it converts the clamped
 * pixel position back to world space. Tilt runs only when no finger dragged this frame, and mouse
 * or keyboard only off Android and when tilt is not active. Level 11 flies pitched with faster
 * vertical movement and no roll.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class PlayerMovement : MonoBehaviour
{
    [NonSerialized]
    public static int unexpectedAsteroidsRotationAngle = 60;

    public GameObject engineSound;

    private Transform myTransform;

    private AudioSource engineSoundAudioSource;

    private float playerSpeed;

    private float horizontalSpeedFactor;

    private float verticalSpeedFactor;

    private bool fingerDrag;

    /// <summary>
    /// Lets the engine sound Stop run once after sounds are switched off; nothing shown sets it
    /// back to true.
    /// </summary>
    private bool onlyOnce;

    /// <summary>
    /// Zero marks that no finger-to-ship offset has been captured; it is reset whenever no finger
    /// is moving.
    /// </summary>
    private Vector3 touchPositionOffset;

    private Vector3 tiltDir;

    private Vector3 playerPositionInPixels;

    private Vector3 mousePositionInPixels;

    /// <summary>
    /// The ship's world Y is recorded once and restored every frame, so all movement stays in the
    /// X-Z plane.
    /// </summary>
    private float myTransformYInitial;

    private bool changePlayer3DRotation;

    private int playerRotationZAngle;
    private int playerRotationZ;

    private int xMin;
    private int xMax;
    private int yMin;
    private int yMax;
    /// <summary>
    /// Extra bottom margin in pixels, set only in the "Game" scene from
    /// GameController.maxPopupHeight.
    /// </summary>
    private int yMinPopupHeight;

    /// <summary>
    /// Reference resolutions against which the pixel margins below are scaled to the real screen.
    /// </summary>
    private int wideReferenceWidth;
    private int wideReferenceHeight;

    private int portraitReferenceWidth;
    private int portraitReferenceHeight;

    private GameObject jetEngineFire;

    private ParticleRenderer jetEngineFireParticleRenderer;

    private float jetEngineFireOriginalVelocity;
    private float jetEngineFireVelocityFactor;
    private float increaseJetFireFactor;

    private bool increaseJetFire;

    public PlayerMovement()
    {
        playerSpeed = 3f;
        horizontalSpeedFactor = 1f;
        verticalSpeedFactor = 1f;
        onlyOnce = true;
        touchPositionOffset = new Vector3(0, 0, 0);
        wideReferenceWidth = 1280;
        wideReferenceHeight = 752;
        portraitReferenceWidth = 800;
        portraitReferenceHeight = 1232;
        jetEngineFireVelocityFactor = 1.8f;
        increaseJetFireFactor = 0.3f;
    }

    public virtual void Awake()
    {
        myTransform = transform;
        GameObject engineSoundClone = (GameObject)Instantiate(engineSound, myTransform.position, myTransform.rotation);
        engineSoundAudioSource = (AudioSource)engineSoundClone.GetComponent(typeof(AudioSource));
        engineSoundClone.transform.parent = myTransform; // goes with this ship: a destroyed ship's engine sound does not play on

        if (GameController.settingsSounds)
        {
            engineSoundAudioSource.pitch = UnityEngine.Random.Range(GameController.randomPitchMin, GameController.randomPitchMax);
            engineSoundAudioSource.Play();
        }

        myTransformYInitial = myTransform.position.y;

        jetEngineFire = GameObject.Find("FxJetSpot");
        jetEngineFireParticleRenderer = (ParticleRenderer)jetEngineFire.GetComponent(typeof(ParticleRenderer));
        // Update lowers velocityScale by 0.3 per second while accelerating and at or above this
        // value. While idle, it raises the scale when it is at or below this value divided by 1.8.
        jetEngineFireOriginalVelocity = jetEngineFireParticleRenderer.velocityScale;

        if (Application.loadedLevelName == "Game")
            yMinPopupHeight = GameController.maxPopupHeight;
    }

    public virtual void Update()
    {
        int screenWidth = Screen.width;
        int screenHeight = Screen.height;

        // Changing X and Y bounds depending on screen resolution and current camera
        if (GameController.screenOrientationIsWide)
        {
            if (Camera.main.orthographic)
            {
                // Example: a wide 1920x1080 orthographic screen gives xMin 1920*50/1280 = 75 and
                // xMax 1920-45 = 1875. It gives yMin 70200/752 = 93 by integer division and yMax
                // 1080-14 = 1066.
                xMin = screenWidth * 50 / wideReferenceWidth;
                yMin = screenHeight * 65 / wideReferenceHeight;
                xMax = screenWidth - screenWidth * 30 / wideReferenceWidth;
                yMax = screenHeight - screenHeight * 10 / wideReferenceHeight;
            }
            else
            {
                xMin = screenWidth * 135 / wideReferenceWidth;
                yMin = screenHeight * 65 / wideReferenceHeight;
                xMax = screenWidth - screenWidth * 115 / wideReferenceWidth;
                yMax = screenHeight - screenHeight * 80 / wideReferenceHeight;
            }

            // Tilt and keyboard move 1.5 times faster horizontally on wide screens.
            horizontalSpeedFactor = 1.5f;
        }
        else
        {
            if (GameController.level == 11)
            {
                xMin = screenWidth * 110 / portraitReferenceWidth;
                yMin = screenHeight * 105 / portraitReferenceHeight;
                xMax = screenWidth - screenWidth * 80 / portraitReferenceWidth;
                yMax = screenHeight - screenHeight * 135 / portraitReferenceHeight;
            }
            else
            {
                xMin = screenWidth * 95 / portraitReferenceWidth;
                yMin = screenHeight * 150 / portraitReferenceHeight;
                xMax = screenWidth - screenWidth * 60 / portraitReferenceWidth;
                yMax = screenHeight - screenHeight * 45 / portraitReferenceHeight;
            }

            horizontalSpeedFactor = 1;
        }

        // Player rotation angle
        if (Camera.main.orthographic)
            playerRotationZAngle = 30;
        else
            playerRotationZAngle = 15;

        // Only for the special case of unexpected asteroids
        if (GameController.level == 11)
            verticalSpeedFactor = 2;
        else
            verticalSpeedFactor = 1f;

        if (GameController.settingsDrag && !GameController.gameIsPaused)
        {
            // These stay zero when no finger moves, so the roll and jet-fire checks below fall
            // back to level flight.
            Vector2 touchDeltaPosition = new Vector2();
            Vector2 fingerPosition = new Vector2();
            Vector3 transformPosition = new Vector3();

            if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved))
            {
                touchDeltaPosition = Input.GetTouch(0).deltaPosition;

                fingerPosition = Input.GetTouch(0).position;
                // The screen point is projected at depth 7 from the camera, the same depth the
                // mouse path uses.
                transformPosition = Camera.main.ScreenToWorldPoint(new Vector3(fingerPosition.x, fingerPosition.y, 7));

                // Captured on the first moving frame so the ship keeps its distance from the
                // finger instead of jumping under it.
                if (touchPositionOffset == new Vector3(0, 0, 0))
                    touchPositionOffset = myTransform.position - transformPosition;

                myTransform.position = transformPosition + touchPositionOffset;
                fingerDrag = true;
            }
            else
            {
                touchPositionOffset = new Vector3(0, 0, 0);
                fingerDrag = false;
            }

            // Player rotation and jet fire
            if (touchDeltaPosition.y > 0)
                increaseJetFire = true;
            else
                increaseJetFire = false;

            // A dead zone of 2 pixels per frame keeps small jitters from rolling the ship; the
            // roll sign is opposite to the drag direction.
            if (touchDeltaPosition.x > 2)
                playerRotationZ = -playerRotationZAngle;
            else if (touchDeltaPosition.x < -2)
                playerRotationZ = playerRotationZAngle;
            else if (touchDeltaPosition.x <= 2 && touchDeltaPosition.x >= -2)
                playerRotationZ = 0;
        }

        // Tilt is used only when no finger drag happened this frame and, outside "FirstScene",
        // after horizontal calibration.
        if (!fingerDrag && GameController.settingsTilt && (GameController.calibratedHorizontal || Application.loadedLevelName == "FirstScene"))
        {
            tiltDir = Vector3.zero;
            // Device axes are swapped: acceleration Y drives world X and acceleration X drives
            // world Z, each offset by the calibration deltas.
            tiltDir.x = (-Input.acceleration.y - GameController.orientationDeltaX) * horizontalSpeedFactor;
            tiltDir.z = (Input.acceleration.x - GameController.orientationDeltaZ) * verticalSpeedFactor;

            // Normalising only above length 1 caps diagonal speed while keeping gentle tilts
            // proportional. Example: (0.6, 0.9) has length 1.08 and becomes about (0.55, 0.83).
            if (tiltDir.sqrMagnitude > 1)
                tiltDir.Normalize();

            tiltDir *= Time.deltaTime;
            // With playerSpeed 3 times 3, full tilt moves at most 9 world units per second.
            myTransform.Translate(tiltDir * playerSpeed * 3);

            // Player rotation and jet fire
            if (Input.acceleration.x - GameController.orientationDeltaZ > 0.1f)
                increaseJetFire = true;
            else
                increaseJetFire = false;

            // Between 0.05 and 0.2 in either direction the roll keeps its last value, so the ship
            // does not flicker between tilted and level.
            if (Input.acceleration.y + GameController.orientationDeltaX < -0.2f)
                playerRotationZ = -playerRotationZAngle;
            else if (Input.acceleration.y + GameController.orientationDeltaX > 0.2f)
                playerRotationZ = playerRotationZAngle;
            else if (Input.acceleration.y + GameController.orientationDeltaX >= -0.05f && Input.acceleration.y + GameController.orientationDeltaX <= 0.05f)
                playerRotationZ = 0;
        }
        else
        {
            // On Android with neither drag nor tilt active, the ship gets no input this frame.
            if (Application.platform != RuntimePlatform.Android)
            {
                if (GameController.settingsMouse && !GameController.gameIsPaused)
                {
                    // Mouse input
                    mousePositionInPixels = Input.mousePosition;
                    // The mouse places the ship directly under the cursor rather than moving it at
                    // a speed.
                    myTransform.position = Camera.main.ScreenToWorldPoint(new Vector3(mousePositionInPixels.x, mousePositionInPixels.y, 7));
                }
                else
                {
                    // Keyboard input and objects rotation
                    float hAxis = Input.GetAxisRaw("Horizontal");
                    float vAxis = Input.GetAxisRaw("Vertical");

                    // Raw key axes are -1, 0 or 1, so key movement is playerSpeed (3) times the
                    // speed factor, per second.
                    myTransform.Translate(hAxis * Time.deltaTime * playerSpeed * horizontalSpeedFactor, 0, vAxis * Time.deltaTime * playerSpeed * verticalSpeedFactor);

                    if (vAxis > 0)
                        increaseJetFire = true;
                    else
                        increaseJetFire = false;

                    if (hAxis > 0)
                        playerRotationZ = -playerRotationZAngle;
                    else if (hAxis < 0)
                        playerRotationZ = playerRotationZAngle;
                    else
                        playerRotationZ = 0;
                }
            }
        }

        // Jet fire increasing/decreasing
        if (increaseJetFire && jetEngineFireParticleRenderer.velocityScale >= jetEngineFireOriginalVelocity)
            jetEngineFireParticleRenderer.velocityScale -= increaseJetFireFactor * Time.deltaTime;
        else if (!increaseJetFire && jetEngineFireParticleRenderer.velocityScale <= jetEngineFireOriginalVelocity / jetEngineFireVelocityFactor)
            jetEngineFireParticleRenderer.velocityScale += increaseJetFireFactor * Time.deltaTime;

        // New player position in pixels
        playerPositionInPixels = Camera.main.WorldToScreenPoint(myTransform.position);

        // Stop the engine sound
        if (!GameController.settingsSounds && onlyOnce)
        {
            // Stop is called once per ship after sounds are turned off.
            engineSoundAudioSource.Stop();
            onlyOnce = false;
        }

        // The pitch target changes only on the first frame on or off level 11.
        // changePlayer3DRotation then drives the Slerp below until the ship arrives.
        if ((GameController.level == 11 && GameController.playerRotationX == 0) ||
            (GameController.level != 11 && GameController.playerRotationX == unexpectedAsteroidsRotationAngle))
        {
            if (GameController.level == 11 && GameController.playerRotationX == 0)
                GameController.playerRotationX = unexpectedAsteroidsRotationAngle;
            else if (GameController.level != 11 && GameController.playerRotationX == unexpectedAsteroidsRotationAngle)
                GameController.playerRotationX = 0;

            changePlayer3DRotation = true;
        }

        if (changePlayer3DRotation)
        {
            // Slerp by Time.deltaTime covers a fraction of the remaining angle each frame, so the
            // equality check can take many frames. Unity's Quaternion == compares within a small
            // tolerance.
            myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.Euler(GameController.playerRotationX, 0, 0), Time.deltaTime);
            if (myTransform.rotation == Quaternion.Euler(GameController.playerRotationX, 0, 0))
                changePlayer3DRotation = false;
        }

        // Rotate the player's spaceship
        if (GameController.level != 11)
            myTransform.rotation = Quaternion.Lerp(myTransform.rotation, Quaternion.Euler(0, 0, playerRotationZ), Time.deltaTime * 5);

        // Update position
        playerPositionInPixels.x = Mathf.Clamp(playerPositionInPixels.x, xMin, xMax);
        // The bottom bound is raised by the popup margin. Example: portrait 800x1232 outside level
        // 11 has yMin 150, so a popup height of 50 keeps the ship at 200 pixels or higher.
        playerPositionInPixels.y = Mathf.Clamp(playerPositionInPixels.y, yMin + yMinPopupHeight, yMax);

        // The pixel position keeps the depth from WorldToScreenPoint, so converting back lands at
        // the same camera distance.
        var worldPlayerPosition = Camera.main.ScreenToWorldPoint(playerPositionInPixels);

        // Y is pinned to its Awake value, discarding vertical drift from drag, mouse or rotated
        // translation.
        myTransform.position = new Vector3(
            worldPlayerPosition.x,
            myTransformYInitial,
            worldPlayerPosition.z);
    }
}
