using Server;
using UnityEngine;
using ZenriVik;
using ZenriVik.API;

/// <summary>
/// Allows the game to post a image to twitpic
/// </summary>
public class TwitPicService : MonoBehaviour, IRemoteService
{
}
