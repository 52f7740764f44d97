/*
 * Runs enemy waves from wavesEnemy, where each entry is the enemy count for one wave. Enabling
 * starts the first wave through AircraftCR.DropSoldiers; each OnEnemyDead adds a kill and re-runs
 * ShowWave, which spawns the next wave at spwanPoint only when kills exactly equal the sum of all
 * earlier waves. Spawned enemies go into enemies, which GetEnemyCoverPoint counts when handing out
 * free WavesPoint covers round-robin and marking them used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SelnoRel
{
    public class WavesManager : MonoBehaviour
    {

        [Header("Waves")]
        public GameObject enemyPrefab;
        public Transform spwanPoint;
        public List<GameObject> enemies;
        public List<int> wavesEnemy;
        public int totalNumberOfEnemy;
        private int currentWave;
        private GameObject enemy;
        public int totalKilledEnemy;
        private int nextWaveRequiredKill = 1;

        private void OnEnable()
        {
            // The total is computed before the first wave so ShowWave can stop once every enemy is
            // dead.
            totalNumberOfEnemy = TotalEnemyInWaves();
            if (SoundController.Instance)
            {
                SoundController.Instance.PlaySound(SoundController.SoundType.StartFireOfficer);
            }
            ShowEnemyWave();
        }

        public List<WavesPoint> wavesPoints;
        public int currentWavesPoint;

        /// <summary>
        /// Advances before reading, so from currentWavesPoint 0 with three points the calls return
        /// indices 1, 2, 0, then wrap again.
        /// </summary>
        WavesPoint EnemyCoverPoint()
        {
            currentWavesPoint++;
            if (currentWavesPoint >= wavesPoints.Count)
            {
                currentWavesPoint = 0;
            }
            return wavesPoints[currentWavesPoint];
        }
        private int remainingEnemies;

        /// <summary>
        /// Counts entries still alive; a destroyed GameObject compares equal to null under Unity's
        /// == operator, so dead enemies drop out of the count.
        /// </summary>
        private int GetRemainingEnemy()
        {
            remainingEnemies = 0;
            for (int i = 0; i < enemies.Count; i++)
            {
                if (enemies[i] != null)
                {
                    remainingEnemies++;
                }
            }
            return remainingEnemies;
        }
        WavesPoint _cover;
        /// <summary>
        /// Hands out a cover only when there are at least as many points as living enemies. It
        /// tries each point once, starting after the last one returned, marks the first unused one
        /// as used and returns it; otherwise it returns null.
        /// </summary>
        public WavesPoint GetEnemyCoverPoint()
        {
            _cover = null;
            print("cover" + wavesPoints.Count + "remain" + GetRemainingEnemy());
            if (wavesPoints.Count >= GetRemainingEnemy())
            {
                for (int i = 0 ; i < wavesPoints.Count ; i++)
                {
                    _cover = EnemyCoverPoint();
                    if (_cover.isUsed == false)
                    {
                        _cover.isUsed = true;
                        return _cover;
                    }
                    else
                    {
                        _cover = null;
                        print("loop");
                    }
                }
            }
            return _cover;
        }

        public void ShowEnemyWave()
        {
            StopCoroutine("ShowWave");
            StartCoroutine(ShowWave());
        }

        /// <summary>
        /// The first branch handles wave 0 through the aircraft; the second spawns later waves,
        /// once earlier waves are fully killed.
        /// </summary>
        private IEnumerator ShowWave()
        {
            // Once every enemy in all waves is killed, nothing more is spawned.
            if (totalKilledEnemy >= totalNumberOfEnemy)
            {
                yield break;
            }

            if (currentWave.Equals(0) && wavesEnemy.Count > 0)
            {
                print("wave count :" + wavesEnemy[currentWave]);
                AircraftCR.Instance.DropSoldiers(wavesEnemy[currentWave]);
                currentWave++;
            }
            else if (currentWave > 0 && wavesEnemy.Count > (currentWave) && GetNextWavePermission() == true)
            {
                // Enemies appear one per second at the spawn point; for a wave of 4 that takes
                // about 4 seconds before the aircraft is told to attack.
                for (int i = 0 ; i < wavesEnemy[currentWave] ; i++)
                {
                    enemy = Instantiate(enemyPrefab, spwanPoint.position, enemyPrefab.transform.rotation);
                    enemies.Add(enemy);
                    yield return new WaitForSeconds(1);
                }
                // currentWave advances only after the whole wave is out, so a kill during spawning
                // re-checks the same wave and finds the kill count no longer matches.
                currentWave++;
                print("i am here");
                AircraftCR.Instance.Attack();
            }
            else if (GetNextWavePermission() == true)
            {
                // Reached when permission holds but no wave entries are left.
                Debug.Log(currentWave + " Waves Enemy Greater Then instantiate Point ...check in Waves");
            }

            StopCoroutine(ShowWave());
        }

        /// <summary>
        /// The kill is counted before ShowWave runs, which GetNextWavePermission relies on.
        /// </summary>
        public void OnEnemyDead()
        {
            totalKilledEnemy++;
            ShowEnemyWave();
        }

        /// <summary>
        /// True only on the kill that finishes every earlier wave. For waves {3,2} at currentWave
        /// 1, this is the kill where totalKilledEnemy reaches 3, because OnEnemyDead has already
        /// counted the kill before checking.
        /// </summary>
        private bool GetNextWavePermission()
        {
            nextWaveRequiredKill = 0;
            for (int i = 0 ; i < currentWave ; i++)
            {
                nextWaveRequiredKill += wavesEnemy[i];
            }
            if (nextWaveRequiredKill == totalKilledEnemy)
            {
                print("Required Kills True :" + nextWaveRequiredKill);
                return true;
            }
            else
            {
                print("Required Kills False:" + nextWaveRequiredKill);
                return false;
            }
        }


        private int TotalEnemyInWaves()
        {
            int totalEnemies = 0;
            for (int i = 0 ; i < wavesEnemy.Count ; i++)
            {
                totalEnemies += wavesEnemy[i];
            }

            // An empty list or all-zero counts gives 0, which is logged as an error; ShowWave then
            // stops at once since 0 kills already meets the total.
            if (totalEnemies == 0)
            {
                Debug.LogError("Please insert Enemy in Waves list...");
            }
            return totalEnemies;
        }

    }
}
