/*
 * Runs the start-up flow and hands input to each spawned player. Start opens the MenuPanel with
 * start, settings and exit actions. Starting polls each frame until a WindowClosedEvent for
 * MenuPanel arrives, then raises LoadLevelEvent for level 0; the resulting OnLevelLoadedEvent
 * records the level index and calls SetupPlayer on the new player with the serialized
 * InputController.
 */
using System.Collections;
using Jamming.EventBus;
using Jamming.UI;
using static Jamming.UI.TextPanel;
using UnityEngine;

namespace Jamming.Managers
{
    public class GameManager : MonoBehaviour, IEventReceiver<WindowClosedEvent>, IEventReceiver<OnLevelLoadedEvent>
    {
        [SerializeField]
        private InputController inputCtr;

        private int _currentLevel = -1;
        public int GetCurrentLevel => _currentLevel;

        private void Awake()
        {
            // Caps rendering at 144 frames per second; registering in Awake lets events raised
            // from Start methods in the scene reach this object.
            Application.targetFrameRate = 144;
            EventBus.EventBus.Register(this);
        } 

        private void OnDestroy()
        {
            EventBus.EventBus.UnRegister(this);
        }

        private void Start()
        {
            var btnParams = new MenuPanelParams("Bonjour Monsieur <3",StartGame, OpenSettings, ExitGame);

            EventBus.EventBus<OpenWindowEvent>.Raise(new OpenWindowEvent("MenuPanel", btnParams));
        }

        private bool _gameStarted;
        private bool _animationIsOver;

        private void StartGame()
        {
            Debug.Log($"<color=#10FD00>Loading game, awaiting for animation to stop</color>");

            _gameStarted = true;
            StartCoroutine(StartGameRoutine());
        }

        public void OnEvent(WindowClosedEvent e)
        {
            if (e.windowName == "MenuPanel")
            {
                _animationIsOver = true;
            }
        }

        private IEnumerator StartGameRoutine()
        {
 
            // If the MenuPanel closed before the game was started, the flag is already true and
            // the loop exits at once.
            while (_animationIsOver == false)
            {
                yield return null;
            }
            Debug.Log($"<color=#10FD00>animation is over - can start playing</color>");

            // Resetting the flag means a later MenuPanel close is needed before this routine could
            // pass again.
            _animationIsOver = false;
            EventBus.EventBus<LoadLevelEvent>.Raise(new LoadLevelEvent(0));
         }

        private void OpenSettings()
        {
            
        }

        private void ExitGame()
        {
            Application.Quit();
        }

        public void OnEvent(OnLevelLoadedEvent e)
        {
            _currentLevel = e.levelIndex;
            // SetupPlayer runs for every loaded level, since each load instantiates a new player.
            e.currentPlayer.SetupPlayer(inputCtr);
        }

        private void DisplayHud()
        {
            var hudWindowParams = new HUDPanelParams();
            EventBus.EventBus<OpenWindowEvent>.Raise(new OpenWindowEvent("HUDPanel", hudWindowParams));
        }

        private void HideHUD()
        {
            EventBus.EventBus<CloseWindowEvent>.Raise(new CloseWindowEvent("HUDPanel"));
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.I))
            {
                var textPanelParams = new TextPanelParams("asd", "dfgfdg", () =>
                {
                });
                EventBus.EventBus<OpenWindowEvent>.Raise(new OpenWindowEvent("TextPanel", textPanelParams));
            } 
            if (Input.GetKeyDown(KeyCode.O))
            {
                var textPanelParams = new TextPanelParams("dfgdfg", "asasd", () =>
                {
                });
                EventBus.EventBus<OpenWindowEvent>.Raise(new OpenWindowEvent("TextPanel", textPanelParams));
            } 
        }



    }
}
