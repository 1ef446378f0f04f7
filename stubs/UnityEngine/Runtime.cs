// Stand-in for Unity's Time, Debug, Application, Input, Resources, Camera, Animator, audio and 2D renderers.
// Written for this project from how src/ and example/ call it; it is not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>1/60 s in a frame, 0.02 s inside FixedUpdate.</summary>
        public static float deltaTime { get; internal set; } = Engine.FrameTime;
        public static float time => (float)Engine.now;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("ERROR: " + message);
    }

    public static class Application
    {
        public static int targetFrameRate;

        /// <summary>Set by Quit; the example ends its run when it sees it.</summary>
        public static bool hasQuit { get; internal set; }

        public static void Quit() => hasQuit = true;
    }

    public enum KeyCode
    {
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, Mouse0
    }

    /// <summary>Fed by the example: keys held now; a key is down on the first frame it is held.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static Vector3 mousePosition;

        public static void SetKey(KeyCode key, bool isHeld)
        {
            if (isHeld)
            {
                held.Add(key);
            }
            else
            {
                held.Remove(key);
            }
        }

        internal static void NextFrame()
        {
            down.Clear();
            down.UnionWith(held.Except(heldLastFrame));
            heldLastFrame.Clear();
            heldLastFrame.UnionWith(held);
        }

        internal static void Clear()
        {
            held.Clear();
            NextFrame();
        }

        public static bool GetKey(KeyCode key) => heldLastFrame.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && GetKeyDown(KeyCode.Mouse0);
    }

    /// <summary>Serves the prefabs the example registered by name.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static void Add(string name, GameObject prefab) => prefabs[name] = prefab;

        public static T Load<T>(string name) where T : Object =>
            prefabs.TryGetValue(name, out var prefab) ? prefab.GetComponent<T>() : null;
    }

    public class Camera : MonoBehaviour
    {
        public float orthographicSize = 5;

        public static Camera main => Engine.FindAll<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
    }

    public class Animator : MonoBehaviour
    {
        public string currentState { get; private set; }

        public void Play(string stateName) => currentState = stateName;
        public void CrossFade(string stateName, float transitionDuration) => currentState = stateName;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : MonoBehaviour
    {
        private double playingUntil;

        public AudioClip clip;
        public float volume = 1;
        public bool loop;

        /// <summary>The last clip given to PlayOneShot, for the example's state print.</summary>
        public AudioClip lastOneShot { get; private set; }

        public bool isPlaying => Engine.now < playingUntil;

        public void Play() => playingUntil = loop ? double.MaxValue : Engine.now + clip.length;

        public void PlayOneShot(AudioClip oneShot)
        {
            lastOneShot = oneShot;
            playingUntil = Math.Max(playingUntil, Engine.now + oneShot.length);
        }
    }

    public class SpriteRenderer : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class CanvasGroup : MonoBehaviour
    {
        public float alpha = 1;
    }
}
