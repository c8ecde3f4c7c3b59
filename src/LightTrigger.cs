/*
 * Tweens a light's intensity and/or color toward target values with iTween when triggered, keeping
 * the trigger disabled while the tweens run. Do disables the trigger and starts the tweens. iTween
 * calls the update methods each frame to write the value to the light, and calls the complete
 * methods at the end. The two completion flags let whichever requested tween ends last re-enable
 * the trigger, unless oneShot is set.
 */
using UnityEngine;

/// <summary>
/// Triggers animations on a target light with the specified states/modifiers. Derives from BaseTrigger.
/// </summary>
public class LightTrigger : BaseTrigger
{
    #region Public members

    public Light lightToAnimate;

    public float time;

    public bool animateIntensity;

    public float toIntensity;

    private bool intensityComplete;

    public bool animateColor;

    public Color toColor;

    private bool colorComplete;

    public iTween.EaseType easeType;

    public iTween.LoopType loopType;

    #endregion

    #region Constructors

    public LightTrigger()
    {
    }

    #endregion

    #region Unity Methods

    protected override void Start()
    {
        base.Start();
    }

    #endregion

    #region BaseTrigger implementations

    protected override void Do()
    {
        // Disabled first so further Trigger calls are ignored while the tweens run.
        Disable();

        StartAnimating();
    }

    #endregion

    #region Animation methods

    private void StartAnimating()
    {
        if (animateColor)
        {
            // The flags are reset before each start so a value left true by an earlier run cannot
            // end this one early.
            colorComplete = false;
            AnimateColor();
        }

        if (animateIntensity)
        {
            intensityComplete = false;
            AnimateIntensity();
        }
    }

    /// <summary>
    /// The tween starts from the light's current intensity, so repeated triggers ease from wherever
    /// the last run left it; the update and complete callbacks are looked up by name on this
    /// object.
    /// </summary>
    private void AnimateIntensity()
    {
        // Animate this light's intensity
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", lightToAnimate.intensity,
            "to", toIntensity,
            "time", time,
            "easetype", easeType,
            "onupdate", "UpdateLightIntensity",
            "oncomplete", "IntensityAnimComplete",
            "looptype", loopType));
    }

    private void AnimateColor()
    {
        // Animate this light's color
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", lightToAnimate.color,
            "to", toColor,
            "time", time,
            "easetype", easeType,
            "onupdate", "UpdateLightColor",
            "oncomplete", "ColorAnimComplete",
            "looptype", loopType));
    }

    private void UpdateLightColor(Color c)
    {
        lightToAnimate.color = c;
    }

    private void UpdateLightIntensity(float i)
    {
        lightToAnimate.intensity = i;
    }

    private void ColorAnimComplete()
    {
        colorComplete = true;

        if (animateIntensity)
        {
            if (intensityComplete)
            {
                Complete();
            }
        }
        else
        {
            Complete();
        }
    }

    private void IntensityAnimComplete()
    {
        intensityComplete = true;

        if (animateColor)
        {
            if (colorComplete)
            {
                Complete();
            }
        }
        else
        {
            Complete();
        }
    }

    private void Complete()
    {
        // With oneShot the trigger stays disabled.
        if (!oneShot)
        {
            Activate();
        }
    }

    #endregion
}
