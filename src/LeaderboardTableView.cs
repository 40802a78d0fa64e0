/*
 * Fills a fixed set of leaderboard row views from record data, colouring highlighted records and
 * blanking any rows that have no record to show.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeaderboardTableView : MonoBehaviour
{
	[SerializeField]
	private List<LeaderboardViewEntry> _playerEntries;

	public Color EntryHighlightColor;
	public Color EntryDefaultColor;

	public RectTransform RectTransform;

	public List<LeaderboardViewEntry> Entries
	{
		get { return _playerEntries; }
	}

	private void ClearRecord(LeaderboardViewEntry recordFields)
	{
		recordFields.BackgroundImage.color = EntryDefaultColor;
		recordFields.SetName(string.Empty);
		recordFields.SetRank(string.Empty);
		recordFields.SetScore(string.Empty);
	}

	private void PopulateRecord(LeaderboardViewEntry recordFields, LeaderboardRecordData recordDataData)
	{
		recordFields.BackgroundImage.color = recordDataData.Highlight ? EntryHighlightColor : EntryDefaultColor;
		recordFields.SetName(recordDataData.Name);
		recordFields.SetRank(recordDataData.Rank);
		recordFields.SetScore(recordDataData.Score);
	}

	public void PopulateLeaderboardTable(List<LeaderboardRecordData> recordsList)
	{
		// The loop runs over the rows, not the records. For example, with 10 rows and 3 records,
		// rows 0–2 are filled and rows 3–9 are cleared, and any records beyond the row count are
		// never shown.
		for (int i = 0; i < _playerEntries.Count; i++)
		{
			if (i < recordsList.Count)
				PopulateRecord(_playerEntries[i], recordsList[i]);
			else
				ClearRecord(_playerEntries[i]);
		}
	}

	public void ClearTable()
	{
		for (int i = 0; i < _playerEntries.Count; i++)
		{
			ClearRecord(_playerEntries[i]);
		}
	}

	void Awake()
	{
		// Moves each row's transform to its list index, so the on-screen order of the rows follows
		// the list order rather than the scene hierarchy.
		for (int i = 0; i < _playerEntries.Count; i++)
		{
			var entry = _playerEntries[i];
			entry.transform.SetSiblingIndex(i);
		}
	}
};
