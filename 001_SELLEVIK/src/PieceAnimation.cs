/*
 * Serializable set of six animation clip slots, one per piece action, assignable in the Inspector.
 */
using UnityEngine;
using System;

[Serializable]
public class PieceAnimation
{
    public AnimationClip idle;
    public AnimationClip advance;
    public AnimationClip collapse;
    public AnimationClip appear;
    public AnimationClip disappear;
    public AnimationClip damage;
}
