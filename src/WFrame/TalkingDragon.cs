using System.Collections;
using DragonBones;
using UnityEngine;

namespace WFrame
{
    /// <summary>
    /// A talking character: its armature, its move-in kit and its speech panel. After a counted
    /// clip completes, the character loops its idle clip strAnimHuXi when one is set.
    /// </summary>
    public class TalkingDragon : MonoBehaviour
    {
        public UnityArmatureComponent animModel;
        public ActionKit kitModel;
        public TalkingKit kitTalk;
        [HideInInspector]
        public string strAnimHuXi;

        private bool m_backToHuXi;

        public void PlayAnimation(string animName, int playTimes = 1, bool backToHuXi = true)
        {
            m_backToHuXi = backToHuXi;
            animModel.RemoveEventListener(EventObject.COMPLETE, OnAnimEvent);
            animModel.AddEventListener(EventObject.COMPLETE, OnAnimEvent);
            animModel.animation.Play(animName, playTimes);
        }

        private void OnAnimEvent(string type, EventObject eventObject)
        {
            if (m_backToHuXi && !string.IsNullOrEmpty(strAnimHuXi))
            {
                animModel.animation.Play(strAnimHuXi, 0);
            }
        }

        /// <summary>
        /// Shows the line, plays its voice when there is one, waits, and hides the panel unless
        /// told not to.
        /// </summary>
        public IEnumerator ShowPanel(string line, string effect, float seconds, bool hide = true)
        {
            yield return kitTalk.ShowText(line);
            if (!string.IsNullOrEmpty(effect))
            {
                AudioManager.Instance.PlaySoundEffect(effect);
            }
            yield return new WaitForSeconds(seconds);
            if (hide)
            {
                kitTalk.kitPanel.gameObject.SetActive(false);
            }
        }
    }
}
