/*
 * Plays each feature end to end through the Game helpers. A test starts the scenes, steps time
 * with wait, hold and press commands, clicks buttons by name, and reads the "show" text, the
 * console Log or components directly. Timings add up from Start, so the waits in a test mark
 * windows in which a fade, transition or spawn has or has not happened yet.
 */
using System.Linq;
using Example;
using Jamming.EventBus;
using Jamming.Level.Triggers;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.Game;

namespace Tests
{
    /// <summary>One test for each job the game sets out to do, played through the example.</summary>
    public class JobTests
    {
        [Fact]
        public void Splash_fades_the_logo_in_and_out_then_loads_the_main_scene()
        {
            Start();
            var logo = Program.Named("LogoText").First().GetComponent<TextMeshProUGUI>();
            // At 1 s the logo is nearly opaque. By 2.5 s it is fading but the scene is still
            // Splash, and by 3.1 s Main has loaded.
            Run("wait 1");
            Assert.True(logo.color.a > 0.9f);
            Run("wait 1.5");
            Assert.InRange(logo.color.a, 0.1f, 0.5f);
            Assert.Contains("scene=Splash", Show());
            Run("wait 0.6");
            Assert.Contains("scene=Main", Show());
        }

        [Fact]
        public void Menu_opens_with_its_header_and_music_and_Start_loads_level_0_once_closed()
        {
            Start();
            var menu = Run("wait 3.5", "show");
            Assert.Contains("panels: MenuPanel", menu);
            Assert.Contains("text MenuPanel/Header: \"Bonjour Monsieur <3\"", menu);
            Assert.Contains("music: mainMenu", menu);
            // 0.2 s after the click no player exists yet. By 1.2 s level 0 has spawned one and the
            // menu panel is gone.
            Run("click StartButton", "wait 0.2");
            Assert.Null(Player(0));
            Run("wait 1");
            Assert.NotNull(Player(0));
            Assert.DoesNotContain("MenuPanel", Show());
        }

        [Fact]
        public void Menu_Exit_quits()
        {
            Start();
            Run("wait 3.5", "click ExitButton");
            Assert.True(Application.hasQuit);
        }

        [Fact]
        public void Level_load_spawns_player_sets_camera_enemies_music_and_input()
        {
            Play(0);
            var state = Run("wait 2", "show");
            Assert.Contains("player 0: pos=(0.00, 0.80)", state);
            Assert.Contains("camera: pos=(0.00, 1.80) size=5.00", state);
            Assert.Contains("music: level1 vol=1.00", state);
            // The camera moves within the Raise call itself, before any frame runs.
            EventBus<LoadLevelEvent>.Raise(new LoadLevelEvent(2));
            Assert.Equal(new Vector3(200, 2, -10), Camera.main.transform.position);
            state = Run("wait 1.2", "show");
            Assert.Contains("enemy 0: pos=(20", state);
            Assert.Contains("music: level3", state);
            // Only the newest player responds to the key; the level 0 player stays at x 0.
            Run("hold D 0.5");
            Assert.True(Player(2).transform.position.x > 201);
            Assert.Equal(0, Player(0).transform.position.x, 2);
            // A level index with no data logs an error and spawns nothing.
            EventBus<LoadLevelEvent>.Raise(new LoadLevelEvent(4));
            Assert.Contains("ERROR: Немає такого левела", Log.ToString());
            Assert.Null(Player(3));
        }

        [Fact]
        public void Player_moves_under_the_cap_jumps_from_the_ground_and_steps_alternate()
        {
            Play(0);
            Assert.Equal("idle", Anim);
            // After a second of D, horizontal speed sits between 4 and 5.
            Run("hold D 1");
            Assert.InRange(Velocity.x, 4, 5);
            Assert.Equal("move", Anim);
            // Two step sounds about 0.35 s apart must differ, and each must be named walk1 or
            // walk2.
            var first = Scenes.Steps.lastOneShot.name;
            Run("hold D 0.35");
            Assert.NotEqual(first, Scenes.Steps.lastOneShot.name);
            Assert.All(new[] { first, Scenes.Steps.lastOneShot.name }, n => Assert.Matches("^walk[12]$", n));
            Run("press Space", "wait 0.2");
            Assert.True(Velocity.y > 2);
            Assert.Equal("jump", Anim);
        }

