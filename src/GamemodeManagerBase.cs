/*
 * Awake stores this instance and its assigned ground Transform in statics; a later Awake replaces
 * both.
 */
using UnityEngine;

public class GamemodeManagerBase : MonoBehaviour
{
    public static GamemodeManagerBase Singleton;
    public static Transform Ground;
    public Transform ground;

    protected virtual void Awake()
    {
        Singleton = this;
        Ground = ground;
    }
}
