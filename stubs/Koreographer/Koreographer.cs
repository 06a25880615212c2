// Small working replacement for the Koreographer music-timing package (SonicBloom.Koreo): it runs
// the music's clock in real time over a looping track whose events the scene sets, and calls the
// callbacks registered for an event's id when the clock passes that event.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SonicBloom.Koreo
{
    [AttributeUsage(AttributeTargets.Field)]
    public class EventIDAttribute : Attribute { }

    public class KoreographyEvent
    {
        public string eventID;
        public float time;
    }

    public delegate void KoreographyEventCallback(KoreographyEvent koreoEvent);

    public class Koreographer : MonoBehaviour
    {
        public static Koreographer Instance;

        public List<KoreographyEvent> events = new List<KoreographyEvent>();
        public float loopLength = 2f;
        private float musicTime;
        private readonly List<(string eventID, KoreographyEventCallback callback)> listeners = new List<(string, KoreographyEventCallback)>();

        void Awake()
        {
            Instance = this;
        }

        public void RegisterForEvents(string eventID, KoreographyEventCallback callback) => listeners.Add((eventID, callback));

        public void UnregisterForAllEvents(object owner) => listeners.RemoveAll(l => l.callback.Target == owner);

        void Update()
        {
            float from = musicTime;
            musicTime = (musicTime + Time.unscaledDeltaTime) % loopLength;
            foreach (KoreographyEvent e in events)
            {
                bool passed = from <= musicTime ? e.time > from && e.time <= musicTime : e.time > from || e.time <= musicTime;
                if (!passed) continue;
                foreach (var l in listeners.ToArray()) if (l.eventID == e.eventID) l.callback(e);
            }
        }
    }
}
