/*
 * Marks a teleport target; TeleportManager treats PositionID 100 as movable.
 */
using UnityEngine;

public class TeleportPositon : MonoBehaviour
{
    public int PositionID = 0;
    public string PositionName;
}
