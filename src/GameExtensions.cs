/*
 * Extension methods that the game's scripts use on delegates, game objects, components and
 * transforms. Null-safe where the name says "Safe".
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class GameExtensions
{
	#region Delegates

	public static void SafeInvoke(this Action action)
	{
		if (action != null)
		{
			action();
		}
	}

	public static void SafeInvoke<T>(this Action<T> action, T arg)
	{
		if (action != null)
		{
			action(arg);
		}
	}

	#endregion

	#region Components

	/// <summary>
	/// A new game object of that name holding a new T.
	/// </summary>
	public static T CreateComponent<T>(string gameObjectName) where T : Component
	{
		GameObject go = new GameObject(gameObjectName);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Adds a T to the game object that holds the component.
	/// </summary>
	public static T AddComponent<T>(this Component component) where T : Component
	{
		return component.gameObject.AddComponent<T>();
	}

	/// <summary>
	/// The game object's T, added when it has none.
	/// </summary>
	public static T EnsureComponent<T>(this GameObject go) where T : Component
	{
		T component = go.GetComponent<T>();
		if (component == null)
		{
			component = go.AddComponent<T>();
		}
		return component;
	}

	/// <summary>
	/// Keeps the reference when it is already set; otherwise fills it with the game object's T,
	/// added when it has none.
	/// </summary>
	public static T EnsureComponent<T>(this GameObject go, ref T component) where T : Component
	{
		if (component == null)
		{
			component = go.EnsureComponent<T>();
		}
		return component;
	}

	/// <summary>
	/// Calls the action with the T of the component's game object, when it has one.
	/// </summary>
	public static bool TryComponent<T>(this Component component, Action<T> action) where T : Component
	{
		T found = component.GetComponent<T>();
		if (found == null)
		{
			return false;
		}

		action.SafeInvoke(found);
		return true;
	}

	public static RectTransform rectTransform(this Component component)
	{
		return component.transform as RectTransform;
	}

	#endregion

	#region Creating and destroying

	/// <summary>
	/// An instance of the prefab at the position and rotation of the game object.
	/// </summary>
	public static T Spawn<T>(this GameObject spawner, T prefab) where T : Object
	{
		return Object.Instantiate(prefab, spawner.transform.position, spawner.transform.rotation);
	}

	/// <summary>
	/// Destroys the object, if there is one.
	/// </summary>
	public static void SafeDestroy(this Object obj)
	{
		if (obj != null)
		{
			Object.Destroy(obj);
		}
	}

	public static void Destroy(this GameObject go)
	{
		Object.Destroy(go);
	}

	#endregion

	#region Hierarchy

	/// <summary>
	/// The path of the game object in the hierarchy, e.g. "Root/Child/Leaf".
	/// </summary>
	public static string LongName(this GameObject go)
	{
		if (go == null)
		{
			return "null";
		}

		string name = go.name;
		for (Transform parent = go.transform.parent; parent != null; parent = parent.parent)
		{
			name = parent.name + "/" + name;
		}
		return name;
	}

	/// <summary>
	/// The child of that name: among the direct children, or among all descendants when recursive.
	/// Null when there is none.
	/// </summary>
	public static GameObject GetChild(this GameObject go, string name, bool recursive)
	{
		Transform root = go.transform;
		for (int i = 0; i < root.childCount; i++)
		{
			Transform child = root.GetChild(i);
			if (child.name == name)
			{
				return child.gameObject;
			}
		}

		if (recursive)
		{
			for (int i = 0; i < root.childCount; i++)
			{
				GameObject found = root.GetChild(i).gameObject.GetChild(name, true);
				if (found != null)
				{
					return found;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Calls the action for each child of the transform, and for their children too when recursive.
	/// The transform itself is not visited.
	/// </summary>
	public static void EnumerateChildren(this Transform transform, Action<GameObject> action, bool recursive = false)
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			children.Add(transform.GetChild(i));
		}

		foreach (Transform child in children)
		{
			action(child.gameObject);
			if (recursive)
			{
				child.EnumerateChildren(action, true);
			}
		}
	}

	public static void EnumerateChildren(this GameObject go, Action<GameObject> action, bool recursive = false)
	{
		go.transform.EnumerateChildren(action, recursive);
	}

	/// <summary>
	/// Calls the action for the game object and then for each of its descendants.
	/// </summary>
	public static void EnumerateWithChildren(this GameObject go, Action<GameObject> action, bool recursive = true)
	{
		action(go);
		go.transform.EnumerateChildren(action, recursive);
	}

	/// <summary>
	/// Calls the action for each T on the game object and its descendants.
	/// </summary>
	public static void EnumerateWithChildren<T>(this GameObject go, Action<T> action, bool includeInactive = false) where T : Component
	{
		foreach (T component in go.GetComponentsInChildren<T>(includeInactive))
		{
			action(component);
		}
	}

	/// <summary>
	/// Makes the child a child of the parent, keeping its place in the world; with resetLocal it
	/// sits at the parent's origin instead, unrotated and unscaled.
	/// </summary>
	public static void ParentTo(this Transform child, Transform parent, bool resetLocal = false)
	{
		child.SetParent(parent, true);
		if (resetLocal)
		{
			child.localPosition = Vector3.zero;
			child.localRotation = Quaternion.identity;
			child.localScale = Vector3.one;
		}
	}

	public static void ParentTo(this Component child, Component parent, bool resetLocal = false)
	{
		child.transform.ParentTo(parent.transform, resetLocal);
	}

	public static void ParentTo(this Component child, GameObject parent, bool resetLocal = false)
	{
		child.transform.ParentTo(parent.transform, resetLocal);
	}

	public static void ParentTo(this GameObject child, Component parent, bool resetLocal = false)
	{
		child.transform.ParentTo(parent.transform, resetLocal);
	}

	public static void ParentTo(this GameObject child, GameObject parent, bool resetLocal = false)
	{
		child.transform.ParentTo(parent.transform, resetLocal);
	}

	/// <summary>
	/// Puts the transform at the target's position and rotation.
	/// </summary>
	public static void AlignTo(this Transform transform, Transform target)
	{
		transform.position = target.position;
		transform.rotation = target.rotation;
	}

	/// <summary>
	/// Moves and turns the root so that its descendant ends at the given position and rotation.
	/// </summary>
	public static void AlignPositionByChild(this Transform root, Transform child, Vector3 position, Quaternion rotation)
	{
		Quaternion childInRoot = Quaternion.Inverse(root.rotation) * child.rotation;
		root.rotation = rotation * Quaternion.Inverse(childInRoot);
		root.position += position - child.position;
	}

	#endregion

	#region Values

	/// <summary>
	/// The value with a sign picked at random.
	/// </summary>
	public static float RandomSign(float value)
	{
		return UnityEngine.Random.value < 0.5f ? -value : value;
	}

	public static float DistanceTo(this Vector3 from, Vector3 to)
	{
		return Vector3.Distance(from, to);
	}

	public static Quaternion Invert(this Quaternion rotation)
	{
		return Quaternion.Inverse(rotation);
	}

	/// <summary>
	/// The vector's direction along the surface of that normal.
	/// </summary>
	public static Vector3 ProjectOnSurface(this Vector3 vector, Vector3 surfaceNormal)
	{
		return Vector3.ProjectOnPlane(vector, surfaceNormal).normalized;
	}

	/// <summary>
	/// whenFalse or whenTrue, after the flag.
	/// </summary>
	public static float Map(this bool flag, float whenFalse, float whenTrue)
	{
		return flag ? whenTrue : whenFalse;
	}

	/// <summary>
	/// The colour as six hex digits, red, green, blue ("FF8000"), as rich-text colour tags take it.
	/// </summary>
	public static string ToHexStringRGB(this Color color)
	{
		Color32 c = color;
		return c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2");
	}

	public static T ParseEnum<T>(this string name) where T : struct, IConvertible
	{
		return LTEnumUtils.ParseEnum<T>(name);
	}

	/// <summary>
	/// Puts the list's items in a random order.
	/// </summary>
	public static void Shuffle<T>(this IList<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T swap = list[i];
			list[i] = list[j];
			list[j] = swap;
		}
	}

	#endregion
}
