/*
 * Fades groups of TextMeshPro texts or UI images to fully opaque or fully transparent. Every fade
 * is joined into one sequence so they run in parallel over the same duration, and the optional
 * callback fires once the sequence completes.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

namespace Jamming.Utils
{
    public static class GraphicsFader
    {
        public static void FadeText(TextMeshProUGUI[] text, float duration, bool visible, Action callback = null)
        {
            var sequence = DOTween.Sequence();
            foreach (TextMeshProUGUI textItem in text)
            {
                // Join starts each fade alongside the others rather than after them.
                sequence.Join(textItem.DOFade(visible ? 1 : 0, duration));
            }

            sequence.OnComplete(() => callback?.Invoke());
        }

        public static void FadeImage(Image[] images, float duration, bool visible, Action callback = null)
        {
            var sequence = DOTween.Sequence();
            foreach (Image image in images)
            {
                sequence.Join(image.DOFade(visible ? 1 : 0, duration));
            }

            sequence.OnComplete(() => callback?.Invoke());
        }
    }
}
