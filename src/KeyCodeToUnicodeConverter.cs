/*
 * Maps a few key codes to display strings through a table filled once by the static constructor.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Replace certain keycodes by their Unicode counterpart
/// </summary>
public static class KeyCodeToUnicodeConverter
{
	private static Dictionary<KeyCode, string> m_keyToCharLUT;

	static KeyCodeToUnicodeConverter()
	{
		m_keyToCharLUT = new Dictionary<KeyCode, string>();
		m_keyToCharLUT.Add( KeyCode.BackQuote, "`");
		m_keyToCharLUT.Add( KeyCode.UpArrow, "↑");
		m_keyToCharLUT.Add( KeyCode.DownArrow, "↓");
	}

	public static string Convert( KeyCode value )
	{
		string unicode = null;
		if ( m_keyToCharLUT.TryGetValue( value, out unicode ) )
		{
			return unicode;
		}
		// Keys not in the table give an empty string, not null.
		return string.Empty;
	}
}
