// Stand-in for the Unity engine API (UnityEngine): assets, camera, light, audio, renderers and the
// Animator, as plain objects that keep what they are given; nothing is drawn, heard or animated.
// Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class AudioClip : Object
    {
    }

    public sealed class Camera : Behaviour
    {
        // Simple pinhole: fixed screen of 1920x1080 pixels, 60 degrees vertical field of view.
        const float ScreenWidth = 1920f;
        const float ScreenHeight = 1080f;
        const float FieldOfView = 60f;

        public float farClipPlane { get; set; } = 1000f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.Live())
                {
                    if (!go.CompareTag("MainCamera"))
                    {
                        continue;
                    }
                    foreach (Component c in go.components)
                    {
                        if (c is Camera cam && cam.enabled && !cam.destroyed)
                        {
                            return cam;
                        }
                    }
                }
                return null;
            }
        }

        public Ray ViewportPointToRay(Vector3 pos)
        {
            return ScreenPointToRay(new Vector3(pos.x * ScreenWidth, pos.y * ScreenHeight, pos.z));
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tanHalf = MathF.Tan(FieldOfView * 0.5f * MathF.PI / 180f);
            float sx = (pos.x / ScreenWidth * 2f - 1f) * tanHalf * (ScreenWidth / ScreenHeight);
            float sy = (pos.y / ScreenHeight * 2f - 1f) * tanHalf;
            Transform t = transform;
            Vector3 dir = t.forward + t.right * sx + t.up * sy;
            return new Ray(t.position, dir.normalized);
        }

        // The view's planes, normals inward, in Unity's order: left, right, bottom, top, near (0.3), far.
        internal Plane[] FrustumPlanes()
        {
            float tanHalf = MathF.Tan(FieldOfView * 0.5f * MathF.PI / 180f);
            Transform t = transform;
            Vector3 w = t.right * tanHalf * (ScreenWidth / ScreenHeight);
            Vector3 h = t.up * tanHalf;
            return new[]
            {
                new Plane(Vector3.Cross(t.up, t.forward - w), t.position),
                new Plane(Vector3.Cross(t.forward + w, t.up), t.position),
                new Plane(Vector3.Cross(t.forward - h, t.right), t.position),
                new Plane(Vector3.Cross(t.right, t.forward + h), t.position),
                new Plane(t.forward, t.position + t.forward * 0.3f),
                new Plane(-t.forward, t.position + t.forward * farClipPlane),
            };
        }
    }

    public sealed class GeometryUtility
    {
        public static Plane[] CalculateFrustumPlanes(Camera camera) => camera.FrustumPlanes();

        // A box is outside when it lies wholly behind one of the planes.
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (Plane p in planes)
            {
                Vector3 n = p.normal, e = bounds.extents;
                if (p.GetDistanceToPoint(bounds.center) < -(Mathf.Abs(n.x) * e.x + Mathf.Abs(n.y) * e.y + Mathf.Abs(n.z) * e.z))
                    return false;
            }
            return true;
        }
    }

    public sealed class Light : Behaviour
    {
    }

    public class AudioBehaviour : Behaviour
    {
    }

    public sealed class AudioSource : AudioBehaviour
    {
        // Host: every clip that started playing (Play, PlayOneShot, PlayClipAtPoint), in order.
        public static readonly List<AudioClip> hostPlayed = new List<AudioClip>();

        float vol = 1f;
        [NonSerialized] bool playing;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get => vol; set => vol = Mathf.Clamp(value, 0f, 1f); }
        // Clips have no length here: a started clip counts as playing until Stop or the source is disabled.
        public bool isPlaying => playing;

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            playing = clip != null;
            if (playing)
            {
                hostPlayed.Add(clip);
            }
        }

        public void Stop()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null && isActiveAndEnabled)
            {
                hostPlayed.Add(clip);
            }
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            PlayClipAtPoint(clip, position, 1f);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip != null)
            {
                hostPlayed.Add(clip);
            }
        }

        void OnDisable()
        {
            playing = false;
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public bool isVisible => enabled && !destroyed && gameObject.activeInHierarchy;
        // No mesh here: a unit box at the transform, scaled by it.
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale * 0.5f);
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            if (index >= positions.Length)
            {
                Array.Resize(ref positions, index + 1);
            }
            positions[index] = position;
        }
    }

    public class Animator : Behaviour
    {
        // Host: the state name GetCurrentAnimatorStateInfo(layer).IsName compares with (all layers).
        public string hostState = "";

        // Host: the current state's normalized time (0 at its start, 1 at its end), as the host plays it.
        // As it runs through a queued MatchTarget's window, the body (its transform) moves on toward the
        // match position, by the weights of the mask, and reaches it at the window's end.
        public float hostNormalizedTime
        {
            get => normalizedTime;
            set
            {
                if (matching)
                {
                    float from = Math.Max(normalizedTime, matchStart), to = Math.Min(value, matchEnd);
                    if (to > from)
                    {
                        Vector3 position = transform.position;
                        transform.position = position + Vector3.Scale(matchTarget - position, matchWeights) * ((to - from) / (matchEnd - from));
                    }
                    matching = value < matchEnd;
                }
                normalizedTime = value;
            }
        }

        // Runtime parameter values: a clone starts without them, made on first use.
        [NonSerialized] Dictionary<string, float> floatStore;
        [NonSerialized] Dictionary<string, int> intStore;
        [NonSerialized] Dictionary<string, bool> boolStore;
        [NonSerialized] HashSet<string> triggerStore;
        [NonSerialized] Dictionary<int, float> layerWeightStore;
        [NonSerialized] Quaternion? body;
        [NonSerialized] float normalizedTime, matchStart, matchEnd;
        [NonSerialized] bool matching;
        [NonSerialized] Vector3 matchTarget, matchWeights;

        Dictionary<string, float> floats => floatStore ??= new Dictionary<string, float>();
        Dictionary<string, int> ints => intStore ??= new Dictionary<string, int>();
        Dictionary<string, bool> bools => boolStore ??= new Dictionary<string, bool>();
        HashSet<string> triggers => triggerStore ??= new HashSet<string>();
        Dictionary<int, float> layerWeights => layerWeightStore ??= new Dictionary<int, float>();

        public bool applyRootMotion { get; set; }

        public Quaternion bodyRotation
        {
            get => body ?? transform.rotation;
            set => body = value;
        }

        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        // Damped: moves toward value by an exponential approach with time constant dampTime.
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            if (dampTime <= 0f)
            {
                floats[name] = value;
                return;
            }
            float current = GetFloat(name);
            floats[name] = current + (value - current) * (1f - MathF.Exp(-deltaTime / dampTime));
        }

        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public int GetInteger(string name) => ints.TryGetValue(name, out int v) ? v : 0;

        public void SetInteger(string name, int value)
        {
            ints[name] = value;
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        // Host: true if the trigger was set since the last call (no transitions consume triggers here).
        public bool HostConsumeTrigger(string name) => triggers.Remove(name);

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition)
        {
        }

        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation)
        {
        }

        public void SetIKPositionWeight(AvatarIKGoal goal, float value)
        {
        }

        public void SetIKRotationWeight(AvatarIKGoal goal, float value)
        {
        }

        public void SetLookAtPosition(Vector3 lookAtPosition)
        {
        }

        public void SetLookAtWeight(float weight)
        {
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            layerWeights[layerIndex] = weight;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(hostState);

        public bool IsInTransition(int layerIndex) => false;

        public void MatchTarget(Vector3 matchPosition, Quaternion matchRotation, AvatarTarget targetBodyPart,
            MatchTargetWeightMask weightMask, float startNormalizedTime, float targetNormalizedTime)
        {
            // As in Unity: one match at a time (a call while one is queued is discarded), none once the state
            // is past the target time. The body part is taken as the transform's position.
            if (!matching && normalizedTime < targetNormalizedTime)
            {
                matching = true;
                matchTarget = matchPosition;
                matchWeights = weightMask.position;
                matchStart = startNormalizedTime;
                matchEnd = targetNormalizedTime;
            }
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state)
        {
            this.state = state;
        }

        public bool IsName(string name) => (state ?? "") == name;
    }

    public struct MatchTargetWeightMask
    {
        internal readonly Vector3 position;
        readonly float rotation;

        public MatchTargetWeightMask(Vector3 positionXYZWeight, float rotationWeight)
        {
            position = positionXYZWeight;
            rotation = rotationWeight;
        }
    }

    public enum AvatarTarget
    {
        RightFoot = 3,
        LeftHand = 4
    }

    public enum AvatarIKGoal
    {
        LeftHand = 2,
        RightHand = 3
    }
}
