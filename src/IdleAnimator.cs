/*
 * Plays a default idle clip and, at random intervals, cross-fades into a random clip from
 * randomAnimationClips before queueing the default clip back. StartAnimating begins the looping
 * coroutine and StopAnimating ends it by name. Awake fills the clip-name table and starts
 * automatically when playAutomatically is set.
 */
using UnityEngine;
using System.Collections;

public class IdleAnimator : MonoBehaviour
{
    public Animation animation;
    public AnimationClip defaultAnimationClip;
    public bool playAutomatically;
    public float staticPauseTime = 4.0f;
    public float randomPauseTimeRange = 4.0f;

    public AnimationClip[] randomAnimationClips;

    string[] animationNames;
    int currentRandomClipIndex;

    private void Awake()
    {
        // Falls back to this object's own Animation.
        if (animation == null)
            animation = gameObject.animation;

        // The array is sized by the Animation's clip count but filled from randomAnimationClips,
        // so that list must not be longer.
        animationNames = new string[animation.GetClipCount()];
        int i = 0;
        foreach (AnimationClip clip in randomAnimationClips)
        {
            animationNames[i] = clip.name;
            ++i;
        }

        // With 3 clips this yields 0 to 3; the value 3 matches no pick, so the first pick is
        // unrestricted.
        currentRandomClipIndex = Mathf.RoundToInt(Random.value * randomAnimationClips.Length);

        if (playAutomatically)
            StartAnimating();
    }

    /// <summary>
    /// Starts the animating.
    /// </summary>
    public void StartAnimating()
    {
        animation.CrossFade(defaultAnimationClip.name, 0.2f);
        StartCoroutine("RandomizeAnimation");
    }

    /// <summary>
    /// Stops the animating.
    /// </summary>
    public void StopAnimating()
    {
        StopCoroutine("RandomizeAnimation");
    }

    /// <summary>
    /// Randomizes the animation.
    /// </summary>
    /// <returns>
    /// A <see cref="IEnumerator"/>
    /// </returns>
    IEnumerator RandomizeAnimation()
    {
        while (true)
        {
            // With the defaults, each pause lasts between 4 and 8 seconds.
            float randomPauseTime = Random.value * randomPauseTimeRange;
            yield return new WaitForSeconds(staticPauseTime + randomPauseTime);
            BlendInRandomeAnimation();
        }
    }

    /// <summary>
    /// Blends in a random animation.
    /// </summary>
    private void BlendInRandomeAnimation()
    {
        while (true)
        {
            // Rounding makes the end indices half as likely: with 3 clips, values below 0.25 give
            // 0 and values above 0.75 give 2. The loop repeats until the pick differs from the
            // last one, unless there are fewer than two clips.
            int i = Mathf.RoundToInt(Random.value * (randomAnimationClips.Length - 1));
            if (i != currentRandomClipIndex || randomAnimationClips.Length < 2)
            {
                currentRandomClipIndex = i;
                break;
            }
        }
        animation.CrossFade(animationNames[currentRandomClipIndex], 0.2f);
        // Queued, so the default clip resumes only after the random clip ends.
        animation.CrossFadeQueued(defaultAnimationClip.name, 0.2f);
    }
}
