/*
 * Marks a pooled object with the pool that created it, so returning it can check ownership.
 */
using UnityEngine;

public class PoolHandler : MonoBehaviour
{
    public ObjectPooling Current_Pool;
   
}
