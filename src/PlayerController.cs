/*
 * A vehicle that also records the rotation of its last click.
 */
using UnityEngine;

public class PlayerController : Vehicle
{
    public Quaternion lastClickDirection;
}
