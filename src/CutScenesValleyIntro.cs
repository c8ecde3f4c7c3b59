/// <summary>
/// Stops birdyIdleAnimator, then passes the cut scene index to the base class to play.
/// </summary>
public class CutScenesValleyIntro : CutScenesBase {
	
	public IdleAnimator birdyIdleAnimator;
	
	public override void PlayCutScene(int index) {
		
		birdyIdleAnimator.StopAnimating();
		
		base.PlayCutScene (index);
	}
}
