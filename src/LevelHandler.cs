/*
 * Holds one level's settings and runs its progress. It keeps a static instance for other code,
 * reports kill and bomb-defuse counters to the GameController UI, switches on enemy waves in turn,
 * and runs a timed reinforcement alert and a repeating air raid. Awake hides the listed objects,
 * OnEnable sets the instance and starts the raid loop, and Start pushes the first counter values
 * to the UI. UpdateEnemyKillCount and UpdateBombDefuseCount are called from outside as enemies die
 * or bombs are defused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SelnoRel;
using UnityEngine.SceneManagement;

public class LevelHandler : MonoBehaviour
{
   
    public static LevelHandler instance;

    [Header("\t Player Settings")]
    public Transform playerStartingPosition;
    public Vector3 startRotationAngles;

    [Header("\t Task Info Settings")]
    public List<TaskMeta> AllTask;

    [Header("\t Reward Info Settings")]
    public List<RewardMeta> AllRewards;
    int currentWaveIndex;
    int levelTotalWaves;

    [Header("\t Level End Settings")]
    public GameObject endPoint;

    [Header("\t Other Settings")]
    public int levelKilledEnemies;
    public int headShotKilled;


    [Header("\t Civilian Settings")]
    public bool hasCivilian;
    public int totalCivilian;
    public List<GameObject> civilianPrefabs;
    public List<Transform> civilianPath;

    [Header("\t Other Settings")]
    public GameObject[] ObjsToHide;
    public string titleDetails;
    public string levelStartDetails;
    public string levelCompleteDetails;
    public string levelFailDetails;
    public bool isKillEnemies;

    public bool isDefuseBomb;

    public bool isLimitedTime;

    public AircraftCR airCraftController;

    public bool isAirCraftRaid;

    public GameObject LastAttackingEnemeies;
    public int timeDelayToAlert;
    [HideInInspector]
    public bool isAttackingEnemies;
    public string[] levelSideObjective;
    public GameController gc;

    public int TotalEnemies;
    public int totalKilledEnemiesToReinforcement;
    [HideInInspector]
    public int killedEnemies;
    public GameObject[] EnemyWaves;
    public int[] WavesIndex;

    int currentWave;

    int enemyKilledInWave;

    public float totalTime = 180f;

    public int totalBombsToDefuse;

    int bombDefused;
    void OnEnable()
    {
		// The first LevelHandler to be enabled keeps the instance, and later ones leave it as it
		// is.
		if (instance == null)
		{
			instance = this;			
		}
		if(isAirCraftRaid)
		StartCoroutine(AirRaid());

        // Stops any siren left over from an earlier alert when the level is enabled.
        if (SoundController.Instance)
        {
            SoundController.Instance.StopMusic(SoundController.SoundType.Siren);
        }
    }

   /// <summary>
   /// Sounds the siren for timeDelayToAlert seconds and then activates the last attacking group.
   /// isAttackingEnemies is true only during that wait.
   /// </summary>
   IEnumerator ActiveEnemies()
    {
        isAttackingEnemies = true;
        if (SoundController.Instance)
        {
            SoundController.Instance.PlayMusic(SoundController.SoundType.Siren);
        }
        yield return new WaitForSeconds(timeDelayToAlert);

        LastAttackingEnemeies.SetActive(true);
        isAttackingEnemies = false;
        if (SoundController.Instance)
        {
            SoundController.Instance.StopMusic(SoundController.SoundType.Siren);
        }
        StopCoroutine("ActiveEnemies");
    }

    /// <summary>
    /// With a controller, this attacks twice five seconds apart, waits 35 seconds and then starts a
    /// fresh run, so a pair of attacks comes every 40 seconds.
    /// </summary>
    IEnumerator AirRaid()
    {
        if (airCraftController)
        {

            airCraftController.Attack();
            yield return new WaitForSeconds(5f);
            airCraftController.Attack();
            yield return new WaitForSeconds(35f);
            StopCoroutine(AirRaid());
            StartCoroutine(AirRaid());

        }
        else
        {
            // Without a controller it waits 5 seconds, looks one up and starts a new run, so a scene
            // with no AircraftCR retries the search every 5 seconds.
            yield return new WaitForSeconds(5f);
            airCraftController = FindObjectOfType<AircraftCR>();
            StopCoroutine(AirRaid());
            StartCoroutine(AirRaid());
        }

    }
    void Awake()
    {
        foreach (GameObject g in ObjsToHide)
        {
            g.SetActive(false);
        }
    }

    void Start()
    {
        if (isKillEnemies)
        {
            gc.UpdateUI(killedEnemies, TotalEnemies, false,true);
        }
		if (isDefuseBomb)
		{
			gc.UpdateBombDefuseUI(bombDefused, totalBombsToDefuse);
		}
		if (isLimitedTime)
		{
			RFPSUIController.SharedInstance.SetTotalTime(totalTime);
		}
        
    }


    public int getCurrentWaveIndex()
    {
        return currentWaveIndex;
    }

    /// <summary>
    /// Each kill is counted in three ways: the level total shown in the UI, the reinforcement
    /// trigger and the current wave's tally.
    /// </summary>
    public void UpdateEnemyKillCount(bool isHeadshot)
    {
        killedEnemies++;
        // The test is for equality, so the alert fires once, on the exact kill that reaches the
        // threshold.
        if(killedEnemies==totalKilledEnemiesToReinforcement)
        {
            StartCoroutine(ActiveEnemies());
        }
        gc.UpdateUI(killedEnemies,TotalEnemies,isHeadshot,false);
        enemyKilledInWave++;
        // WavesIndex[currentWave] is the number of kills that ends the current wave, and the next
        // wave starts only if one remains. Example: with WavesIndex {3,4} and two waves, the third
        // kill moves to wave 1 and activates EnemyWaves[1]. After that, currentWave+1 is 2, which
        // is not below 2, so no further wave starts.
        if (enemyKilledInWave == WavesIndex[currentWave] && (currentWave + 1 < EnemyWaves.Length))
        {
            enemyKilledInWave = 0;
            currentWave++;
            // The call is made by name with a one-second delay, and generateNextWave reads
            // currentWave when it runs, after the increment.
            Invoke("generateNextWave", 1);

        }
    }
	public void UpdateBombDefuseCount()
	{
		bombDefused++;
		gc.UpdateBombDefuseUI(bombDefused, totalBombsToDefuse);
	}
    void generateNextWave()
    {
        EnemyWaves[currentWave].SetActive(true);
    }
}
