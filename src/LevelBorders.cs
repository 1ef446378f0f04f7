/*
 * Serialized rectangle of X and Y bounds for one level index.
 */
using System;
using UnityEngine;

[Serializable]
public struct LevelBorders
{
    public int levelIndex;
    public float leftXBorder;
    public float rightXBorder;
    public float topYBorder;
    public float bottomYBorder;
}
