/*
 * AnimNotify subclass with no behaviour of its own, giving listeners a separate type to register
 * for.
 */
using UnityEngine;

public class NotifyOnAnimEnd : AnimNotify
{
}
