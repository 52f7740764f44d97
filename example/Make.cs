// Host example: helpers that make objects the way a Unity scene or prefab would hold them. No game logic.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Every helper builds on Obj, so they all share its handling of the parent, the position and the
/// starting active state, and each one returns the component it added rather than the GameObject.
/// </summary>
static class Make
{
    public static GameObject Obj(string name, GameObject parent = null, Vector3 position = default(Vector3), bool active = true)
    {
        GameObject go = new GameObject(name);
        // With no parent the object stays at the scene root.
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        // The parent is assigned first, so this sets a world position whatever the parent's own
        // position.
        go.transform.position = position;
        // Callers add their components after Obj returns, so on an inactive object those
        // components stay unwoken until it or an ancestor is activated.
        if (!active)
        {
            go.SetActive(false);
        }
        return go;
    }

    // A prefab: an asset object outside the scene, cloned by the scripts' Instantiate calls.
    public static GameObject Prefab(string name)
    {
        return Host.NewPrefab(name);
    }

    public static Text Text(string name, GameObject parent, string text = "")
    {
        Text t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Image(string name, GameObject parent, bool active = true)
    {
        return Obj(name, parent, default(Vector3), active).AddComponent<Image>();
    }

    public static Button Button(string name, GameObject parent, UnityAction onClick = null, bool active = true)
    {
        GameObject go = Obj(name, parent, default(Vector3), active);
        Button b = go.AddComponent<Button>();
        // The button gets an Image on its own object, assigned as its image.
        b.image = go.AddComponent<Image>();
        if (onClick != null)
        {
            b.onClick.AddListener(onClick);
        }
        return b;
    }

    public static Slider Slider(string name, GameObject parent, UnityAction onChange = null)
    {
        Slider s = Obj(name, parent).AddComponent<Slider>();
        if (onChange != null)
        {
            s.onValueChanged.AddListener(onChange);
        }
        return s;
    }

    public static Sprite Sprite(string name)
    {
        // Sprites and clips carry only a name, with no image or sound data.
        return new Sprite { name = name };
    }

    public static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }
}
