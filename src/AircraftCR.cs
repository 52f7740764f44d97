using System.Collections;
using SelnoRel;
using UnityEngine;

/// <summary>
/// Air-raid controller of a level. Attack() sends one aircraft on a strike run over the level,
/// raising the HUD air-raid alert and offering the anti-aircraft gun; DropSoldiers(count) drops a
/// wave of soldiers at the drop point for the WavesManager.
/// </summary>
public class AircraftCR : MonoBehaviour
{
    public static AircraftCR Instance;

    [Header("Strike Run")]
    // Prefab with an AircraftController (and a collider for the guns to hit).
    public GameObject aircraftPrefab;
    public Transform runStart;
    public Transform runEnd;

    [Header("Soldier Drop")]
    public GameObject enemyPrefab;
    public Transform dropPoint;
    public float dropInterval = 1f;
    public WavesManager wavesManager;

    void Awake()
    {
        Instance = this;
    }

    public void Attack()
    {
        GameObject aircraft = Instantiate(aircraftPrefab, runStart.position, runStart.rotation);
        aircraft.GetComponent<AircraftController>().destination = runEnd;

        RFPSUIController.SharedInstance.ActivateAirCraftAlert();
        RFPSUIController.SharedInstance.ActivateAntiAirCraftButton();
    }

    public void DropSoldiers(int count)
    {
        StartCoroutine(Drop(count));
    }

    // One soldier every dropInterval seconds. Each one counts among the wave's living enemies and
    // runs to a free cover point of the waves when it is alerted (Enemy_Controller.Destination).
    IEnumerator Drop(int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject soldier = Instantiate(enemyPrefab, dropPoint.position, dropPoint.rotation);
            wavesManager.enemies.Add(soldier);
            WavesPoint cover = wavesManager.GetEnemyCoverPoint();
            if (cover != null)
            {
                soldier.GetComponent<Enemy_Controller>().Destination = cover.point.gameObject;
            }
            yield return new WaitForSeconds(dropInterval);
        }
    }
}
