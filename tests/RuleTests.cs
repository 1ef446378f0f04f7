/*
 * Pins down the rules the features depend on: how panels stack, what happens when level data is
 * missing, camera clamping, how step sounds alternate and music fades, air control, wrong puzzle
 * and phone input, caption timing, dictionary lookup and the text panel's hide time. Most tests
 * reach their state through Play and the Game helpers. They then raise bus events or set fields
 * with Build to reach one branch.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using Jamming.EventBus;
using Jamming.Loading;
using Jamming.UI;
using Jamming.Utils;
using UnityEngine;
using Xunit;
using static Tests.Game;

namespace Tests
{
    /// <summary>The rules, branches and error paths the jobs rest on.</summary>
    public class RuleTests
    {
        [Fact]
        public void PanelManager_opens_a_HUD_panel_beside_another_either_way_and_destroys_it_when_it_closes()
        {
            Play(0);
            WalkTo(3);
            // The caption panel opens first and TextPanel second, and both stay listed.
            Run("wait 0.1", "press I", "wait 1");
            Assert.Contains("panels: TextPanel HUDTextPanel", Show());
            var hud = Scenes.Hud.gameObject.GetComponentsInChildren<HUDTextPanel>()[0];
            Run("wait 2", "click Skip", "wait 1");
            Assert.Contains("panels: TextPanel", Show());
            // Unity's overloaded == reports a destroyed object as null, so this checks that the
            // HUD panel was destroyed, not just hidden.
            Assert.True(hud == null);
            // Reopening the HUD panel while TextPanel is already open covers the other order.
            EventBus<OpenWindowEvent>.Raise(new OpenWindowEvent("HUDTextPanel", new HUDTextParams("Hello", null, true, true, 1f)));
            Assert.Contains("panels: TextPanel HUDTextPanel", Run("wait 1", "show"));
        }

        [Fact]
        public void LevelLoader_stops_spawning_enemies_at_a_missing_one()
        {
            Play(0);
            var levels = Field<LevelSO[]>(Object.FindObjectOfType<LevelLoader>(), "totalLevels");
            // An empty EnemyRegistry placed before the real entry stops spawning at index 0. No
            // enemy appears even though a valid entry follows, and the player still spawns.
            levels[2].enemyPositions = new[] { new EnemyRegistry(), levels[2].enemyPositions[0] };
            EventBus<LoadLevelEvent>.Raise(new LoadLevelEvent(2));
            Assert.Contains("ERROR: Немає енемі на рівні: 2", Log.ToString());
            Assert.DoesNotContain("enemy 0", Show());
            Assert.NotNull(Player(2));
        }

        [Fact]
        public void Camera_is_brought_back_inside_the_borders_and_keeps_them_for_a_level_without_any()
        {
            Play(1);
            // Level 4 has no data, so the camera keeps the borders of level 1. It logs that none
            // were given and throws nothing.
            EventBus<LoadLevelEvent>.Raise(new LoadLevelEvent(4));
            // From (50, 50) the camera comes back to x between 98 and 100 and y at most 6. From
            // (200, -5) it comes back to x at most 112 and y at least 0.
            Camera.main.transform.position = new Vector3(50, 50, -10);
            Run("wait 0.05");
            Assert.True(Camera.main.transform.position.x >= 98);
            Assert.Contains("ERROR: Main Camera: no borders provided for this level!", Log.ToString());
            Assert.DoesNotContain("Exception", Log.ToString());
            Assert.True(Camera.main.transform.position.x <= 100 && Camera.main.transform.position.y <= 6);
            Camera.main.transform.position = new Vector3(200, -5, -10);
            Run("wait 0.05");
            Assert.True(Camera.main.transform.position.x <= 112 && Camera.main.transform.position.y >= 0);
        }

        [Fact]
        public void SoundManager_steps_never_overlap_and_alternate_with_the_clips_of_the_level()
        {
            Play(1);
            EventBus<PlaySound>.Raise(new PlaySound(SoundType.walk1));
            Assert.Equal("walkGrass1", Scenes.Steps.lastOneShot.name);
            // A second step raised in the same frame plays nothing new, so the last clip stays
            // walkGrass1.
            EventBus<PlaySound>.Raise(new PlaySound(SoundType.walk1));
            Assert.Equal("walkGrass1", Scenes.Steps.lastOneShot.name);
            Assert.Contains("music: level2", Show());
            Run("wait 0.35");
            // After 0.35 s a walk1 request plays the second grass clip, so the last clip decides
            // which one follows, not the requested type.
            EventBus<PlaySound>.Raise(new PlaySound(SoundType.walk1));
            Assert.Equal("walkGrass2", Scenes.Steps.lastOneShot.name);
            EventBus<LoadLevelEvent>.Raise(new LoadLevelEvent(3));
            Run("wait 0.35");
            // Level 3 uses the plain walk clips. After walkGrass2 the alternation returns to the
            // first clip even though walk2 was requested.
            EventBus<PlaySound>.Raise(new PlaySound(SoundType.walk2));
            Assert.Equal("walk1", Scenes.Steps.lastOneShot.name);
        }

        [Fact]
        public void SoundManager_fades_a_playing_track_out_before_the_next_one()
        {
            Play(1);
            Run("wait 1");
            // Half a second into the fade the old track is at 0.50 volume. A second later the new
            // track plays at between 0.3 and 0.6.
            EventBus<PlaySound>.Raise(new PlaySound(SoundType.level3));
            Assert.Contains("music: level2 vol=0.50", Run("wait 0.5", "show"));
            Assert.Matches(@"music: level3 vol=0\.[3-6]", Run("wait 1", "show"));
        }

        [Fact]
        public void Player_cannot_jump_in_the_air_slows_to_a_root_speed_there_and_falls_then_lands_idle()
        {
            Play(0);
            Run("hold D 1");
            // D stays held through the jump, so the lower air speed is measured against a held
            // key.
            Input.SetKey(KeyCode.D, true);
            Run("press Space");
            Assert.True(Until(() => Velocity.y > 5));
            Run("wait 0.3");
            // In the air with D held, horizontal speed drops to between 0.5 and 1.6, down from the
            // ground speed of 4 to 5.
            Assert.InRange(Velocity.x, 0.5f, 1.6f);
            var rising = Velocity.y;
            Input.SetKey(KeyCode.D, false);
            // A second Space in the air adds no lift: vertical speed ends lower than before.
            Run("press Space", "wait 0.05");
            Assert.True(Velocity.y < rising);
            Assert.Equal("jump", Anim);
            Assert.True(Until(() => Anim == "fall"));
            Assert.True(Until(() => Anim == "idle"));
            // The player lands back at ground height 0.8.
            Assert.Equal(0.8f, Player().transform.position.y, 1);
        }

        [Fact]
        public void Puzzle_wrong_click_shakes_the_neighbours_and_fails_without_a_level_and_Restart_brings_new_nodes()
        {
            Play(1);
            WalkTo(104);
            Run("wait 1");
            var nodes = Scenes.Root.gameObject.GetComponentsInChildren<Assets.Project.Scripts.Puzzle.RootNode>().Select(n => n.transform).ToArray();
            var before = nodes.Select(n => n.localPosition).ToArray();
            // Clicking node 1 first is wrong: nodes 0 and 2 move, node 1 stays put, and damage is
            // logged.
            Run("click RootNode(Clone) 1", "wait 0.5");
            Assert.NotEqual(before[0], nodes[0].localPosition);
            Assert.Equal(before[1], nodes[1].localPosition);
            Assert.NotEqual(before[2], nodes[2].localPosition);
            Assert.Contains("Damage recived", Log.ToString());
            // Four seconds later the door is still shut, no level 2 player exists and all three
            // nodes remain.
            Run("wait 4");
            Assert.True(Active("Door"));
            Assert.Null(Player(2));
            Assert.Equal(3, Count("RootNode(Clone)"));
            // After Restart, one click on node 0 clears all nodes with no error while the door
            // stays. Another 2.2 s later, three new nodes appear.
            Run("click RestartButton", "click RootNode(Clone) 0", "wait 3");
            Assert.DoesNotContain("ERROR", Log.ToString());
            Assert.True(Active("Door"));
            Assert.Equal(0, Count("RootNode(Clone)"));
            Run("wait 2.2");
            Assert.Equal(3, Count("RootNode(Clone)"));
            // Clicking the background closes the puzzle panel.
            Run("click CloseBackground", "wait 1");
            Assert.DoesNotContain("PuzzlePanel", Show());
        }

        [Fact]
        public void Phone_key_pressed_again_is_a_wrong_press()
        {
            Play(3);
            WalkTo(313);
            // Pressing Key1 a second time counts as a wrong press.
            Run("wait 1", "click Key1", "click Key1");
            Assert.True(Active("ErrorPhone"));
            Assert.False(Active("WinningState"));
        }

        [Fact]
        public void HUDTextPanel_ignores_Skip_before_its_text_is_complete_and_closes_by_itself_running_its_action()
        {
            Play(0);
            EventBus<OpenWindowEvent>.Raise(new OpenWindowEvent("HUDTextPanel", new HUDTextParams("Hello", null, true, true, 1f)));
            // Skip after 1 s is ignored while "Hello" is incomplete. Once the text is complete,
            // Skip closes the panel.
            Run("wait 1", "click Skip", "wait 1");
            Assert.Contains("panels: HUDTextPanel", Show());
            Run("click Skip", "wait 1");
            Assert.DoesNotContain("HUDTextPanel", Show());
            var ran = false;
            // This caption closes on its own between 2 and 3 s after opening and runs its
            // callback.
            EventBus<OpenWindowEvent>.Raise(new OpenWindowEvent("HUDTextPanel", new HUDTextParams("Bye", () => ran = true, false, true, 0.5f)));
            Run("wait 2");
            Assert.Contains("panels: HUDTextPanel", Show());
            Run("wait 1");
            Assert.True(ran);
            Assert.DoesNotContain("HUDTextPanel", Show());
        }

        [Fact]
        public void SerializedDictionary_finds_the_first_pair_of_a_key_and_reports_a_missing_one()
        {
            var dictionary = new SerializedDictionary<string, int>();
            // Add appends pairs to this list, so the duplicate key "a" leaves two pairs.
            Build.Set(dictionary, "_keyValues", new List<SerializedPair<string, int>>());
            dictionary.Add("a", 1);
            dictionary.Add(new KeyValuePair<string, int>("b", 2));
            dictionary.Add("a", 3);
            // The indexer returns the first pair for a key: 1, not 3.
            Assert.Equal(1, dictionary["a"]);
            Assert.Equal(2, dictionary["b"]);
            Assert.True(dictionary.TryGetValue("b", out var b) && b == 2);
            // A missing key returns false and leaves c at 0, the default for int.
            Assert.False(dictionary.TryGetValue("c", out var c));
            Assert.Equal(0, c);
        }

        [Fact]
        public void TextPanel_closes_with_its_hide_duration()
        {
            Play(0);
            // Setting hideDuration to 2 on the loaded prefab keeps the panel listed 1 s after
            // Close. It is gone by 2.2 s.
            Build.Set(Resources.Load<TextPanel>("TextPanel"), "hideDuration", 2f);
            Run("press I", "wait 1", "click CloseButton", "wait 1");
            Assert.Contains("panels: TextPanel", Show());
            Run("wait 1.2");
            Assert.DoesNotContain("TextPanel", Show());
        }
    }
}
