/*
 * Turns the object one degree about Z each frame, in rotateSpace, so its speed follows the frame
 * rate.
 */
using UnityEngine;

public class UIRotate : MonoBehaviour
{
	public Space rotateSpace = Space.World;

	void UpdateSpace()
	{
        transform.Rotate(new Vector3(0.0f, 0.0f, 1.0f), rotateSpace);
	}

    void Update()
	{
        transform.Rotate(new Vector3(0.0f, 0.0f, 1.0f), rotateSpace);
	}
}
