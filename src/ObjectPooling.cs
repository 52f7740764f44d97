/*
 * Keeps inactive instances of targetPrefab on a stack. GetPooledObject pops one, or instantiates a
 * new one carrying a PoolHandler that names this pool. ReturnPooledObject reparents an object
 * under the pool, deactivates it and pushes it; an object from another pool is destroyed instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPooling : MonoBehaviour
{
    public GameObject targetPrefab;
    Stack<GameObject> inActives = new Stack<GameObject>();


    public GameObject GetPooledObject()
    {
        GameObject obj = null;

        if (inActives.Count > 0)
        {
            obj = inActives.Pop();
        }
        else
        {
            obj = Instantiate(targetPrefab);

            obj.AddComponent<PoolHandler>().Current_Pool = this;
        }

        // Both paths return an unparented object. A reused one is still inactive, so callers
        // activate it themselves.
        obj.transform.parent = null;
        return obj;
    }

    public void ReturnPooledObject(GameObject returnToPool)
    {
        PoolHandler handler = returnToPool.GetComponent<PoolHandler>();

        if (handler.Current_Pool == this)
        {
            // Reparenting under the pool moves a row out of the content panel, which
            // TaskUiManager.RemoveElements relies on when it always takes child 0.
            returnToPool.transform.parent = transform;
            returnToPool.SetActive(false);
            inActives.Push(returnToPool);
        }
        else
        {
            Debug.LogWarning("This object don't belong to this Object Pooler...");
            Destroy(returnToPool);
        }
    }
}
