/*
 * Serializable holder for one tank's entity data.
 */
using System;

[Serializable]
public class PlayerTank_object
{
    public TankEntity Entity;
}
