/*
 * Pause window that overrides OnEndAnimate so that nothing happens when its animation ends.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class PauseMenu : MenuWindow
{
    public override void OnEndAnimate()
    {
    }
}
