/*
 * Test harness that starts the example's scenes, feeds text commands through Program.Run and reads
 * game state back. Console output goes to Log for the whole test, while each Run call returns only
 * the command output it gathered. Play walks from the splash and menu into a level. The Player,
 * Velocity and Anim helpers always look at the newest spawned player.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using Jamming.EventBus;
using Jamming.Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Drives the example's scenes with its own commands.</summary>
    public static class Game
    {
        public static StringWriter Log { get; private set; }

        public static void Start()
        {
            // A fresh writer on every Start leaves Log holding only this test's console lines.
            Log = new StringWriter();
            Console.SetOut(Log);
            Scenes.Start();
        }

        /// <summary>Splash, menu, Start; then a bus event reaches level n quickly.</summary>
        public static void Play(int level)
        {
            Start();
            Run("wait 3.5", "click StartButton", "wait 1.5");
            if (level > 0)
            {
                EventBus<LoadLevelEvent>.Raise(new LoadLevelEvent(level));
                Run("wait 1.5");
            }
        }

        public static string Run(params string[] lines)
        {
            var output = new StringWriter();
            foreach (var line in lines)
            {
                Program.Run(line, output);
            }
            return output.ToString();
        }

        public static string Show() => Run("show");

        /// <summary>
        /// FirstOrDefault takes the first PlayerController under that level, or null when the level
        /// has no player yet.
        /// </summary>
        public static PlayerController Player(int level) =>
            Scenes.Levels[level].gameObject.GetComponentsInChildren<PlayerController>().FirstOrDefault();

        /// <summary>
        /// Last throws when no level holds a player.
        /// </summary>
        public static PlayerController Player() => Scenes.Levels.Select((_, n) => Player(n)).Last(p => p != null);

        public static Vector2 Velocity => Player().GetComponent<Rigidbody2D>().velocity;

        public static string Anim => Player().gameObject.GetComponentsInChildren<AnimationController>()[0].GetCurrentAnimState;

        /// <summary>Holds D (or A) until the newest player passes x.</summary>
        public static void WalkTo(float x)
        {
            // The direction is fixed once. If x equals the start position, A is held and Until
            // returns at once without running a frame.
            var right = x > Player().transform.position.x;
            var key = right ? KeyCode.D : KeyCode.A;
            Input.SetKey(key, true);
            Until(() => right ? Player().transform.position.x >= x : Player().transform.position.x <= x);
            Input.SetKey(key, false);
        }

        /// <summary>Runs frames until the condition holds, for at most ten seconds.</summary>
        public static bool Until(Func<bool> condition)
        {
            // The condition is checked before each frame and once more after the loop, so the
            // result says whether it held within 600 frames. Callers assert on it.
            for (var i = 0; i < 600 && !condition(); i++)
            {
                Engine.Frame();
            }
            return condition();
        }

        public static bool Active(string name) => Program.Named(name).Any();

        public static int Count(string name) =>
            Program.Named(name).Count();

        /// <summary>
        /// The cast throws InvalidCastException if the field holds another type.
        /// </summary>
        public static T Field<T>(object target, string name) => (T)Build.Get(target, name);
    }
}
