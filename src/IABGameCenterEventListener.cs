/*
 * Empty component; it carries no fields, methods or event subscriptions.
 */
using UnityEngine;

public class IABGameCenterEventListener : MonoBehaviour 
{
}
