// Host example: plays the engine's part for the game's scripts. It registers the scene builders,
// loads Main_Menu, then runs frames from typed commands, one a line (see README). No game logic.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Object = UnityEngine.Object;

static class Program
{
    const float Step = 1f / 60f;

    static int Main(string[] args)
    {
        MenuScene.UnlockAll = Array.IndexOf(args, "--unlock-all") >= 0;
        Host.RegisterScene("Main_Menu", () => Build("Main_Menu", MenuScene.Build));
        Host.RegisterScene("Game_Play", () => Build("Game_Play", GameScene.Build));
        Host.LoadScene("Main_Menu");
        Console.WriteLine("Commands: click NAME, press|release|tap BUTTON, axis NAME VALUE, look DX DY [NAME], wait SECONDS, show, quit");
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#"))
            {
                continue;
            }
            if (w[0] == "quit")
            {
                break;
            }
            try
            {
                Command(w);
            }
            catch (Exception e)
            {
                // Unity logs a script's exception and plays on; so does the host.
                Console.WriteLine("exception: " + e);
            }
        }
        Console.WriteLine(Host.QuitRequested ? "Application quit." : "Done.");
        return 0;
    }

    static string scene;

    static void Build(string name, Action build)
    {
        scene = name;
        Console.WriteLine("scene " + name);
        build();
    }

    static void Command(string[] w)
    {
        float a, b;
        switch (w[0])
        {
            case "click" when w.Length == 2:
                Click(w[1]);
                break;
            case "press" when w.Length == 2:
                CrossPlatformInputManager.SetButtonDown(w[1]);
                Frame();
                break;
            case "release" when w.Length == 2:
                CrossPlatformInputManager.SetButtonUp(w[1]);
                Frame();
                break;
            case "tap" when w.Length == 2:
                CrossPlatformInputManager.SetButtonDown(w[1]);
                Frame();
                CrossPlatformInputManager.SetButtonUp(w[1]);
                Frame();
                break;
            case "axis" when w.Length == 3 && Number(w[2], out a):
                // A slider on screen with that name is dragged to the value; else a virtual stick axis.
                Slider slider = Find<Slider>(w[1]);
                if (slider != null)
                {
                    slider.value = a;
                }
                else
                {
                    CrossPlatformInputManager.SetAxis(w[1], a);
                }
                Frame();
                break;
            case "look" when (w.Length == 3 || w.Length == 4) && Number(w[1], out a) && Number(w[2], out b):
                Look(new Vector2(a, b), w.Length == 4 ? w[3] : null);
                break;
            case "wait" when w.Length == 2 && Number(w[1], out a) && a >= 0:
                for (int i = Math.Max(1, (int)Math.Round(a / Step)); i > 0 && !Host.QuitRequested; i--)
                {
                    Frame();
                }
                break;
            case "show" when w.Length == 1:
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + string.Join(" ", w));
                break;
        }
    }

    static bool Number(string s, out float value)
    {
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    internal static void Frame()
    {
        AnimationAssets(Step * Time.timeScale);
        Host.Frame(Step);
    }

    // The component of type T on the first active object named name, or null.
    internal static T Find<T>(string name) where T : Component
    {
        foreach (T c in Object.FindObjectsOfType(typeof(T)))
        {
            if (c.gameObject.name == name)
            {
                return c;
            }
        }
        return null;
    }

    internal static void Click(string name)
    {
        Button button = Find<Button>(name);
        if (button == null)
        {
            Console.WriteLine("no button on screen: " + name);
            return;
        }
        if (!button.interactable || !button.enabled)
        {
            Console.WriteLine("button not interactable: " + name);
            return;
        }
        button.onClick.Invoke();
        Frame();
    }

    // A one-frame drag on the look pad (UI_Aim), or on the active object named target.
    internal static void Look(Vector2 delta, string target)
    {
        GameObject pad = null;
        if (target != null)
        {
            Transform t = Find<Transform>(target);
            pad = t != null ? t.gameObject : null;
        }
        else
        {
            UI_Aim aim = Object.FindObjectOfType<UI_Aim>();
            pad = aim != null ? aim.gameObject : null;
        }
        if (pad == null)
        {
            Console.WriteLine("nothing to drag: " + (target ?? "UI_Aim"));
            return;
        }
        PointerEventData data = new PointerEventData { delta = delta };
        Component[] handlers = Own(pad);
        foreach (Component c in handlers)
        {
            (c as IBeginDragHandler)?.OnBeginDrag(data);
            (c as IDragHandler)?.OnDrag(data);
        }
        Frame();
        data.delta = Vector2.zero;
        foreach (Component c in handlers)
        {
            (c as IEndDragHandler)?.OnEndDrag(data);
        }
    }

    static void Show()
    {
        foreach (Text t in Object.FindObjectsOfType(typeof(Text)))
        {
            if (t.enabled && !string.IsNullOrEmpty(t.text))
            {
                Transform parent = t.transform.parent;
                string name = (parent != null ? parent.name + "/" : "") + t.gameObject.name;
                Console.WriteLine("  " + name + ": " + t.text.Replace("\n", " | "));
            }
        }
        string state = "scene " + scene
            + ", cash " + PlayerPrefs.GetInt("TotalCash", 100) + ", gold " + PlayerPrefs.GetInt("TotalGold", 10)
            + ", level " + Globals.currentLevelNumber;
        GameObject player = GameObject.FindWithTag("Player");
        if (player != null && player.GetComponent<Health>() != null)
        {
            state += ", health " + player.GetComponent<Health>().health;
        }
        GameController game = Object.FindObjectOfType<GameController>();
        if (game != null && game.currentLevel != null)
        {
            state += ", kills " + game.currentLevel.killedEnemies;
        }
        Console.WriteLine(state);
    }

    // The animation assets' part, before each frame: FireFree follows Fire, and characters whose
    // scripts do not move them (no OnAnimatorMove, no moving agent) move by SPD and turn by DIR.
    public static void AnimationAssets(float dt)
    {
        foreach (Animator anim in Object.FindObjectsOfType(typeof(Animator)))
        {
            if (!anim.enabled)
            {
                continue;
            }
            anim.SetFloat("FireFree", anim.GetBool("Fire") ? 1f : 0f);
            float speed = anim.GetFloat("SPD");
            float turn = anim.GetFloat("DIR");
            if ((speed == 0f && turn == 0f) || MovedByScript(anim.gameObject))
            {
                continue;
            }
            Transform t = anim.transform;
            t.Rotate(new Vector3(0f, turn * 90f * dt, 0f));
            Vector3 move = t.forward * (speed * 2f * dt);
            CharacterController cc = anim.GetComponent<CharacterController>();
            if (cc != null && cc.enabled)
            {
                cc.Move(move);
            }
            else
            {
                t.position += move;
            }
        }
    }

    static bool MovedByScript(GameObject go)
    {
        NavMeshAgent agent = go.GetComponent<NavMeshAgent>();
        if (agent != null && agent.enabled)
        {
            return true;
        }
        foreach (Component c in Own(go))
        {
            for (Type type = c.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
            {
                if (type.GetMethod("OnAnimatorMove", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) != null)
                {
                    return true;
                }
            }
        }
        return false;
    }

    // The components on the object itself.
    static Component[] Own(GameObject go)
    {
        return Array.FindAll(go.GetComponentsInChildren<Component>(), c => c.gameObject == go);
    }
}
