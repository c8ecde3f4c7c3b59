/*
 * Returns the entry in joints nearest to point by a linear scan; joints must not be empty, and
 * ties keep the first match.
 */
using UnityEngine;

public class test : MonoBehaviour {
	public Vector3[] joints;
	public Vector3 point;
	
	public Vector3 ClosesJoint() {
		float distance = float.MaxValue;
		int i = -1;
		
		for(int j = 0; j < joints.Length; j++) {
			float d = Vector3.Distance(joints[j],point);
			if(d < distance) {
				distance = d;
				i = j;
			}
		}
		
		return joints[i];
	}
}
