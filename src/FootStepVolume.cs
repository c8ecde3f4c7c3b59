/*
 * Holds a footstep sound for a box-collider volume and has no behaviour of its own.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class FootStepVolume : MonoBehaviour {
	public AudioClip footStepSound;
	
}
