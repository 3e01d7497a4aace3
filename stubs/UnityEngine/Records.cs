// Stand-in for the Unity engine's animation, sound, particles and renderers (UnityEngine): plain
// records of what they are told, since nothing is drawn and nothing sounds.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public Dictionary<string, object> parameters = new Dictionary<string, object>();
        public string state;
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void Play(string stateName) => state = stateName;
        public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
        internal override void Copied() => parameters = new Dictionary<string, object>(parameters);
    }

    // `plays` counts the times it was started; a clip of `length` seconds ends by itself (0: plays on).
    public class AudioSource : Behaviour
    {
        public bool mute;
        public float length;
        bool playing;
        float startedAt;
        public bool isPlaying => playing && (length <= 0 || Time.time - startedAt < length);
        public int plays;
        public void Play() { playing = true; startedAt = Time.time; plays++; }
        public void PlayDelayed(float delay) => Play();
        public void Stop() => playing = false;
    }

    public class ParticleSystem : Component
    {
        public float startLifetime = 5, startSpeed = 5;
        public bool isPlaying;
        public int plays;
        public void Play() { isPlaying = true; plays++; }
        public void Stop() => isPlaying = false;
        public void Clear() { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class LineRenderer : Renderer
    {
        public bool useWorldSpace;
        public Vector3[] positions = new Vector3[0];
        public void SetPositions(Vector3[] points) => positions = points;
    }

    public class TrailRenderer : Renderer
    {
        public float time = 0.2f;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    // A blank placeholder sprite: only its name.
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class RawImage : Graphic { }

    // onClick is the action the scene sets, as an editor scene does.
    public class Button : Behaviour
    {
        public bool interactable = true;
        public System.Action onClick;
        public Image image => GetComponent<Image>();
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current = new EventSystem();
        // The button clicked last.
        public GameObject currentSelectedGameObject;
    }
}
