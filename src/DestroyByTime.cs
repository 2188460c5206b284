/*
 * Destroys its object TimeToDestroy seconds after Start, one second by default.
 */
using UnityEngine;

public class DestroyByTime : MonoBehaviour
{
    public float TimeToDestroy = 1f;

    void Start()
    {
        Destroy(gameObject, TimeToDestroy);
    }
}
