/*
 * Walks between the positions of the nodes objects in random order. It switches to a burst of
 * random animations when either a random walk time runs out or the tween arrives. Each burst stops
 * every coroutine and the tween, plays a random clip, and after that clip's length either plays
 * another or walks on to a new node.
 */
using UnityEngine;
using System.Collections;

public class MrLump : MonoBehaviour 
{
	public GameObject[] nodes;
	Vector3[] pathNodes;
	Vector3 currentPathNode;
	
	public float speed;
	public AnimationClip walkAnimation;
	public AnimationClip[] animationsToRandomize;
	public float lowerRandomWalkTime;
	public float upperRandomWalkTime;
	
	public float chanceOfAnotherAnimation;
	
	float randomTime;
	
	void Start () 
	{
		// Node positions are copied once here, so moving a node object later does not change the
		// path.
		pathNodes = new Vector3[nodes.Length];
		for(int i = 0; i < pathNodes.Length; i++)
		{
			pathNodes[i] =  nodes[i].transform.position;
		}
		
		// Starting at node 0 makes the first NextPath pick a different node.
		currentPathNode = pathNodes[0];
		
		StartWalking();
		NextPath();
	}
	
	void StartWalking()
	{
		randomTime = Random.Range(lowerRandomWalkTime, upperRandomWalkTime);
		animation.CrossFade(walkAnimation.name);
		
		// Walk starts the burst after randomTime seconds unless the tween arrives first.
		StartCoroutine(Walk());
	}
	
	IEnumerator Walk()
	{
		yield return new WaitForSeconds(randomTime);
		StartRandomStuff();
	}
	
	void NextPath()
	{
		Vector3 currentNode;
		do
		{
			currentNode = pathNodes[Random.Range(0, pathNodes.Length)];
		}
		while(currentNode == currentPathNode);
		
		currentPathNode = currentNode;
		
		iTween.MoveTo(gameObject, iTween.Hash("position", currentPathNode, "speed", speed, "easetype", "linear","oncomplete","StartRandomStuff" , "Looktarget", currentPathNode, "looktime", 2.0f));
	}
	
	void StartRandomStuff()
	{
		// This cancels the pending Walk timer when the tween arrives first, and iTween.Stop below
		// cancels the tween when the timer fires first. As a result, each walk leads to exactly
		// one burst.
		StopAllCoroutines();
		int animationIndexToPlay = Random.Range(0, animationsToRandomize.Length);
		animation.CrossFade(animationsToRandomize[animationIndexToPlay].name);
		iTween.Stop(gameObject);
		StartCoroutine(WaitForEndAnimation(animationsToRandomize[animationIndexToPlay].length));
		
	}
	
	IEnumerator WaitForEndAnimation(float time)
	{
		yield return new WaitForSeconds(time);
		
		if(MoreAnimation())
		{
			StartRandomStuff();
		}
		else
		{
			StopRandomStuff();
		}
		
	}
	
	bool MoreAnimation()
	{
		int random = Random.Range(0, 100);
		// The roll is 0..99, so a chanceOfAnotherAnimation of 30 continues on 0..30, which is 31
		// chances in 100.
		if(random > chanceOfAnotherAnimation)
		{
			return false;
		}
			
		return true;
	
	}
	
	void StopRandomStuff()
	{
		StartWalking();
		NextPath();
	}
}
