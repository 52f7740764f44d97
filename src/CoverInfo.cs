/*
 * Holds the inspector setup of one cover spot: whether it can be taken, where the player stands,
 * how they enter, exit and climb, and which covers follow it. OnChangeNextCoverStatus opens or
 * closes every listed follow-up cover at once, setting its isTakeCover flag and showing or hiding
 * its indication effect to match.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoverInfo : MonoBehaviour
{
    [Space(15)]
    public string Name;

    [Space(10)]
    public bool isStartPoint;
    public bool isTakeCovered;
    public bool isTakeCover;

    [Space(10)]
    [Tooltip("How far player from cover, to take!")]
    public float takeCoverDistance;
    [Tooltip("Setup target point inside cover, where player can take position for cover.")]
    public Transform targetPoint;

    [Header("\t Move Setup")]
    [Tooltip("Setup player move speed basis of this moveBehavior.")]
    public MoveBehavior moveBehavior;

    [Header("\t Effects Behavior")]
    [Tooltip("Cover indication effect.")]
    public GameObject indicationEffect;
    [Tooltip("Cover selection effect.")]
    public GameObject selectedEffect;

    [Header("\t Enter Exit Type Setup")]
    [Tooltip("How player behave when enter cover.")]
    public EnterType enterType;
    [Tooltip("How player behave when exit from cover.")]
    public ExitType exitType;

    [Header("\t Next Covers")]
    public List<CoverInfo> nextCoverPointEffects;

    [Header("\t Climb Setup")]
    [Tooltip("Setup climb end point hight, where player take final position.")]
    [Range(0.1f, 2)]
    public float ClimbHight = 0.1f;

    /// <summary>
    /// Each entry in nextCoverPointEffects needs an indicationEffect assigned, since both the entry
    /// and its effect are used directly.
    /// </summary>
    public void OnChangeNextCoverStatus(bool status)
    {
        foreach (CoverInfo info in nextCoverPointEffects)
        {
            info.isTakeCover = status;
            info.indicationEffect.SetActive(status);
        }
    }
}
