/*
 * Data-free signal that BreadEnteredCarTrigger broadcasts when bread enters the car.
 */
using UnityEngine;
using Engine.Messaging;
public class BreadEnteredCarSignal : ISignal 
{

}
