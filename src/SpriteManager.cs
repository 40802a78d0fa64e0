using UnityEngine;
using System.Collections;

public class SpriteManager : MonoBehaviour {
	
	private int _totalFrames;
	private float _patchWidth;
	private float _patchHeight;
	private float _elapsedFrameTime;
	private float _frameDiff;
	private Vector2 ToMove;
	private float _PLaybackCurveProg;
	private float _PlaybackCurveInc;
	private float _RandomLoopTimer;
    
	[SerializeField] private Vector2 _noFrames = new Vector2(1,1);
	[SerializeField] private bool _Playback = true;
	[SerializeField] private bool _LinearPlayback = true;
	[SerializeField] private bool _Looping = true;
	[SerializeField] private string _textureName = "_MainTex";
	[SerializeField] private int _EndingFramesBuffer = 0;
	[SerializeField] private float _RandomLoopMax = 1; 
	
	[SerializeField] private int _frameRate = 12;
	[SerializeField] private int _FrameOffset = 0;
	[SerializeField] private int _currentSpriteFrame;
	
	//curve playback control thing thingy.
	[SerializeField] private bool _CurveControl;
	[SerializeField] private AnimationCurve _PlaybackCurve;
	
	//random loop
	[SerializeField] private float _RandomLoopMin;
	
	//Pause Times
	[SerializeField] private float _Pause;
	
	//will send message to attached object
	[SerializeField] private GameObject _objToMessage;
	[SerializeField] private string _message;
	
	private int _FrameToStop = -1;
	private bool _FirstLoop = true;
	private Transform _csfDriver;
	[SerializeField] private float _csfJntScale = 1f;

	//in case they have a lot of sprites they do not want instranced
	[SerializeField] private bool _sharedMaterial;

	void Start ()
	{
		_totalFrames = Mathf.FloorToInt(_noFrames.x * _noFrames.y) - _EndingFramesBuffer;
		_patchWidth = 1f / _noFrames.x;
		_patchHeight = 1f / _noFrames.y;

		if(transform.parent != null)
		{
			if(transform.parent.Find("csfJoint"))
				_csfDriver = transform.parent.Find("csfJoint");
			else if(transform.parent.FindChild("Origin/Root/csfJoint"))
				_csfDriver = transform.parent.FindChild("Origin/Root/csfJoint");
		}
		// Sets texture size
		if(!_sharedMaterial)
			GetComponent<Renderer>().material.SetTextureScale(_textureName, new Vector2(_patchWidth, _patchHeight));
		else
			GetComponent<Renderer>().sharedMaterial.SetTextureScale(_textureName, new Vector2(_patchWidth, _patchHeight));
	
		_elapsedFrameTime = Time.time;
		_PlaybackCurveInc = 1f / (float)_totalFrames;
		_RandomLoopTimer = Time.time + Random.Range(_RandomLoopMin, _RandomLoopMax);
	}
	