        [Fact]
        public void Camera_follows_the_player_within_the_borders_and_eases_its_zoom()
        {
            Play(0);
            Run("hold D 1", "wait 1");
            var camera = Camera.main.transform.position;
            Assert.InRange(camera.x, Player().transform.position.x - 0.5f, Player().transform.position.x + 0.5f);
            // Past x 14 the camera stops at 12, held by the level border, and the view has widened
            // beyond size 5.
            WalkTo(14);
            Run("wait 2");
            Assert.Equal(12, Camera.main.transform.position.x, 2);
            Assert.True(Camera.main.orthographicSize > 5.05f);
        }

        [Fact]
        public void Hint_shows_an_arrow_toward_the_first_trigger_and_hides_it_again()
        {
            Play(0);
            Assert.Contains("hint 0: alpha=0.00", Show());
            var shown = Run("press H", "wait 0.6", "show");
            // After 0.6 s the arrow shows fully at an angle of about 183.7 to 183.8 degrees. A
            // second H hides it again.
            Assert.Matches(@"hint 0: alpha=1\.00 angle=183\.[78]", shown);
            Assert.Contains("hint 0: alpha=0.00", Run("press H", "wait 0.6", "show"));
        }

        [Fact]
        public void Enemy_walks_its_points_forth_and_back_and_leaps_at_a_player_found()
        {
            Play(2);
            var enemy = Scenes.Enemies.gameObject.GetComponentsInChildren<Jamming.NPC.Enemy.EnemyController>()[0].transform;
            // The enemy must pass 209.8 and then drop below 207.5 within the frame limit, which
            // shows it moving both ways along its points.
            Assert.True(Until(() => enemy.position.x > 209.8f));
            Assert.True(Until(() => enemy.position.x < 207.5f));
            // A player one unit to the enemy's right brings no upward leap. One unit to its left
            // makes it leap with upward speed above 1.
            Player().transform.position = new Vector3(enemy.position.x + 1, 0.8f);
            Run("wait 0.05");
            Assert.True(enemy.GetComponent<Rigidbody2D>().velocity.y < 0.1f);
            Assert.True(enemy.position.x < 207.5f);
            Player().transform.position = new Vector3(enemy.position.x - 1, 0.8f);
            Run("wait 0.05");
            Assert.True(enemy.GetComponent<Rigidbody2D>().velocity.y > 1);
        }

        [Fact]
        public void Caption_trigger_types_its_message_and_Skip_closes_it_and_runs_its_action()
        {
            Play(0);
            var ran = false;
            var trigger = Object.FindObjectOfType<TextPanelOpener>();
            // Adds a listener to the trigger's action field so the test can see that Skip runs it.
            Field<UnityEvent>(trigger, "action").AddListener(() => ran = true);
            WalkTo(3);
            Run("wait 0.1");
            Assert.Contains("panels: HUDTextPanel", Show());
            // The trigger object is inactive once it has fired.
            Assert.False(Active("CaptionTrigger"));
            Assert.Contains("text HUDTextPanel/Caption: \"Find the elevator\"", Run("wait 2.5", "show"));
            // Skip, pressed after the 2.5 s wait once the message is typed, closes the panel and
            // runs the action.
            Run("click Skip", "wait 1");
            Assert.True(ran);
            Assert.DoesNotContain("HUDTextPanel", Show());
        }

        [Fact]
        public void Elevator_left_choice_moves_it_down_plays_the_wipe_and_loads_level_1()
        {
            Play(0);
            WalkTo(10);
            Run("wait 1");
            Assert.Contains("text ButtonPanel/Description: \"Take the elevator?\"", Show());
            // 4.2 s after the left choice the wipe is showing but level 1 has no player. 2 s later
            // the elevator sits at local y -30 and level 1 has spawned.
            Run("click LeftButton", "wait 4.2");
            Assert.Contains("TransitionPanel", Show());
            Assert.Null(Player(1));
            Run("wait 2");
            Assert.Equal(-30, Program.Named("Elevator").First().localPosition.y, 2);
            Assert.NotNull(Player(1));
        }

