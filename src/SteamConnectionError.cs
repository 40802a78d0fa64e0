/*
 * UserError subtype with only an empty parameterless constructor and no extra data.
 */
using UnityEngine;
using ZenriVik.Server;

public class SteamConnectionError : UserError 
{
	public SteamConnectionError()
	{
		
	}
}
