/*
 * Snaps this object's position to the first PlayerController found each frame. While it has no
 * target, or after the target is destroyed, it searches again, and it only moves from the next
 * frame on.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	GameObject _target;

	void Update()
	{
		if (!_target)
		{
			PlayerController[] players = FindObjectsOfType<PlayerController>();
			foreach (PlayerController player in players)
			{
				_target = player.gameObject;
				break;
			}
		}
		else
		{
			// Copies position only; rotation is left unchanged.
			transform.position = _target.transform.position;
		}
	}
}
