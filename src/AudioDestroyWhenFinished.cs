/*
 * Polls an audio handle every frame and destroys the host game object once the handle reports it
 * is finished; a null handle causes destruction on the first Update.
 */
using UnityEngine;
using Assets.Scripts.Core;




/// <summary>
/// Component to destroy an attached game object when a provided handle is finished.
/// </summary>
public class AudioDestroyWhenFinished : MonoBehaviour
{
    private IAudioHandle _source;
	
	// Update is called once per frame
	protected void Update ()
	{
	    if( _source == null || _source.IsFinished )
	    {
            Destroy(gameObject);
	    }
	}

    public static void Create(GameObject parent, IAudioHandle source)
    {
        AudioDestroyWhenFinished comp = parent.AddComponent<AudioDestroyWhenFinished>();

        comp._source = source;
    }
}
