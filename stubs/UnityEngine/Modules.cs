// Stand-ins for Unity's AudioSource (the host reads the sounds that start), the UI texts and
// images, SceneManager, UnityEvent and Analytics (which logs its events).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public bool mute, playOnAwake, isPlaying;

        public void Play()
        {
            isPlaying = true;
            if (!mute) Engine.sounds.Add(gameObject.name);
        }

        public void Stop() => isPlaying = false;

        private void Awake()
        {
            if (playOnAwake) Play();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }
    public class Image : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}

namespace UnityEngine.Events
{
    // The scene sets no listener on the events that these scripts raise.
    public class UnityEvent
    {
        public void Invoke() { }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
            Debug.Log("Analytics " + customEventName + ": " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
    }
}
