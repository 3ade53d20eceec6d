/*
 * Serializable BGM and SE volume plus a mute flag; Reset restores the initializer defaults of 0.4,
 * 0.4 and unmuted.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

[System.Serializable]
public class SoundVolume
{
    public float bgm = 0.4f;
    public float se = 0.4f;
    public bool mute = false;
    public void Reset()
    {
        this.bgm = 0.4f;
        this.se = 0.4f;
        this.mute = false;
    }
}
