/*
 * Base for a story view that a subclass drives step by step. Each step is a nested IEnumerator, so
 * the whole chain runs inside one coroutine when a subclass passes StartAnim() to StartCoroutine.
 * A subclass overrides a start step to animate before it yields to the finish step. It overrides a
 * finish step to wait before StartAnim picks the next one. StartPreLoad is separate: it raises
 * OnPreloaded one frame later.
 */
using System;
using System.Collections;
using UnityEngine;

namespace WFrame
{
    /// <summary>
    /// A story in up to four steps. StartAnim runs the step nextStep names; each base step sets
    /// the following one and finishes, and each base finish starts the following step. After the
    /// fourth, nextStep is MAX and OnFinishStory runs.
    /// </summary>
    public abstract class BaseStoryView : MonoBehaviour
    {
        public enum EStoryStep
        {
            FIRST,
            SECOND,
            THIRD,
            FOURTH,
            MAX
        }

        public GameObject storyPanel;
        public string storyMusic;

        [HideInInspector]
        public EStoryStep nextStep = EStoryStep.FIRST;

        public event Action OnPreloaded;

        protected string text;
        protected string effect;
        protected float duration;

        public abstract void OnEnter();

        public abstract void OnExit();

        public void Init()
        {
            // Resets the chain for a replay: after a full run nextStep is MAX, and StartAnim would
            // go straight to OnFinishStory.
            nextStep = EStoryStep.FIRST;
        }

        public void StartPreLoad()
        {
            StartCoroutine(PreLoad());
        }

        private IEnumerator PreLoad()
        {
            // Waits one frame, so a listener subscribed just after StartPreLoad in the same frame
            // still receives OnPreloaded.
            yield return null;
            if (OnPreloaded != null)
            {
                OnPreloaded();
            }
        }

        protected IEnumerator StartAnim()
        {
            // MAX falls to the default case and ends the story.
            switch (nextStep)
            {
                case EStoryStep.FIRST:
                    return OnStartAnimFirst();
                case EStoryStep.SECOND:
                    return OnStartAnimSecond();
                case EStoryStep.THIRD:
                    return OnStartAnimThird();
                case EStoryStep.FOURTH:
                    return OnStartAnimFourth();
                default:
                    return OnFinishStory();
            }
        }

        protected virtual IEnumerator OnStartAnimFirst()
        {
            // nextStep advances before the finish step runs, so the StartAnim in OnFinishAnimFirst
            // dispatches to SECOND. An override that skips this line repeats FIRST forever.
            nextStep = EStoryStep.SECOND;
            yield return OnFinishAnimFirst();
        }

        protected virtual IEnumerator OnFinishAnimFirst()
        {
            // Trace: FIRST sets SECOND, then this StartAnim runs SECOND, which sets THIRD, and so
            // on until FOURTH sets MAX and StartAnim returns OnFinishStory, four levels deep.
            yield return StartAnim();
        }

        protected virtual IEnumerator OnStartAnimSecond()
        {
            nextStep = EStoryStep.THIRD;
            yield return OnFinishAnimSecond();
        }

        protected virtual IEnumerator OnFinishAnimSecond()
        {
            yield return StartAnim();
        }

        protected virtual IEnumerator OnStartAnimThird()
        {
            nextStep = EStoryStep.FOURTH;
            yield return OnFinishAnimThird();
        }

        protected virtual IEnumerator OnFinishAnimThird()
        {
            yield return StartAnim();
        }

        protected virtual IEnumerator OnStartAnimFourth()
        {
            nextStep = EStoryStep.MAX;
            yield return OnFinishAnimFourth();
        }

        protected virtual IEnumerator OnFinishAnimFourth()
        {
            yield return StartAnim();
        }

        /// <summary>
        /// Ends the chain with nothing to do unless overridden.
        /// </summary>
        protected virtual IEnumerator OnFinishStory()
        {
            yield break;
        }

        protected void PlayStoryMusic()
        {
            // A view with no storyMusic keeps whatever music is already playing.
            if (!string.IsNullOrEmpty(storyMusic))
            {
                AudioManager.Instance.PlayMusic(storyMusic);
            }
        }
    }
}
