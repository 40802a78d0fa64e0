/*
 * The space battle's clock: started when the intro cinematic hands over control, it counts the
 * game time of the battle (the end screen grades it against the par time) and shows it on its
 * label.
 */
using UnityEngine;

public class May4thCountdownTimer : MonoBehaviour
{
	[SerializeField]
	private UITextUnlocalized _label;

	private bool _running;
	private float _elapsed;

	public void StartTimer()
	{
		_elapsed = 0f;
		_running = true;
	}

	public void StopTimer()
	{
		_running = false;
	}

	public float ElapsedTime()
	{
		return _elapsed;
	}

	private void Update()
	{
		if (!_running)
		{
			return;
		}

		if (GameManager.Instance != null && !GameManager.Instance.inGame)
		{
			_running = false;
			return;
		}

		_elapsed += Time.deltaTime;
		if (_label != null)
		{
			_label.Text = NumberX.ToShortTimeString(_elapsed);
		}
	}
}
