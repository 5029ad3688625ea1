// Stand-in for the GameSparks real-time SDK (GameSparks.RT): plain, in-process; not the real SDK.
using System.Collections.Generic;

namespace GameSparks.RT
{
    public struct RTVector
    {
        public float? x, y, z, w;

        public RTVector(float x, float y)
        {
            this.x = x;
            this.y = y;
            z = null;
            w = null;
        }

        public RTVector(float x, float y, float z) : this(x, y)
        {
            this.z = z;
        }

        public RTVector(float x, float y, float z, float w) : this(x, y, z)
        {
            this.w = w;
        }
    }

    /// <summary>A real-time message's fields by index; here only vectors.</summary>
    public class RTData
    {
        Dictionary<uint, RTVector> vectors = new Dictionary<uint, RTVector>();

        public RTData SetRTVector(uint index, RTVector value)
        {
            vectors[index] = value;
            return this;
        }

        public RTVector? GetRTVector(uint index)
        {
            RTVector value;
            return vectors.TryGetValue(index, out value) ? value : (RTVector?)null;
        }
    }
}
