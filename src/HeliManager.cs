/*
 * Flies a helicopter through a fixed sequence of phases, each run as a nested coroutine. It flies
 * to startPoint, then to landPoint, descends to landDistance height, spawns one soldier per
 * SoldierMeta at 2.5-second intervals, waits two seconds, climbs to height 70, flies to endPoint
 * and deactivates itself. Each phase loops until Distance to targetPoint is 1 or less, then sets
 * the next state, which HeliBehavior dispatches on. Landing and take-off rewrite the position of
 * the landPoint transform itself, because targetPoint refers to it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Per-soldier setup copied into the spawned enemy's EnemyAlertBehavior; the spawn code does not
/// read either flag and sets both to true.
/// </summary>
[System.Serializable]
public class SoldierMeta
{
    public Transform dummyPoint;
    public Transform coverPoint;
    public bool hasRandomPath;
    public List<Transform> walkPoints;
    public bool isRandomBehavior;

}

public class HeliManager : MonoBehaviour
{
    [Header("\t Heli Settings")]
    public Transform startPoint;
    public Transform landPoint;
    public Transform endPoint;
    [Space(5f)]
    public float moveSpeed;
    public float turnSpeed;
    public float landDistance;

    [Header("\t Enemy Settings")]
    public GameObject enemyPrefab;
    public List<SoldierMeta> soldiersMeta;

    [SerializeField]
    private HeliState currentState;

    private Transform targetPoint;
    private Quaternion lookRot = Quaternion.identity;
    private Vector3 newDir = Vector3.zero;
    private Vector3 targetDir = Vector3.zero;

    // Use this for initialization
    void Start()
    {
        currentState = HeliState.Start;
        StartCoroutine(HeliBehavior());
    }
    /// <summary>
    /// Each phase coroutine runs to completion before the next dispatch, so only one phase is
    /// active at a time. targetPoint is set here for Start and Flying only; Landing and TakeOff
    /// keep landPoint from Flying, and EndPoint sets its own target.
    /// </summary>
    private IEnumerator HeliBehavior()
    {
        while (this.enabled)
        {
            switch (currentState)
            {
                case HeliState.Start:
                    this.targetPoint = startPoint;
                    yield return StartCoroutine(OnStartFly());
                    break;
                case HeliState.Flying:
                    this.targetPoint = landPoint;
                    yield return StartCoroutine(OnFlying());
                    break;
                case HeliState.Landing:
                    yield return StartCoroutine(OnLanding());
                    break;
                case HeliState.StartSpawn:
                    yield return StartCoroutine(OnStartSpawn());
                    break;
                case HeliState.EndSpawn:
                    yield return StartCoroutine(OnEndSpawn());
                    break;
                case HeliState.TakeOff:
                    yield return StartCoroutine(OnTakeOff());
                    break;
                case HeliState.EndPoint:
                    yield return StartCoroutine(OnEndPoint());
                    break;
                default:
                    break;
            }
            yield return null;
        }
        yield return null;
    }
    private IEnumerator OnStartFly()
    {
        while (Distance > 1f)
        {
            OnMove();
            OnTurn();
            yield return null;
        }
        currentState = HeliState.Flying;
        yield return null;
    }
    private IEnumerator OnFlying()
    {
        while (Distance > 1f)
        {
            OnMove();
            OnTurn();
            yield return null;
        }
        currentState = HeliState.Landing;
        yield return null;
    }
    private IEnumerator OnLanding()
    {
        // Lowers the target to height landDistance while keeping its x and z, then sinks 5 units
        // per second until within 1 unit of it.
        this.targetPoint.position = new Vector3(this.targetPoint.position.x, landDistance, this.targetPoint.position.z);

        while (Distance > 1f)
        {
            this.transform.Translate(-this.transform.up * 5f * Time.deltaTime);
            yield return null;
        }
        currentState = HeliState.StartSpawn;
        yield return null;
    }
    private IEnumerator OnStartSpawn()
    {
        yield return StartCoroutine(OnSpawnEnemies());
    }
    private IEnumerator OnEndSpawn()
    {
        yield return new WaitForSeconds(2f);
        currentState = HeliState.TakeOff;
    }
    private IEnumerator OnTakeOff()
    {
        // Raises the same landPoint target to height 70 and climbs at half moveSpeed; for example,
        // moveSpeed 20 climbs 10 units per second.
        this.targetPoint.position = new Vector3(this.targetPoint.position.x, 70f, this.targetPoint.position.z);

        while (Distance > 1f)
        {
            this.transform.Translate(this.transform.up * (moveSpeed / 2f) * Time.deltaTime);
            yield return null;
        }
        currentState = HeliState.EndPoint;
        yield return null;
    }
    private IEnumerator OnEndPoint()
    {
        targetPoint = endPoint;
        while (Distance > 1f)
        {
            OnMove();
            OnTurn();
            yield return null;
        }
        // Deactivating the object also stops its coroutines, so the flight runs once.
        this.gameObject.SetActive(false);
        yield return null;
    }
    private void OnMove()
    {
        // Translate uses local space by default, so the heli moves along its own forward axis,
        // which OnTurn keeps turning toward the target.
        this.transform.Translate(Vector3.forward * moveSpeed * Time.deltaTime);
    }
    /// <summary>
    /// newDir is recomputed only in the horizontal-flight states; other states reuse the last
    /// value. RotateTowards turns the forward vector toward the target by at most turnSpeed times
    /// deltaTime radians. At turnSpeed 1 and 60 fps this is about 0.017 rad, roughly one degree,
    /// per frame.
    /// </summary>
    private void OnTurn()
    {
        switch (currentState)
        {
            case HeliState.Start:
            case HeliState.Flying:
            case HeliState.EndPoint:
                targetDir = this.targetPoint.position - this.transform.position;
                this.newDir = Vector3.RotateTowards(this.transform.forward, this.targetDir, this.turnSpeed * Time.deltaTime, 0f);
                break;
            default:
                break;
        }
        this.transform.rotation = Quaternion.LookRotation(newDir);
    }

    /// <summary>
    /// Each soldier is instantiated under its dummyPoint, keeping the prefab's local offset. Its
    /// points are copied in before it is activated, so EnemyAlertBehavior has them when it starts.
    /// The 2.5-second gap means four soldiers take 10 seconds before EndSpawn.
    /// </summary>
    private IEnumerator OnSpawnEnemies()
    {
        for (int i = 0; i < soldiersMeta.Count; i++)
        {
            GameObject soldier = Instantiate(enemyPrefab, soldiersMeta[i].dummyPoint, false);
            EnemyAlertBehavior alertBehavior = soldier.GetComponent<EnemyAlertBehavior>();
            alertBehavior.dummyPoint = soldiersMeta[i].dummyPoint;
            alertBehavior.coverPoint = soldiersMeta[i].coverPoint;
            alertBehavior.walkPoints = soldiersMeta[i].walkPoints;
            alertBehavior.hasRandomPath = true;
            alertBehavior.isRandomBehavior = true;
            soldier.SetActive(true);
            yield return new WaitForSeconds(2.5f);
        }
        currentState = HeliState.EndSpawn;
        yield return null;
    }
     private float Distance
    {
        get
        {
            // Every phase's exit test reads this distance, so targetPoint must be set before a
            // phase starts.
            return Vector3.Distance(this.transform.position, this.targetPoint.position);
        }
    }
}
