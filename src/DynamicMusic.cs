/*
 * Plays randomly picked music segments back to back on the audio DSP clock, choosing menu or game
 * clips from GameManager.Instance.inGame, and counts beats and bars from the same clock. Two child
 * AudioSources alternate so the next clip is scheduled with PlayScheduled while the other still
 * plays.
 */
using UnityEngine;

public class DynamicMusic : MonoBehaviour
{
	[HideInInspector]
	public int accent = 0;
	
	[HideInInspector]
	public int bar = 0;
	
	public AudioClip[] clipsMenu;
	public AudioClip[] clipsGame;
	
	public float bpm = 75;
	public int signatureHi = 4;
	public int signatureLo = 4;
	public int numBeatsPerSegment = 16;
	
	private double nextEventTime;
	private bool primaryAudioSource = false;
	private bool running = false;
	private AudioSource[] audioSources = new AudioSource[2];
	
	
	// Sample rate + delta time
	private double sampleRate;
	private double nextTick;
	
	// Time in buffer-samples per BPM (use delta time to set sampleRate)
	private double samplesPerTick;
	
	/*
	 * Methods
	 */
		
	void Start()
	{
		for (var i = 0; i < audioSources.Length; i++)
		{
			var obj = new GameObject("Audio : " + (i + 1), new []{typeof(AudioSource)});
			obj.transform.parent = transform;
			audioSources[i] = obj.GetComponent<AudioSource>();
		}
		
		primaryAudioSource = true;
		// Starting at signatureHi makes the first tick wrap accent to 1 and move bar from -1 to 0.
		accent = signatureHi;
		
		var startTick = AudioSettings.dspTime;
		sampleRate = AudioSettings.outputSampleRate;
		// Samples per beat; at 48000 Hz, 75 bpm and signatureLo 4 this is 48000 * 60 / 75 = 38400.
		samplesPerTick = sampleRate * 60 / bpm * 4 / signatureLo;
		nextTick = startTick * sampleRate;
		
		bar = -1;
		
		nextEventTime = AudioSettings.dspTime + (bpm / 60f);
		running = true; // Sync'd
	}
	
	void Update()
	{
		if (!running)
			return;
		
		var time = AudioSettings.dspTime;
		var sampleTime = time * sampleRate;
		
		if (sampleTime >= nextTick)
		{
			nextTick += samplesPerTick;

			// Beats count 1 to signatureHi; after bar 16 the count restarts at 1.
			if (++accent > signatureHi)
			{
				accent = 1;
				bar++;
				
				if (bar > 16)
				{
					bar = 1;
				}
			}
		}
		
		// Queue new audio clip
		if (time + 1 > nextEventTime)
		{
		    AudioClip clip;
            if (!GameManager.Instance.inGame)
                clip = clipsMenu[Random.Range(0, clipsMenu.Length)];
            else
                clip = clipsGame[Random.Range(0, clipsGame.Length)];

			if (primaryAudioSource)
			{
				audioSources[0].clip = clip;
				audioSources[0].PlayScheduled(nextEventTime);
				primaryAudioSource = false;
			}
			else
			{
				audioSources[1].clip = clip;
				audioSources[1].PlayScheduled(nextEventTime);
				primaryAudioSource = true;
			}

			nextEventTime += 60f / bpm * numBeatsPerSegment; 
		}
	}
}
