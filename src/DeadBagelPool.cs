/*
 * Kept under the bagel's model: a few split-bagel pieces, made ahead from a prefab and kept
 * inactive, that the circuit race drops where the bagel was when it is reset to its last checkpoint.
 * Spawn hands out the next piece, reusing the oldest once all have been used.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeadBagelPool : MonoBehaviour
{
	[SerializeField]
	private BagelSplit _splitBagelPrefab;

	[SerializeField]
	private int _size = 3;

	private readonly List<BagelSplit> _pool = new List<BagelSplit>();
	private int _next;

	private void Awake()
	{
		for (int i = 0; i < _size && _splitBagelPrefab != null; i++)
		{
			var piece = Instantiate(_splitBagelPrefab);
			piece.gameObject.SetActive(false);
			_pool.Add(piece);
		}
	}

	public BagelSplit Spawn(Vector3 position, Quaternion rotation)
	{
		_pool.RemoveAll(piece => piece == null);
		if (_pool.Count == 0)
		{
			_pool.Add(Instantiate(_splitBagelPrefab));
		}

		_next %= _pool.Count;
		var split = _pool[_next++];
		split.gameObject.SetActive(false);
		split.transform.position = position;
		split.transform.rotation = rotation;
		return split;
	}
}