	void Update ()
	{
		//frame rate
		_frameDiff = 1f/(float)_frameRate;
		
		Vector2 frame = FrameFind(_currentSpriteFrame + _FrameOffset, _noFrames.x);
		
		ToMove.x = frame.x * _patchWidth;
		ToMove.y = frame.y * _patchHeight;
		
		// Set texture offset to display the correct frame
		if(!_sharedMaterial)
			GetComponent<Renderer>().material.SetTextureOffset(_textureName, ToMove);
		else
			GetComponent<Renderer>().sharedMaterial.SetTextureOffset(_textureName, ToMove);
		
		//playback
		//check to see if frame is equal to the frame they want to stop at.

		if(_FrameToStop == _currentSpriteFrame && _Playback)
		{
			PauseSpritePlayback();
		}
		
		if(_Looping || _FirstLoop)
		{
			_FirstLoop = false;
			//avoid first pause at start

			// Loop based on the random loop of time
			if(Time.time >= _RandomLoopTimer && _FrameToStop == -1 && !_Playback)
				StartCoroutine(ResetPause());
		}
		
		if(_Playback)
		{
			//linear playback
			if(_LinearPlayback && !_CurveControl)
			{
				// Move to the next frame based on a fixed rate
				if(Time.time > (_elapsedFrameTime))
				{			
					NextFrame();			
					_elapsedFrameTime = Time.time + _frameDiff;
				}	
			}
			//curve playback, ie Ease In/Out
			else if(_CurveControl)
			{
				//constant via the framerate
				if(Time.time > (_elapsedFrameTime))
				{
					//curve
					_currentSpriteFrame = Mathf.Min(Mathf.RoundToInt(_PlaybackCurve.Evaluate(_PLaybackCurveProg) * _totalFrames), _totalFrames - 1);
			
					//constant
					_elapsedFrameTime = Time.time + _frameDiff;
			
					//progress of curve
					if(_PLaybackCurveProg < 1f)
						_PLaybackCurveProg += _PlaybackCurveInc;
					else
					{
						_currentSpriteFrame = 0;
						ResetLoop();
						//stop playback
						PauseSpritePlayback();
					}
				}
			}
			else if(_csfDriver)
			{
				_currentSpriteFrame = Mathf.RoundToInt(_csfDriver.localPosition.y * _csfJntScale);
			}
		}
	}
	
	//returns frame coords
	Vector2 FrameFind(int csf, float frmWidth)
	{
		
		Vector2 frmLocation = new Vector2(0,_noFrames.y - 1);
		
		//store the current csf value in a a different varaible
		float tempcsf = (float)csf / frmWidth;
		
		//if it is smaller but larger then the number of frames, it will get stuck in a loop.
		if(tempcsf >= 1)
		{
			do
			{
				// progress from the start of that line and work backwards.
				tempcsf -= 1f;
				frmLocation.y = frmLocation.y - 1f;
			}while(tempcsf >= 1f);
		}

	
		//find warp coords
		frmLocation.x = tempcsf * frmWidth;
		
		return frmLocation;
	
	}
	
	
	
	//skip to a frame
	public void SkipToFrame(int _frame)
	{
		_currentSpriteFrame = _frame;	
	}
	
	//Move forward in the animation
	public void NextFrame()
	{
		if(_currentSpriteFrame == _totalFrames - 1)
		{
			if(_Looping)
			StartCoroutine(ResetPause());
		}
		else
			_currentSpriteFrame++;
	}
	
	//go backwards in the animation
	public void LastFrame()
	{
		if(_currentSpriteFrame == 0)
			_currentSpriteFrame = _totalFrames - 1;
		else
			_currentSpriteFrame--;
	}

	public void PauseSpritePlayback()
	{
		_Playback = false;
	}
	
	//don't have to supply last frame
	public void PlaySpritePlayback(int frameToStart, int frameToStop = -1)
	{
		_currentSpriteFrame = frameToStart;
		
		//prep for curve progression how to work this out seems to work fine.
		_PLaybackCurveProg = _PlaybackCurveInc * ((float)frameToStart - (float)1);

		if(frameToStop > -1)
			_FrameToStop = frameToStop;
		else
			_FrameToStop = -1;
		
		_Playback = true;
	}

	//also for looping animations
	private void ResetLoop()
	{
		_RandomLoopTimer = Time.time + Random.Range(_RandomLoopMin, _RandomLoopMax);
		_PLaybackCurveProg = 0;
	}
	
	private IEnumerator ResetPause()
	{
		_Playback = false;
		
		if(_objToMessage != null)
			_objToMessage.SendMessage(_message);
		
		yield return new WaitForSeconds(_Pause);
		
		_Playback = true;
		PlaySpritePlayback(0, -1);
		ResetLoop();
	}
	
	void ToggleLooping()
	{
		//toggle looping value
		if(_Looping)
			_Looping = false;
		else
			_Looping = true;
	}
	
	public int CurrentSpriteFrame()
	{
		return _currentSpriteFrame;
	}
	
	public bool IsPlaying()
	{
		return _Playback;
	}
	
	public bool IsLooping()
	{
		return _Looping;
	}
}
