/*
 * Moves a balloon along a fixed list of waypoints at moveSpeed units per second, starting on the
 * first waypoint and stopping on the last.
 */
using UnityEngine;

public class FollowThePath : MonoBehaviour
{
    [SerializeField] private Transform[] waypoints;
    [SerializeField] private float moveSpeed = 2f;
    private int waypointIndex = 0;

    void Start()
    {
        transform.position = waypoints[waypointIndex].transform.position;
    }
    void Update()
    {
        Move();
    }

    //Movement of the balloons 
    //balloons stops when they reach the end
    private void Move()
    {
        if (waypointIndex <= waypoints.Length - 1)
        {
            transform.position = Vector2.MoveTowards(transform.position, waypoints[waypointIndex].transform.position, moveSpeed * Time.deltaTime);

            // MoveTowards never overshoots, so the balloon lands on the target and the index
            // advances. Past the last waypoint the index exceeds the array, and Move does nothing.
            if (transform.position == waypoints[waypointIndex].transform.position)
            {
                waypointIndex += 1;
            }
        }
    }


}
