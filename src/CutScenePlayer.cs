/*
 * A concrete subclass that adds nothing, so the base's cut scene logic can be used as a component.
 */
using UnityEngine;

public class CutScenePlayer : CutScenesBase 
{

}
