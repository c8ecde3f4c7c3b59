/*
 * When not disabled, spawns waypoint objects as children along a named iTween path, about one per
 * two units of length, and tells each its fraction along the path. ClosestWayPoint then returns
 * the waypoint nearest a given position.
 */
using UnityEngine;
using System.Collections;

public class WaypointController : MonoBehaviour {
	public string m_fWaypointPath;
	public GameObject m_Waypoint;
	private ArrayList m_WaypointList;
	
	public bool disabled = true;
	
	private void Start()
	{
		if(!disabled)
		{
			m_WaypointList = new ArrayList ();
			Vector3[] waypointPath = iTweenPath.GetPath (m_fWaypointPath);
			float length = iTween.PathLength(waypointPath);
			int step = (int)(length/2f);
			
	        for (int i = 1; i < step; i++) 
			{
				// For a length of 10, step is 5, so waypoints sit at 0.2, 0.4, 0.6 and 0.8, and
				// both ends are skipped.
				float percentage = 1f/step*i;
				GameObject waypoint = (GameObject)Instantiate(m_Waypoint, iTween.PointOnPath(waypointPath, percentage), Quaternion.identity);
	            waypoint.transform.parent = gameObject.transform;
				waypoint.GetComponent<Waypoint>().Init (percentage);
				m_WaypointList.Add (waypoint);
	        }	
		}
	}
	
	public Waypoint ClosestWayPoint(Vector3 position)
	{
		// Needs at least one waypoint, so it cannot be used while the controller is disabled.
		float distance = Vector3.Distance(position, ((GameObject)m_WaypointList[0]).transform.position);
		GameObject closest = ((GameObject)m_WaypointList[0]);
		
		for(int i = 1; i < m_WaypointList.Count; i++)
		{
			float tempDistance = Vector3.Distance(position, ((GameObject)m_WaypointList[i]).transform.position);
			if(tempDistance < distance)
			{
				distance = tempDistance;
				closest = ((GameObject)m_WaypointList[i]);
			}
		}
		
		return closest.GetComponent<Waypoint>();
	}
}
