// Stand-in for MegaFiers mesh modifiers (MegaBend, MegaPageFlip): components holding their settings; the stand-in renderer draws no mesh to deform.
using UnityEngine;

public class MegaModifier : MonoBehaviour { }

public class MegaBend : MegaModifier
{
    /// <summary>Bend angle in degrees.</summary>
    public float angle;
}

public class MegaPageFlip : MegaModifier
{
    /// <summary>How far the page has turned, 0..100.</summary>
    public float turn;
}
