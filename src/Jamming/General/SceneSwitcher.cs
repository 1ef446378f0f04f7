/*
 * Splash screen. On Start it runs a coroutine that fades the logo texts and images in, then out
 * again, and after 3 seconds loads build-index scene 1.
 */
using System.Collections;
using System.Collections.Generic;
using Jamming.EventBus;
using Jamming.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Jamming.General
{
    public class SceneSwitcher : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI[] logoText;
        [SerializeField] private Image[] logoImg;

        private void Start()
        {
            StartCoroutine(StartGameRoutine());
        }
        
        IEnumerator StartGameRoutine()
        {
            // The fades run on their own while the coroutine waits. The 3 s wait matches the 1 s
            // fade-in plus the 2 s fade-out.
            DisplayLogo();
            yield return new WaitForSeconds(3f);
            Debug.Log("loading scene Main");
            SceneLoading.LoadScene(1);
        }

        private void DisplayLogo()
        {
            // When either array is unassigned, no logo is shown, but the scene still loads after
            // the wait.
            if (logoText == null || logoImg == null)
                return;
            // Setting every element to transparent first makes the fade-in start from invisible.
            ResetDefaultLogoColors();
            // The lambda is the completion callback, so the 2 s fade-out starts after the 1 s
            // fade-in.
            GraphicsFader.FadeText(logoText, 1f, true, () => { HideText(logoText, 2f, false); });
            GraphicsFader.FadeImage(logoImg, 1f, true, () => { HideLogo(logoImg, 2f, false); });
        }

        private void ResetDefaultLogoColors()
        {
            foreach (var text in logoText)
            {
                text.color = Color.clear;
            }

            foreach (var img in logoImg)
            {
                img.color = Color.clear;
            }
        }

        private void HideText(TextMeshProUGUI[] text, float duration, bool visible)
        {
            GraphicsFader.FadeText(text, duration, visible, null);
        }

        private void HideLogo(Image[] images, float duration, bool visible)
        {
            GraphicsFader.FadeImage(images, duration, visible, null);
        }
    }
}
