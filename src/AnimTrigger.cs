using UnityEngine;

public class AnimTrigger : BaseTrigger {
    public Animation animation;
    public AnimationClip defaultAnimationClip;

    string[] animationNames;
    int currentAnimation;

    protected override void Start()
    {
        // Names are collected in the Animation's own order. Each Do cross-fades to the next name,
        // one clip per call, and after the last name starts again at the first.
        animationNames = new string[animation.GetClipCount()];
        int i = 0;
        foreach (AnimationState state in animation)
        {
            animationNames[i] = state.name;
            ++i;
        }

        base.Start();
    }

    protected override void Do()
    {
        animation.CrossFade(animationNames[currentAnimation], 0.2f);
        currentAnimation = (currentAnimation + 1) % animationNames.Length;
    }
}
