// Stand-in for the engine: components that hold state only (no physics, rendering or sound output).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class CharacterController : Collider
    {
        // Moves by speed × deltaTime in the horizontal plane; there is nothing to fall onto.
        public bool SimpleMove(Vector3 speed)
        {
            if (!enabled)
                return false;
            transform.position += new Vector3(speed.x, 0f, speed.z) * Time.deltaTime;
            // Returns true whenever enabled; Unity's SimpleMove also applies gravity and returns
            // whether the controller ends grounded.
            return true;
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0f;
    }

    public class Light : Behaviour
    {
        public float range { get; set; } = 10f;
        public float intensity { get; set; } = 1f;
        public Color color { get; set; } = Color.white;
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            foreach (KeyValuePair<string, float> pair in source.floats)
                floats[pair.Key] = pair.Value;
        }

        public Color color { get; set; } = Color.white;

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0f;
    }

    public class Renderer : Component
    {
        private bool ownsMaterial;

        public Material sharedMaterial { get; set; }

        // The first use makes this renderer its own copy.
        public Material material
        {
            get
            {
                if (!ownsMaterial)
                {
                    sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
                    ownsMaterial = true;
                }
                return sharedMaterial;
            }
        }
    }

    public class AudioListener : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        private float sourceVolume = 1f;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public bool isPlaying { get; private set; }

        public float volume
        {
            get { return sourceVolume; }
            set { sourceVolume = Mathf.Clamp01(value); }
        }

        public void Play()
        {
            // isPlaying then stays true until Stop, as clips here have no length; in Unity a
            // source that does not loop stops by itself when its clip ends.
            if (clip != null)
                isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
