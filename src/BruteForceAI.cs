using UnityEngine;

/// <summary>
/// Brute force AI that derives from NavMeshAI. Contains waypoint targets and uses NavMesh for navigation
/// </summary>
public class BruteForceAI : NavMeshAI
{
    public Transform[] waypoints;


    Transform targetPatrolPoint;
    int currentPatrolPointNum;

    /// <summary>
    /// Sets the target to the first waypoint.
    /// </summary>
    protected override void Start()
    {
        base.Start();


        // With no waypoints the target stays at the spawn position set in base.Start.
        if (waypoints.Length > 0)
            target = waypoints[0].position;
    }

    /// <summary>
    /// Overridden update to ensure NavMesh is always on on the AI.
    /// Increments waypoint to next index if enemy is at current waypoint.
    /// </summary>
    protected override void Update()
    {
        // Re-enabled every frame, so anything that disables the agent elsewhere only lasts until
        // the next Update.
        GetComponent<NavMeshAgent>().enabled = true;
        // With an empty waypoint array Update does nothing, including the base AI logic and
        // grenade check.
        if (waypoints.Length > 0)
        {
            // Compares only horizontal distance, using our own height, so waypoints at a different
            // y still count as reached within 0.1 units.
            if ((transform.position - new Vector3(target.x, transform.position.y, target.z)).magnitude < 0.1f)
                SetNewPatrolPoint();
            else
                base.Update();
        }
    }

    /// <summary>
    /// Sets the new patrol point.
    /// </summary>
    void SetNewPatrolPoint()
    {
        if (waypoints.Length > 0)
        {
            // Advances to the next index, wrapping to 0 after the last, e.g. with 3 waypoints: 0,
            // 1, 2, 0.
            if (currentPatrolPointNum + 1 < waypoints.Length)
            {
                target = waypoints[currentPatrolPointNum + 1].position;
                currentPatrolPointNum++;
            }
            else
            {
                target = waypoints[0].position;
                currentPatrolPointNum = 0;
            }
        }
    }
}
