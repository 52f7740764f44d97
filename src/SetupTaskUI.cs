/*
 * Fills one task row from a TaskMeta and a screen type. OnSetupTask first marks tasks that reached
 * their total as done, counting MaxBullet and MaxTime as failed, then sets width and message per
 * screen and shows a tick or cross only on game over. While enabled, the row listens to the time
 * and civilian-kill events. The time event rewrites a MaxTime task's message with the value
 * passed, in red below 25. A civilian kill marks a DontKillCivilian task done and failed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One task row in the checklist. Rows come from the object pool and are set up again on each
/// reuse. Any tick or cross icon enabled earlier is turned off first.
/// </summary>
public class SetupTaskUI : MonoBehaviour
{
    public Image tickBG;
    public Image tickIcon;
    public Image crossIcon;
    public Text msgLbl;
    public Text rewardLbl;
    

    private TaskMeta taskMeta;
    private TaskUIType taskUIType;

    private void OnEnable()
    {
        EventsManager.OnCheckTime += EventsManager_OnCheckTime;
        EventsManager.CivilianKill += EventsManager_OnCivilianKill;
    }

    private void OnDisable()
    {
        EventsManager.OnCheckTime -= EventsManager_OnCheckTime;
        EventsManager.CivilianKill -= EventsManager_OnCivilianKill;
    }
    public void OnSetupTask(TaskMeta _taskMeta, TaskUIType type, TaskUiManager taskManger = null, bool isGameOver = false)
    {

        taskMeta = null;
        taskMeta = _taskMeta;
        taskUIType = type;

        string message = taskMeta.Message;
        // The reward label is shown only when isGameOver is true; OnGameOver enables it as well.
        rewardLbl.enabled = isGameOver;
        // For MaxBullet and MaxTime, reaching the total means failure. Progress is clamped, so 12
        // of 10 becomes 10/10.
        if (taskMeta.CurrentProgress >= taskMeta.TotalProgress)
        {
            taskMeta.IsDone = true;
            if(taskMeta.Type == Task_Type.MaxBullet || taskMeta.Type == Task_Type.MaxTime)
            {
                taskMeta.IsFail = true; 
            }
            taskMeta.CurrentProgress = taskMeta.TotalProgress;
           
        }

        switch (type)
        {
            case TaskUIType.GameStart:
                OnGameStart(message);
                break;
            case TaskUIType.InGame:
                OnInGame(message);
                break;
            case TaskUIType.GameOver:
                OnGameOver(message);
                break;
        }


        // Both icons are cleared first because a reused row may still show one from earlier.
        tickIcon.gameObject.SetActive(false);
        crossIcon.gameObject.SetActive(false);
        if (type == TaskUIType.GameOver && taskMeta.IsDone == true)
        {
            if (taskMeta.IsFail == true)
            {
                crossIcon.gameObject.SetActive(true);
                
            }
            else
            {
                tickIcon.gameObject.SetActive(true);
            }

        }

    }
    private void OnGameStart(string msg)
    {
        tickBG.gameObject.SetActive(false);
        this.GetComponent<LayoutElement>().minWidth = 380;
        ShowMessage(msg);
    }
    private void OnInGame(string msg)
    {
        tickBG.gameObject.SetActive(false);
        this.GetComponent<LayoutElement>().minWidth = 380;
        ShowMessage(msg);

    }
    private void OnGameOver(string msg)
    {
        this.GetComponent<LayoutElement>().minWidth = 600;
        ShowMessage(msg);
        // A failed task shows no reward.
        if (taskMeta.IsFail)
        {
            this.rewardLbl.text = "$ 0";
        }
        else if (taskMeta.Type == Task_Type.DontKillCivilian)
        {
            this.rewardLbl.text = "$ " + taskMeta.XP;
        }
        else
        {
            // Integer arithmetic: XP 300 at 2 of 3 gives 600/3 = 200, while XP 100 at 1 of 3 gives
            // 33. TotalProgress must be nonzero. A DontKillCivilian task that did not fail earns
            // its full XP.
            this.rewardLbl.text = "$ " + (taskMeta.XP * taskMeta.CurrentProgress) / taskMeta.TotalProgress;
        }
        this.rewardLbl.GetComponent<Text>().enabled = true;
    }
    private void ShowMessage(string msg)
    {

        switch (taskUIType)
        {
            case TaskUIType.GameStart:
                msgLbl.text = msg;
                break;
            case TaskUIType.InGame:
            case TaskUIType.GameOver:
                // AllKill, Headshot and MaxBullet append progress, for example " (3/5)"; other
                // types show the bare message.
                switch (taskMeta.Type)
                {
                    case Task_Type.AllKill:
                        msgLbl.text = msg + " (" + taskMeta.CurrentProgress + "/" + taskMeta.TotalProgress + ")";
                        break;
                    case Task_Type.Headshot:
                        msgLbl.text = msg + " (" + taskMeta.CurrentProgress + "/" + taskMeta.TotalProgress + ")";
                        break;
                    case Task_Type.MaxBullet:
                        msgLbl.text = msg + " (" + taskMeta.CurrentProgress + "/" + taskMeta.TotalProgress + ")";
                        break;                   
                    default:
                        msgLbl.text = msg;
                        break;
                }
                break;

        }
    }
    private void EventsManager_OnCheckTime(float value)
    {
        // The color tag is Unity rich text, so the Text must have rich text enabled; a value of 20
        // shows in red.
        if (this.taskMeta.Type == Task_Type.MaxTime)
        {
            if (value < 25f)
            {
                this.msgLbl.text = this.taskMeta.Message + "  <color='red'>" + value + "</color>s";
            }
            else
            {
                this.msgLbl.text = this.taskMeta.Message + "  " + value + "s";
            }
        }

    }
    private void EventsManager_OnCivilianKill()
    {
        // The row's labels are not redrawn here; the flags show up the next time OnSetupTask runs.
        if(taskMeta.Type == Task_Type.DontKillCivilian)
        {
            taskMeta.IsDone = true;
            taskMeta.IsFail = true;
        }
    }
}
