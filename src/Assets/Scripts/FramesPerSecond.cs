/*
 * Measures and shows the frame rate. Update adds up per-frame fps samples and, every
 * updateInterval seconds, stores their mean as text. OnGUI draws that text near the bottom-left,
 * raised when GameController reports a narrow screen.
 */
using UnityEngine;

[System.Serializable]
public class FramesPerSecond : MonoBehaviour
{
    public float updateInterval = 0.5f;
    private float accum;
    private int frames; 
    private float timeleft;
    private string guiTxt;
    
    public virtual void Start()
    {
        timeleft = updateInterval;
    }
    public virtual void Update()
    {
        if (Time.deltaTime != 0)
        {
            timeleft -= Time.deltaTime;
            // Skips frames with zero delta; otherwise each sample is timeScale/deltaTime, so 0.02
            // s at scale 1 gives 50.
            accum += Time.timeScale / Time.deltaTime;
            frames++;
            if (timeleft <= 0)
            {
                guiTxt = (accum / frames).ToString("f2") + " fps";
                timeleft = updateInterval;
                accum = 0;
                frames = 0;
            }
        }
    }
    public virtual void OnGUI()
    {
        int w = 100;
        int h = 27;
        int adjust = 0;         
        if (GameController.screenWidth <= GameController.maxPopupWidth)
        	adjust = GameController.maxPopupHeight;
        GUI.Label(new Rect(15, GameController.screenHeight - h - adjust, w, h), guiTxt);
    }
}
