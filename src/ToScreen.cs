/*
 * Pins the object each frame to viewport point v2Pos, by default the view center one unit out.
 */
using UnityEngine;

public class ToScreen : MonoBehaviour
{
	public Vector3 v2Pos = new Vector3(0.5f,0.5f,1);

	void Update()
	{
		this.transform.position = Camera.main.ViewportToWorldPoint(v2Pos);
	}
}
