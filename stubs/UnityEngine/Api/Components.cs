// Stand-in for UnityEngine's built-in components that the code touches (Canvas, Camera, AudioSource, Animation): plain state, nothing drawn or played.
using System.Collections;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public Camera worldCamera { get; set; }
        public static void ForceUpdateCanvases() { }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged "MainCamera", as in Unity.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.isActiveAndEnabled && c.gameObject.CompareTag("MainCamera")) return c;
                return null;
            }
        }
        public float orthographicSize { get; set; } = 5f;
        public Color backgroundColor { get; set; }
    }

    /// <summary>Plays nothing; isPlaying stays true after Play until Stop, except one-shots.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float panStereo { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void PlayDelayed(float delay) { Play(); }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }

    /// <summary>Legacy animation component: records that Play was asked for.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        public bool isPlaying { get; private set; }
        public string lastPlayed;
        public bool Play() { isPlaying = true; return true; }
        public bool Play(string animation) { lastPlayed = animation; isPlaying = true; return true; }
        public void Stop() { isPlaying = false; }
        public IEnumerator GetEnumerator() { yield break; }
    }
}
