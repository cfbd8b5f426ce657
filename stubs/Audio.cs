// Stand-in for the engine: an audio mixer that keeps the values of its exposed parameters.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

        // The host names the exposed parameters and their values in dB.
        public AudioMixer(params (string name, float value)[] parameters)
        {
            foreach ((string name, float value) in parameters)
                exposed[name] = value;
        }

        public bool GetFloat(string name, out float value)
        {
            return exposed.TryGetValue(name, out value);
        }

        public bool SetFloat(string name, float value)
        {
            if (!exposed.ContainsKey(name))
                return false;
            exposed[name] = value;
            return true;
        }
    }
}
