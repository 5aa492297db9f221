// Stand-in for the DragonBones Unity runtime: an armature plays named clips with a play count
// (0 loops), slowed or frozen by its animation's and its own timeScale, and sends COMPLETE to its
// listeners when the count is reached. No armature data exists: a clip lasts 1 s unless the scene
// sets its length in clipLengths.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DragonBones
{
    public class EventObject
    {
        public const string COMPLETE = "complete";
        public string type;
        public string animationName;
    }

    public delegate void ListenerDelegate<T>(string type, T eventObject);

    public class Animation
    {
        internal string current;
        internal int playTimes, played;
        internal float time;
        internal bool playing;
        public float timeScale = 1f;
        public string lastAnimationName => current;
        public void Play(string animationName, int playTimes = -1)
        {
            current = animationName; this.playTimes = playTimes < 0 ? 0 : playTimes;
            played = 0; time = 0; playing = true;
        }
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        public Animation animation = new Animation();
        public float timeScale = 1f;
        /// <summary>Clip lengths in seconds, set by the scene; a clip not named here lasts 1 s.</summary>
        public Dictionary<string, float> clipLengths = new Dictionary<string, float>();
        readonly List<ListenerDelegate<EventObject>> completeListeners = new List<ListenerDelegate<EventObject>>();

        public void AddEventListener(string type, ListenerDelegate<EventObject> listener) { if (type == EventObject.COMPLETE) completeListeners.Add(listener); }
        public void RemoveEventListener(string type, ListenerDelegate<EventObject> listener) { if (type == EventObject.COMPLETE) completeListeners.Remove(listener); }

        void Update()
        {
            var a = animation;
            if (!a.playing) return;
            a.time += Time.deltaTime * a.timeScale * timeScale;
            float length = clipLengths.TryGetValue(a.current, out var l) ? l : 1f;
            if (a.time < length) return;
            a.time -= length;
            a.played++;
            if (a.playTimes == 0 || a.played < a.playTimes) return;
            a.playing = false;
            var e = new EventObject { type = EventObject.COMPLETE, animationName = a.current };
            foreach (var listener in completeListeners.ToList()) listener(EventObject.COMPLETE, e);
        }
    }
}
