/*
 * While isRandomBehavior stays true, repeatedly gives the TDKAI_Brain a random walk point and then
 * waits a random 6 to 12 seconds before choosing again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyAlertBehavior : MonoBehaviour
{
    public Transform dummyPoint;
    public Transform coverPoint;

    public bool hasRandomPath;
    public List<Transform> walkPoints;
    public bool isRandomBehavior;

    void Start()
    {
        StartCoroutine(RandomBehavior());
    }

    IEnumerator RandomBehavior()
    {
        // The flag is read only between waits, so clearing it ends the loop after the current
        // wait; walkPoints must hold at least one entry.
        while (isRandomBehavior)
        {
            GetComponent<TDKAI_Brain>().waypoint = GetRandomPoint;
            yield return new WaitForSeconds(GetRandomWait);
        }
        yield return null;
    }

    float GetRandomWait { get { return Random.Range(6f, 12f); } }
    Transform GetRandomPoint { get { return walkPoints[Random.Range(0 , walkPoints.Count)]; } }
}
