/*
 * Reflects progress as the bar image's fill amount, clamped to 0..1, so 1.5 is stored as 1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WFrame
{
    public class ProgressBar : MonoBehaviour
    {
        public Image bar;

        public float progress
        {
            get { return bar.fillAmount; }
            set { bar.fillAmount = Mathf.Clamp01(value); }
        }
    }
}
