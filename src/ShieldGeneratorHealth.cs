/*
 * Marks a blaster target as a shield generator; everything else comes from BlasterTarget.
 */
using UnityEngine;

public class ShieldGeneratorHealth : BlasterTarget
{
    public override TargetType Type
    {
        get { return TargetType.ShieldGenerator; }
    }
}
