using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the obstacle children (tagged "death") that PlatformGenerator randomizes on each reuse.
/// </summary>
public class ObstaclesScript : MonoBehaviour
{
    public List<GameObject> obstacleObjects;

    public void RandomizeObstacles()
    {
        // Int Range excludes the max, so each obstacle is on or off with even odds.
        foreach (GameObject obstacle in obstacleObjects)
        {
            obstacle.SetActive(Random.Range(0, 2) == 1);
        }
    }
}
