/*
 * Marks a scene object with a LevelType and holds no logic.
 */
using UnityEngine;

public class OptionalObject : MonoBehaviour {
	public LevelType Type;
}
