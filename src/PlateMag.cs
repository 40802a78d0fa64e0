/*
 * Serializable per-grade settings for the plate explosion: shake delay, curve, duration and scale,
 * explosion force and its delay, and the burst and shard effect prefabs.
 */
using UnityEngine;
using ZenriVik;
using System;


[System.Serializable]
public class PlateMag
{
    public EGrades eGrade;
    public float plateShakeStartDelay;
    public AnimationCurve plateShakeCurve;
    public float plateShakeDuration;
    public float plateShakeMultiplier;
    public float explosiveForce;
    public float forceDelay;
    public GameObject explosionBurst;
    public GameObject explosionShardPartile;

}
