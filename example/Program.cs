// Host example: plays the engine's part for the game's scripts. It registers the scene builders,
// loads Main_Menu, then runs frames from typed commands, one a line (see README). No game logic.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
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
        Host.RegisterScene("Main_Menu", () => Build(MenuScene.Build));
        Host.RegisterScene("Game_Play", () => Build(GameScene.Build));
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

    // The scene built last (each builder sets it), for show.
    internal static string Scene;

    static void Build(Action build)
    {
        build();
        Console.WriteLine("scene " + Scene);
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
                Button(w[1], true);
                Frame();
                break;
            case "release" when w.Length == 2:
                Button(w[1], false);
                Frame();
                break;
            case "tap" when w.Length == 2:
                Button(w[1], true);
                Frame();
                Button(w[1], false);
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

    // A keyboard key the scripts read (KeyCode, e.g. T for the taunt), else a virtual button.
    static void Button(string name, bool down)
    {
        if (Enum.TryParse(name, out KeyCode key))
        {
            Input.SetKey(key, down);
        }
        else if (down)
        {
            CrossPlatformInputManager.SetButtonDown(name);
        }
        else
        {
            CrossPlatformInputManager.SetButtonUp(name);
        }
    }

    static bool Number(string s, out float value)
    {
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    internal static void Frame()
    {
        AnimationAssets(Step);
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
        // The results' marks: each shown tick, cross and star.
        var marks = new List<string>();
        foreach (Transform t in Object.FindObjectsOfType(typeof(Transform)))
        {
            if (Regex.IsMatch(t.name, "^(Tick|Cross|Star[0-9])$"))
            {
                marks.Add(t.name);
            }
        }
        if (marks.Count > 0)
        {
            marks.Sort();
            Console.WriteLine("  marks: " + string.Join(" ", marks));
        }
        string state = "scene " + Scene
            + ", cash " + PlayerPrefs.GetInt("TotalCash", 100) + ", gold " + PlayerPrefs.GetInt("TotalGold", 10)
            + ", level " + Globals.currentLevelNumber;
        if (SoundController.Instance != null)
        {
            state += string.Format(CultureInfo.InvariantCulture, ", sound {0:0.00}, music {1:0.00}",
                SoundController.Instance.soundVolume, SoundController.Instance.musicSource.volume);
        }
        GameObject player = GameObject.FindWithTag("Player");
        if (player != null && player.GetComponent<Health>() != null)
        {
            Vector3 at = player.transform.position;
            state += ", health " + player.GetComponent<Health>().health
                + string.Format(CultureInfo.InvariantCulture, ", at ({0:0.00}, {1:0.00}, {2:0.00})", at.x, at.y, at.z);
        }
        GameController game = Object.FindObjectOfType<GameController>();
        if (game != null && game.currentLevel != null)
        {
            state += ", kills " + game.currentLevel.killedEnemies;
        }
        Console.WriteLine(state);
    }

    // The animation assets' part, before each frame (dt: the frame's unscaled time): FireFree follows
    // Fire; the vault, climb and slide-into-cover clips play; characters whose scripts do not move them
    // (no OnAnimatorMove, no moving agent) move forward by SPD and sideways by DIR, or climb by SPD on a
    // ladder, or by a playing clip's root motion; and the clips' events are called.
    public static void AnimationAssets(float dt)
    {
        float scaled = dt * Time.timeScale;
        foreach (Animator anim in Object.FindObjectsOfType(typeof(Animator)))
        {
            if (!anim.enabled)
            {
                continue;
            }
            anim.SetFloat("FireFree", anim.GetBool("Fire") ? 1f : 0f);
            ClipEvents(anim, scaled);
            LadderControl ladder = anim.GetComponent<LadderControl>();
            bool climbing = ladder != null && ladder.isClimbing;
            if (climbing)
            {
                // The climb clip's curve: ParkourState is up on the ladder (no gravity, no aiming).
                clips[ladder] = 1f;
                anim.SetFloat("ParkourState", 1f);
            }
            else if (ladder != null && clips.Remove(ladder))
            {
                anim.SetFloat("ParkourState", 0f);
            }
            float speed = anim.GetFloat("SPD");
            float side = anim.GetFloat("DIR");
            bool playing = PlayClip(anim, scaled, out float root);
            if ((speed == 0f && side == 0f && !playing) || MovedByScript(anim.gameObject))
            {
                continue;
            }
            Transform t = anim.transform;
            Vector3 move = playing ? t.forward * (root * scaled)
                : climbing ? new Vector3(0f, speed * scaled, 0f) : (t.forward * speed + t.right * side) * (2f * scaled);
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
        // The headshot clip plays in unscaled time: slow motion at its start, back to normal at 0.3 s.
        foreach (HeadShotEffect effect in Object.FindObjectsOfType(typeof(HeadShotEffect)))
        {
            if (!effect.isActiveAndEnabled)
            {
                continue;
            }
            bool started = clips.TryGetValue(effect, out float time);
            if (!started)
            {
                ClipEvent(effect, "OnStart");
            }
            else if (time < 0.3f && time + dt >= 0.3f)
            {
                ClipEvent(effect, "OnResetTime");
                ClipEvent(effect, "OnFinish");
            }
            clips[effect] = started ? time + dt : 0f;
        }
        foreach (Object key in new List<Object>(clips.Keys))
        {
            if (key == null)
            {
                clips.Remove(key);
            }
        }
    }

    // The clips played from a parameter (1 s each) and their root motion forward, in m/s: a vault carries
    // the body on over the wall, a climb onto its top; a slide into cover has only its match.
    static readonly Dictionary<string, float> rootMotion = new Dictionary<string, float>
    {
        ["Vault1"] = 1.5f, ["Climb"] = 0.3f, ["SlideRHS"] = 0f, ["SlideLHS"] = 0f,
    };

    // The animator controller's part for those clips: the Vault or Climb bool starts a vault or climb
    // (ParkourState is up while it plays), the StartCover trigger a slide into cover on the RHS side or
    // the other. The clip is the current state while its normalized time runs from 0 to 1 (a MatchTarget
    // acts on it); meanwhile the body moves by its root motion only. False when none plays.
    static bool PlayClip(Animator anim, float dt, out float root)
    {
        if (rootMotion.ContainsKey(anim.hostState))
        {
            anim.hostNormalizedTime = Math.Min(1f, anim.hostNormalizedTime + dt);
            if (anim.hostNormalizedTime >= 1f)
            {
                anim.hostState = "";
                anim.SetFloat("ParkourState", 0f);
            }
        }
        else if (anim.GetBool("Vault") || anim.GetBool("Climb"))
        {
            anim.hostState = anim.GetBool("Vault") ? "Vault1" : "Climb";
            anim.hostNormalizedTime = 0f;
            anim.SetFloat("ParkourState", 1f);
        }
        else if (anim.HostConsumeTrigger("StartCover"))
        {
            anim.hostState = anim.GetBool("RHS") ? "SlideRHS" : "SlideLHS";
            anim.hostNormalizedTime = 0f;
        }
        return rootMotion.TryGetValue(anim.hostState, out root);
    }

    // Per-object state of the clips: a soldier's time since its last shot, a civilian's death sent, a
    // headshot effect's clip time, a ladder climb under way.
    static readonly Dictionary<Object, float> clips = new Dictionary<Object, float>(ReferenceEqualityComparer.Instance);

    static void ClipEvents(Animator anim, float dt)
    {
        // A soldier's attack clip (about 1 s; a trigger while it plays does not restart it) fires one
        // shot of its weapon; the boss's shooting loop fires one every 0.5 s.
        Enemy_Controller soldier = anim.GetComponent<Enemy_Controller>();
        if (soldier != null)
        {
            float since = clips.TryGetValue(soldier, out float last) ? last + dt : 1f;    // since its last shot
            string shot = null;
            if (anim.HostConsumeTrigger("Attack") && since >= 1f)
            {
                shot = anim.GetInteger("EnemyType") == 1 ? "Shoot_Pistol" : "Shoot_Rifle";
            }
            else if (anim.GetBool("Shoot_Boss") && since >= 0.5f)
            {
                shot = "Shoot_Rifle_Boss";
            }
            if (shot != null && soldier.enabled && !soldier.Dead)
            {
                since = 0f;
                ClipEvent(soldier, shot);
            }
            clips[soldier] = since;
        }
        // A shooter AI's model is in its shooting state while its Shoot parameter is set (the scenes'
        // shooters hold rifles).
        else if (anim.gameObject.GetComponentInParent<TDKAI_Brain>() != null)
        {
            anim.hostState = anim.GetBool("Shoot") ? "Shoot Rifle" : "";
        }
        // A civilian's death clip calls OnDeath_Called once.
        CivilianAIManager civilian = anim.GetComponent<CivilianAIManager>();
        if (civilian != null && anim.GetBool("Dead") && !clips.ContainsKey(civilian))
        {
            clips[civilian] = 1f;
            ClipEvent(civilian, "OnDeath_Called");
        }
    }

    // An animation event: the named method of the component, at any access level; like Unity, an
    // exception in it is logged and the frame goes on.
    static void ClipEvent(Component c, string method)
    {
        MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        try
        {
            ((Action)Delegate.CreateDelegate(typeof(Action), c, m))();
        }
        catch (Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message + " (in animation event " + c.GetType().Name + "." + method
                + " on '" + c.gameObject.name + "')\n" + e.StackTrace);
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
