/*
 * Serializable record of a character's animation settings, held in CharacterBase.animationInfo and
 * edited in the Inspector.
 */
using System;
using UnityEngine;
using DragonBones;
[System.Serializable]
public class CharacterAnimationInfo
{
    public string animationName;
    public UnityDragonBonesData dragonBoneData;
    public string bonesData;
    public string atlasData;
    public string roleArmature;
    public Vector3 posOffset;
    public Vector3 scaleOffset;

}
