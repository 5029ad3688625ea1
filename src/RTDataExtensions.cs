/*
 * Stores Unity vectors in GameSparks real-time data as RTVector values at a given index and reads
 * them back as nullable Unity vectors. Each setter returns the same RTData, so several fields can
 * be written in one chained expression. Each getter returns null when nothing is stored at the
 * index.
 */
using GameSparks.RT;
using UnityEngine;

public static class RTDataExtensions
{
    public static RTData SetVector2(this RTData data, uint index, Vector2 vector2)
    {
        data.SetRTVector(index, new RTVector(vector2.x, vector2.y));
        return data;
    }

    public static Vector2? GetVector2(this RTData data, uint index)
    {
        if (data.GetRTVector(index) != null)
        {
            RTVector v = (RTVector)data.GetRTVector(index);
            // Both components are read through .Value, so the stored vector must carry x and y.
            return new Vector2(v.x.Value, v.y.Value);
        }
        return null;
    }

    public static RTData SetVector3(this RTData data, uint index, Vector3 vector3)
    {
        data.SetRTVector(index, new RTVector(vector3.x, vector3.y,vector3.z));
        return data;
    }

    public static Vector3? GetVector3(this RTData data, uint index)
    {
        if (data.GetRTVector(index) != null)
        {
            RTVector v = (RTVector)data.GetRTVector(index);
            // A vector stored without a z component gives null here rather than a Vector3 with z
            // set to zero.
            if (v.z == null)
                return null;
            return new Vector3(v.x.Value, v.y.Value,v.z.Value);
        }
        return null;
    }
    
    public static RTData SetVector4(this RTData data, uint index, Vector4 vector4)
    {
        data.SetRTVector(index, new RTVector(vector4.x, vector4.y,vector4.z,vector4.w));
        return data;
    }

    public static Vector4? GetVector4(this RTData data, uint index)
    {
        if (data.GetRTVector(index) != null)
        {
            RTVector v = (RTVector)data.GetRTVector(index);
            if (v.w == null)
                return null;
            return new Vector4(v.x.Value, v.y.Value,v.z.Value,v.w.Value);
        }
        return null;
    }
}
