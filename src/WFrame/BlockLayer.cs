/*
 * Manages full-screen Image covers parented to the object tagged Canvas. Show keeps one clear
 * blocking cover in the static m_block and re-raises it on repeat calls; Remove destroys it.
 * TransitionFade builds its own separate cover on each call, fades it in and out with a DOTween
 * sequence and destroys it at the end, without touching m_block.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace WFrame
{
    /// <summary>
    /// A screen-wide raycast target over the Canvas that blocks input, and the colour fade between
    /// two phases.
    /// </summary>
    public class BlockLayer : MonoBehaviour
    {
        private static GameObject m_block;

        private static Image Cover(string name, Color color)
        {
            GameObject go = new GameObject(name);
            Image image = go.AddComponent<Image>();
            image.color = color;
            // A centred 4096 by 4096 rect, so the cover spans any canvas up to that size.
            image.rectTransform.sizeDelta = new Vector2(4096, 4096);
            GameObject canvas = GameObject.FindWithTag("Canvas");
            // With no Canvas-tagged object, the cover stays at the scene root.
            if (canvas)
            {
                go.transform.SetParent(canvas.transform, false);
            }
            go.transform.SetAsLastSibling();
            go.transform.localPosition = Vector3.zero;
            return image;
        }

        public static void Show(string name)
        {
            // Only one block exists; a repeated Show ignores its name and just moves the existing
            // block to the front.
            if (m_block)
            {
                m_block.transform.SetAsLastSibling();
                return;
            }
            m_block = Cover(name, Color.clear).gameObject;
            m_block.AddComponent<BlockLayer>();
        }

        public static void Remove(float delay = 0f)
        {
            if (m_block)
            {
                Destroy(m_block, delay);
            }
            // Cleared at once even when destruction is delayed, so a Show during the delay creates
            // a second block while the old one still blocks.
            m_block = null;
        }

        /// <summary>
        /// Fades to the colour in half the duration, calls onFaded, fades back, then calls onDone.
        /// </summary>
        public static void TransitionFade(Color color, Action onFaded, Action onDone = null, float duration = 1f)
        {
            // Starts fully transparent in the requested colour, so the first half fades in from
            // nothing.
            Image image = Cover("TransitionFade", new Color(color.r, color.g, color.b, 0f));
            Sequence seq = DOTween.Sequence();
            seq.Append(image.DOFade(1f, duration / 2f).SetEase(Ease.Linear));
            seq.AppendCallback(() =>
            {
                // Raised again before onFaded, so UI that onFaded adds under the Canvas stays
                // hidden behind the cover until it fades out.
                image.transform.SetAsLastSibling();
                if (onFaded != null) onFaded();
            });
            seq.Append(image.DOFade(0f, duration / 2f).SetEase(Ease.Linear));
            seq.OnComplete(() =>
            {
                Destroy(image.gameObject);
                if (onDone != null) onDone();
            });
        }
    }
}
