/*
 * Tweens its object's local position between posIn and posOut with DOTween, or bounces it at posIn
 * in an endless loop. Before a move, the running bounce and every tween on the transform are
 * killed, so the latest move wins; JumpLoop kills only the previous bounce. MoveIn also activates
 * the object, while MoveOut leaves it active. RunDelay calls an action after a delay through a
 * DOTween sequence.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace WFrame
{
    /// <summary>
    /// Moves its object between its in and out positions (local) over duration.
    /// </summary>
    public class ActionKit : MonoBehaviour
    {
        public Vector3 posIn;
        public Vector3 posOut;
        public float duration = 0.5f;
        public float jumpHeight = 0.2f;

        private Sequence m_jump;

        public void MoveIn(float delay = 0f, Action callback = null)
        {
            gameObject.SetActive(true);
            Move(posIn, delay, callback);
        }

        public void MoveOut(float delay = 0f, Action callback = null)
        {
            Move(posOut, delay, callback);
        }

        private void Move(Vector3 target, float delay, Action callback)
        {
            StopJump();
            transform.DOKill();
            transform.DOLocalMove(target, duration).SetDelay(delay).OnComplete(() =>
            {
                if (callback != null) callback();
            });
        }

        /// <summary>
        /// Bounces the object at its in position until it is moved again.
        /// </summary>
        public void JumpLoop()
        {
            StopJump();
            m_jump = DOTween.Sequence();
            // One bounce cycle lasts 1 second: 0.25 seconds up by jumpHeight, 0.25 seconds back
            // down, then a 0.5-second pause. SetLoops(-1) repeats it until StopJump.
            m_jump.Append(transform.DOLocalMoveY(posIn.y + jumpHeight, 0.25f));
            m_jump.Append(transform.DOLocalMoveY(posIn.y, 0.25f));
            m_jump.AppendInterval(0.5f);
            m_jump.SetLoops(-1);
        }

        private void StopJump()
        {
            if (m_jump != null)
            {
                m_jump.Kill();
                m_jump = null;
            }
        }

        public static Sequence RunDelay(Action action, float seconds)
        {
            return DOTween.Sequence().AppendInterval(seconds).AppendCallback(() => action());
        }
    }
}
