/*
 * Shows one pooled checklist row per TaskMeta under contentPanel. Rows are rebuilt rather than
 * edited in place. OnEnable, OnUpdateTaskMeta and AddTasks return the existing rows to the pool,
 * then fetch fresh ones and set each up through SetupTaskUI for the in-game screen. OnDisable
 * returns the rows.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaskUiManager : MonoBehaviour
{
    public ObjectPooling objectPooling;

    public List<TaskMeta> AllTasks;
    public Transform contentPanel;

    private void OnEnable()
    {
        // AllTasks must be non-null here. Removing first keeps rows from doubling when the panel
        // is enabled again.
        if (AllTasks.Count > 0)
        {
            
            RemoveElements();
        }
        if (AllTasks.Count > 0)
        {
            AddElements();
        }
            
    }
    private void OnDisable()
    {
        if (AllTasks.Count > 0)
        {
            RemoveElements();
        }
        
    }
    private void OnSetupTask(TaskMeta taskMeta)
    {
        GameObject row = objectPooling.GetPooledObject();
        // Setting the parent keeps the row's world scale, so localScale is reset to one under the
        // panel.
        row.transform.parent = contentPanel;
        row.transform.localScale = Vector3.one;

        row.GetComponent<SetupTaskUI>().OnSetupTask(taskMeta, TaskUIType.InGame, this);
        row.SetActive(true);
    }
    private void AddElements()
    {
        foreach (TaskMeta item in AllTasks)
        {
            OnSetupTask(item);           
        }
    }
    private void RemoveElements()
    {
        foreach (TaskMeta item in AllTasks)
        {
            // Always takes child 0. This relies on the return moving the row out from under
            // contentPanel. There is no row to take before the first add, or after OnDisable
            // returned them.
            if (contentPanel.childCount == 0)
            {
                break;
            }
            GameObject row = contentPanel.GetChild(0).gameObject;
            objectPooling.ReturnPooledObject(row);
        }
    }
    /// <summary>
    /// For each task of the given type, progress rises to count if count is higher, and the task is
    /// done when progress equals the total. For example, count 3 on 2/5 gives 3/5, and count 5
    /// gives 5/5 done. All rows are then rebuilt to show the change.
    /// </summary>
    public void OnUpdateTaskMeta(int count,Task_Type taskType)
    {
        foreach (TaskMeta item in AllTasks)
        {
            if(item.Type == taskType)
            {       
                
                // Progress only ever rises here, toward the count passed in.
                if(count >= item.CurrentProgress)
                {
                    item.CurrentProgress = count;
                }
                if(item.CurrentProgress == item.TotalProgress)
                {
                    print("is done...");
                    item.IsDone = true;
                }
            }
        }
        RemoveElements();
        AddElements();

    }
    // assign all tasks
    public void AddTasks(List<TaskMeta> allTasks)
    {
        print("Add tasks");
        if(AllTasks.Count > 0)
        {
            // Removal runs while AllTasks still holds the old list, because RemoveElements takes
            // one row per entry. allTasks must be non-null for the count check below.
            RemoveElements();
            AllTasks = null;
        }
        
        AllTasks = allTasks;
        if(AllTasks.Count > 0)
        {
            AddElements();
        }
        
    }
}
