/*
 * Hands out names from _bookNamesList in random order without repeats. Awake fills a working copy,
 * each call removes a random entry from it, and an empty copy is refilled. With A, B and C, three
 * calls return each once before the fourth call refills.
 */
using UnityEngine;
using System.Collections.Generic;

public class BookNameList : MonoBehaviour
{
	[SerializeField]
	List<string> _bookNamesList;

	List<string> _tempList;

	public string GetRandomNameWithoutRepeats()
	{

		if (_tempList.Count == 0)
		{
			if (_bookNamesList.Count == 0)
			{
				// This fallback is used when no names are configured.
				return "Armabreaddon";
			}
			else
			{
				PopulateTempList();
			}
		}
		int index = Random.Range(0, _tempList.Count);
		string name = _tempList[index];
		_tempList.RemoveAt(index);

		return name;
	}

	public string GetRandomName()
	{
		return _bookNamesList[Random.Range(0, _bookNamesList.Count)];
	}

	void PopulateTempList()
	{
		for (int i = 0; i < _bookNamesList.Count; i++)
		{
			_tempList.Add(_bookNamesList[i]);
		}
	}

	void Awake()
	{
		_tempList = new List<string>();
		PopulateTempList();
	}
}
