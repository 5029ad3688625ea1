/*
 * Serialisable pair of a GameObject and a count, editable in Unity's inspector.
 */
using UnityEngine;

[System.Serializable]
public class PoolInfo
{
    public GameObject item;
    public int poolCount;
}
