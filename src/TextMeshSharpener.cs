/*
 * Keeps a TextMesh sharp by sizing its characters and font to the main camera's orthographic view.
 * It redoes this when the pixel height changes, and every frame in the editor outside play.
 */
using UnityEngine;
using System;


[ExecuteInEditMode()]
public class TextMeshSharpener : MonoBehaviour
{
	private TextMesh textMesh;
	/// <summary>
	/// -1 never equals a real pixel height.
	/// </summary>
	private float lastPixelHeight = -1f;

	
	void Start ()
	{
		textMesh = GetComponent<TextMesh>();
		resize();
	}
	
	void Update ()
	{
		if (Camera.main.pixelHeight != this.lastPixelHeight || Application.isEditor && !Application.isPlaying)
      	{
      		this.resize();
      	}
	}
	
	// Resize the font size according to the camera and hence the current viewport 
	private void resize()
	{
		float pixelHeight = Camera.main.pixelHeight;
		float cameraHeight = Camera.main.orthographicSize * 2.0F;
		// For example, orthographicSize 5 and 1000 pixels give 0.01 units per pixel, a
		// characterSize of 0.05 at scale 1, and a fontSize of 2560.
		float worldUnitsPerPixel = cameraHeight / pixelHeight;
		
		float desiredPhysicalFontSize = 128; // allows a retina-ready rich font
		
		textMesh.characterSize = worldUnitsPerPixel * Camera.main.orthographicSize / Math.Max(transform.localScale.x, transform.localScale.y);
		textMesh.fontSize = (int) Math.Round((desiredPhysicalFontSize / textMesh.characterSize));
		
		lastPixelHeight = pixelHeight;
	}
}