        [Fact]
        public void Elevator_right_choice_only_logs()
        {
            Play(0);
            WalkTo(10);
            // Seven seconds after the right choice only a console line has appeared: no level
            // loads and the elevator does not move.
            Run("wait 1", "click RightButton", "wait 7");
            Assert.Contains("bruh", Log.ToString());
            Assert.Null(Player(1));
            Assert.Equal(0, Program.Named("Elevator").First().localPosition.y, 2);
        }

        [Fact]
        public void Puzzle_solved_in_order_fades_the_door_and_loads_level_2()
        {
            Play(1);
            WalkTo(104);
            Run("wait 1");
            Assert.Contains("text PuzzlePanel/Header: \"Click in order\"", Show());
            Assert.Equal(3, Count("RootNode(Clone)"));
            // Node 0 is clicked twice in a row with no error or damage, so repeating the last
            // correct node is not a wrong click. After 0, 1, 2 all nodes are removed.
            Run("click RootNode(Clone) 0", "click RootNode(Clone) 0", "click RootNode(Clone) 1", "click RootNode(Clone) 2", "wait 2.5");
            Assert.DoesNotContain("ERROR", Log.ToString());
            Assert.DoesNotContain("Damage recived", Log.ToString());
            Assert.Equal(0, Count("RootNode(Clone)"));
            Assert.Null(Player(2));
            // The door fade and the level 2 spawn both happen in the second after the nodes
            // vanish.
            Run("wait 1");
            Assert.False(Active("Door"));
            Assert.NotNull(Player(2));
        }

        [Fact]
        public void Level_exit_plays_the_wipe_and_loads_the_next_level()
        {
            Play(2);
            WalkTo(214);
            Run("wait 0.5");
            // Within 0.5 s of reaching x 214 the wipe is up; 0.6 s later level 3 has its player.
            Assert.Contains("panels: TransitionPanel", Show());
            Run("wait 0.6");
            Assert.NotNull(Player(3));
        }

        [Fact]
        public void Phone_keys_in_order_show_the_good_phone_the_win_and_then_the_end_scene()
        {
            Play(3);
            WalkTo(313);
            Run("wait 1");
            Assert.Contains("panels: PhoneFixPanel", Show());
            // Keys 1, 2, 3 in order show the good phone and the winning state at once, and the end
            // scene loads by 3.1 s.
            Run("click Key1", "click Key2", "click Key3");
            Assert.True(Active("GoodPhone"));
            Assert.True(Active("WinningState"));
            Assert.False(Active("ErrorState"));
            Run("wait 3.1");
            Assert.Contains("scene=EndGame", Show());
        }

        [Fact]
        public void Phone_wrong_key_shows_the_error_phone_and_closes_and_leaving_closes_it()
        {
            Play(3);
            WalkTo(313);
            // Pressing Key2 first is wrong and shows the error phone. The panel closes within 3.7
            // s.
            Run("wait 1", "click Key2");
            Assert.True(Active("ErrorPhone"));
            Run("wait 3.7");
            Assert.DoesNotContain("PhoneFixPanel", Show());
            // Stepping back to 310 and in again reopens the panel, and leaving to 309 closes it.
            WalkTo(310);
            WalkTo(313);
            Run("wait 1");
            Assert.Contains("PhoneFixPanel", Show());
            WalkTo(309);
            Run("wait 1");
            Assert.DoesNotContain("PhoneFixPanel", Show());
        }

        [Fact]
        public void End_screen_Exit_quits()
        {
            Start();
            // EndGame is loaded directly, skipping the menu and the levels.
            SceneManager.LoadScene("EndGame");
            Run("wait 0.1", "click Exit");
            Assert.True(Application.hasQuit);
        }

        [Fact]
        public void Keys_I_and_O_open_the_text_panel_one_at_a_time_and_Close_closes_it()
        {
            Play(0);
            Assert.Contains("text TextPanel/Title: \"asd\"", Run("press I", "wait 1", "show"));
            // Pressing O while the first panel is open leaves "asd" up for at least 0.3 s. By 1.3
            // s the second panel has replaced it.
            Run("press O", "wait 0.3");
            Assert.Contains("text TextPanel/Title: \"asd\"", Show());
            var second = Run("wait 1", "show");
            Assert.Contains("text TextPanel/Title: \"dfgdfg\"", second);
            Assert.DoesNotContain("\"asd\"", second);
            Run("click CloseButton", "wait 1");
            Assert.DoesNotContain("TextPanel", Show());
        }
    }
}
