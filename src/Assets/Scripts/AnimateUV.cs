/*
 * Scrolls the material's main texture vertically at scrollSpeed units per second since level load.
 */
using UnityEngine;

[System.Serializable]
public class AnimateUV : MonoBehaviour {

	public float scrollSpeed;
	
	void Update () {
	
		renderer.material.SetTextureOffset ("_MainTex", new Vector2(0, scrollSpeed * Time.timeSinceLevelLoad));
		
	}
	
}
