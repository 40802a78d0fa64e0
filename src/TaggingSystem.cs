/*
 * Tag matching for GameObjects. An object matches when its Tag component lists any of the given
 * strings, or when its Unity tag equals one of them. TaggingSystem separately maps tag strings to
 * integer ids in first-seen order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TagExtensions
{
    public static bool HasTags(this Component component, params string[] tags)
    {
        // A null component, including a destroyed one under Unity's equality, returns false
        // instead of throwing.
        if(component != null)
            return component.gameObject.HasTags(tags);

        return false;
    }

    public static bool HasTags(this GameObject go, params string[] tags)
    {
        Tag tag = go.GetComponent<Tag>();

        // Any single match is enough, so the tags are treated as alternatives.
        if(tag != null && tag.Contains(tags))
        {
            return true;
        }

        for(int i=0; i<tags.Length; ++i)
        {
            // Empty entries are ignored, and the comparison with the Unity tag is exact and
            // case-sensitive.
            if( string.IsNullOrEmpty(tags[i]) == false && 
                tags[i]==go.tag )
            {
                return true;
            }
        }

        return false;
    }
}

public class Tag : MonoBehaviour
{
    [HideInInspector]
    public List<string> Tags;

    public bool Contains(params string[] tags)
    {
        foreach (string t in tags)
        {
            // Null or empty strings are skipped. Tags itself must be assigned, or Contains throws.
            if (string.IsNullOrEmpty(t))
                continue;

            if (Tags.Contains(t))
            {
                return true;
            }
        }

        return false;
    }
}

public class Tagged : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
    }

    // Update is called once per frame
    void Update ()
    {
    }
}

public class TaggingSystem : MonoBehaviour
{
    /// <summary>
    /// Static, so the counter and the lookup are shared across all TaggingSystem instances.
    /// </summary>
    private static int _tagCount = 0;
	private static Dictionary<string,int> _tagLUT = new Dictionary<string,int>();

	public static int Define(string tag)
	{
		int tagval = 0;
	    if(_tagLUT.TryGetValue(tag, out tagval))
            return tagval;

        // The pre-increment makes the first id 1. For example, "enemy" gets 1, "ally" gets 2, and
        // "enemy" again returns 1.
        _tagLUT[tag] = ++_tagCount;
        return _tagCount;
	}

	// Use this for initialization
	void Awake ()
    {
    }
}
