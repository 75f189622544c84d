using UnityEngine;
using UnityEngine.AI;

public class WayPointControl : MonoBehaviour
{

    public NavMeshAgent navMeshAgent;
    public Transform[] waypoints;
    int m_CurrentWaypointIndex;

    // Start is called before the first frame update
    void Start()
    {
        navMeshAgent.SetDestination(waypoints[0].position);
    }

    // Update is called once per frame
    void Update()
    {
        
        if(navMeshAgent.remainingDistance < navMeshAgent.stoppingDistance){
            // Wraps around: with 3 waypoints, index 2 goes back to 0. Needs at least one waypoint.
            m_CurrentWaypointIndex = (m_CurrentWaypointIndex + 1) % waypoints.Length;
            navMeshAgent.SetDestination(waypoints[m_CurrentWaypointIndex].position);
        }
        
    }
}
