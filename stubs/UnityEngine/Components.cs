// Stand-in for Unity's Camera and Animator: they hold the values that scripts set and read. Unity is
// the host and is not rebuilt here; nothing is rendered or animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Component
    {
        public int pixelWidth;
        public int pixelHeight;
    }

    public class Animator : Component
    {
        private readonly Dictionary<string, float> floats = new();

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.GetValueOrDefault(name);
    }
}
