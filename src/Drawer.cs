/*
 * Records the pointer's path while isMousePressed, which is set elsewhere, stays true: each new
 * position, at z 0, goes into pointsList, the LineRenderer and the EdgeCollider2D's points.
 */
using UnityEngine;
using System.Collections.Generic;

public class Drawer : MonoBehaviour
{
	public bool isMousePressed;
	public LineRenderer line;
	public List<Vector3> pointsList;

	void Awake()
	{
		line = GetComponent<LineRenderer>();
		pointsList = new List<Vector3>();
	}

	void Update()
	{
		// Tested first, so the frame of the release adds no point.
		if (Input.GetMouseButtonUp (0))
		{
			isMousePressed = false;
		}

		if (isMousePressed)
		{
			Vector3 mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			mousePos.z = 0;
			// Repeated positions are skipped.
			if (!pointsList.Contains (mousePos))
			{
				pointsList.Add (mousePos);
				line.SetVertexCount (pointsList.Count);
				line.SetPosition (pointsList.Count - 1, mousePos);

				// The collider follows the line, so the stroke can hold the ball.
				Vector2[] points = new Vector2[pointsList.Count];
				for (int i = 0; i < points.Length; i++)
					points[i] = pointsList[i];
				GetComponent<EdgeCollider2D>().points = points;
			}
		}
	}
}
