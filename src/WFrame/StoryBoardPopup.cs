/*
 * Shows a storyboard from the StoryBoardPopup prefab. It loads the picture and text sprites from
 * Resources, plays the voice, and closes itself after the given seconds. ShowStoryBoardEnd goes
 * through the same path. Close always raises onCloseEvent and destroys the popup unless
 * keepWindowsOnClose is set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace WFrame
{
    /// <summary>
    /// The storyboard shown before (and after) a level: its picture and text, with a voice, for a
    /// number of seconds.
    /// </summary>
    public class StoryBoardPopup : BasePopUp
    {
        public Image image;
        public Image textImage;
        public UnityEvent onCloseEvent = new UnityEvent();
        [HideInInspector]
        public bool keepWindowsOnClose;

        public static StoryBoardPopup ShowStoryBoard(string imagePath, string textImagePath, string voice, float seconds)
        {
            StoryBoardPopup popup = Show<StoryBoardPopup>("StoryBoardPopup");
            popup.Open(imagePath, textImagePath, voice, seconds);
            return popup;
        }

        public static StoryBoardPopup ShowStoryBoardEnd(string imagePath, string textImagePath, string voice, float seconds)
        {
            return ShowStoryBoard(imagePath, textImagePath, voice, seconds);
        }

        private void Open(string imagePath, string textImagePath, string voice, float seconds)
        {
            image.sprite = Resources.Load<Sprite>(imagePath);
            textImage.sprite = Resources.Load<Sprite>(textImagePath);
            // The voice path goes straight to the audio manager; the timer runs whether or not a
            // clip plays.
            AudioManager.Instance.PlaySoundEffect(voice);
            StartCoroutine(CloseAfter(seconds));
        }

        private IEnumerator CloseAfter(float seconds)
        {
            // The wait starts when Open runs, so the time counts from the popup's appearance.
            yield return new WaitForSeconds(seconds);
            Close();
        }

        public override void Close()
        {
            onCloseEvent.Invoke();
            // With keepWindowsOnClose, the popup stays on screen after the timer. Only a later
            // Close call, with the flag cleared, removes it.
            if (!keepWindowsOnClose)
            {
                base.Close();
            }
        }
    }
}
