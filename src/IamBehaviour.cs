/// File: IamBehaviour.cs
/// Description: Base for all custom scripts

using UnityEngine;
using ZenriVik;

/// <summary>
/// Base MonoBehaviour that gives subclasses shortcuts to the LTGame singleton, its scene manager,
/// the audio service and signal broadcasting, looked up again on every read.
/// </summary>
public class IamBehaviour : MonoBehaviour
{
	public ZenriVik.LTGame Game {
		get {
			return ZenriVik.LTGame.Instance;
		}
	}
	public SceneManager Scenes {
		get {
			return ZenriVik.LTGame.Instance.SceneManager;
		}
	}
	public IAudioService Audio {
		get {
			return GameServices.Get<IAudioService>();
		}
	}

  public void Broadcast<T>(T signal) where T : Engine.Messaging.ISignal {
    ZenriVik.LTGame.Broadcast<T>(signal);
  }
}
