/*
 * Provides an in-game physics debug panel: an IMGUI toggle collects the rigidbodies under the
 * scene's contents and spawned-entity roots, shows how many are awake, lets the user pick one with
 * a slider to teleport the player's bread onto or to blast with an explosion, and exposes sliders
 * that write straight into the global Physics and Time settings. While the panel is on, the
 * keyboard/mouse and touch input components found at Start are disabled. A coroutine started in
 * Start draws each body's bounding box with GL lines after every frame, using the line material
 * that Start creates before that coroutine runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenriVik;

public class PhysicsDebugger : MonoBehaviour
{
	public bool debugPhysics = false;
	public bool debugRender = false;
	public bool debugPhysicsTweaks = false;
	public bool debugTimeTweaks = false;
	
	/// <summary>
	/// Filled by LoadRigidBodies; never empty once loaded, because a lone null entry is added when
	/// no bodies exist, so rigidBodies[curRB] is valid at index 0.
	/// </summary>
	Rigidbody[] rigidBodies;
	/// <summary>
	/// Index of the selected body, driven by the selection slider and reset to 0 whenever the list
	/// is reloaded.
	/// </summary>
	int curRB = 0;
	
	public float explosionPower = 2f;
	public float explosionRadius = 1.0f;
	public float upwardsModifier = 1.0f;
	public ForceMode forceMode = ForceMode.Impulse;
	
	/// <summary>
	/// Kept as a float so it can feed DrawSlider; it is cast to int when applied to
	/// Physics.solverIterationCount.
	/// </summary>
	public float solverCount = 6;
	public float sleepThreshold = 0.005f;
	public float defaultContactOffset = 0.01f;
	public float fixedTimeStep = 0.02f;
	public float maximumDeltaTime = 0.333f;
	
	GUIStyle labelStyle;
	Material lineMaterial;
	
	Camera hudCamera;
	KeyboardAndMouseBreadController breadController;
	rcDebugTouchControl dbgTouchControl;
	rcTouchInputControl touchControl;
	
	public float yPos = 24;
	
	void Start()
	{
		SetupLineMaterial();		
		StartCoroutine( RenderDebug() );
		FindIncompatibleGameObjects();
	}
	
	void Update()
	{
	}
	
	/// <summary>
	/// Starts from 12 points and doubles to 24 above 150 dpi.
	/// </summary>
	void SetupFont( GUIStyle guiStyle )
	{
		guiStyle.normal.textColor = Color.green;
		guiStyle.fontSize = 12;
		if( Screen.dpi > 150 )
		{
			guiStyle.fontSize *= 2;
		}
	}
	
	void SetupGUIStyles()
	{
		if( labelStyle == null )
		{
			labelStyle = new GUIStyle( GUI.skin.label );
			SetupFont( labelStyle );
		}
	}
	
	/// <summary>
	/// The cached input components are re-enabled or disabled on every GUI event so they always
	/// follow the current debugPhysics value. The body list is reloaded only on the GUI event where
	/// the toggle turns from off to on, so bodies spawned later appear after the toggle is switched
	/// off and on again.
	/// </summary>
	void OnGUI()
	{
		SetupGUIStyles();
		
		Rect area = new Rect( 0, yPos, Screen.width/2, Screen.height/2 );
		if( debugPhysics )
		{
			GUI.Box( area, string.Empty );
		}
		GUILayout.BeginArea( area );				
		string stats = GetStats();
		bool showDebug = GUILayout.Toggle( debugPhysics, "Debug Physics " + stats );
		if( showDebug != debugPhysics )
		{
			debugPhysics = showDebug;
			if( debugPhysics )
			{
				LoadRigidBodies();
			}
		}
		DisableIncompatibleGameObjects();
		if( debugPhysics )
		{
			debugRender = GUILayout.Toggle( debugRender, "Render Debug" );
			debugPhysicsTweaks = GUILayout.Toggle( debugPhysicsTweaks, "Show Physics Tweaks" );
			debugTimeTweaks = GUILayout.Toggle( debugTimeTweaks, "Show Time Tweaks" );
			DrawSelectionSlider();
			DrawTweaks();
		}
		GUILayout.EndArea();
	}
	
	/// <summary>
	/// Counts bodies that are non-null and awake; for example 3 awake out of 10 loaded gives
	/// "(3/10)". Returns an empty string while debugging is off or before anything is loaded.
	/// </summary>
	string GetStats()
	{
		string stats = string.Empty;
		if( debugPhysics && rigidBodies != null )
		{
			int active = 0;
			foreach( Rigidbody rb in rigidBodies )
			{
				if( rb != null && !rb.IsSleeping() )
				{
					active++;
				}
			}
			stats = "(" + active + "/" + rigidBodies.Length + ")";
		}
		
		return stats;
	}
	
	void LoadRigidBodies()
	{
		// Looks up the upper-case name first and falls back to the mixed-case one; only active
		// children are collected because includeInactive is false.
		GameObject gameObject = GameObject.Find( "CONTENTS" );
		if( gameObject == null )
		{
			gameObject = GameObject.Find( "Contents" );
		}
		
		List<Rigidbody> allBodies = new List<Rigidbody>();
		if( gameObject != null )
		{
			Rigidbody[] bodies = gameObject.gameObject.GetComponentsInChildren<Rigidbody>( false );
			allBodies.AddRange( bodies );
		}
		
		gameObject = GameObject.Find( "Spawned Entities" );
		if( gameObject != null )
		{
			Rigidbody[] bodies = gameObject.gameObject.GetComponentsInChildren<Rigidbody>( false );
			allBodies.AddRange( bodies );
		}
		
		// A null placeholder keeps the array non-empty, so the slider range becomes 0 to 0 and the
		// label shows "1: null".
		if( allBodies.Count == 0 )
		{
			allBodies.Add( null );
		}
		rigidBodies = allBodies.ToArray();
		curRB = 0;
	}
	
	/// <summary>
	/// Each reference is searched for only if not already cached, and only once from Start, so
	/// objects created afterwards are not picked up.
	/// </summary>
	void FindIncompatibleGameObjects()
	{
		if( hudCamera == null )
		{
			GameObject cameraObject = GameObject.Find( "HUD Camera" );
			if( cameraObject != null )
			{
				hudCamera = cameraObject.GetComponent<Camera>();
			}
		}
		
		if( breadController == null )
		{
			breadController = GameObject.FindObjectOfType<KeyboardAndMouseBreadController>();
		}
		if( dbgTouchControl == null )
		{
			dbgTouchControl = GameObject.FindObjectOfType<rcDebugTouchControl>();
		}
		if( touchControl == null )
		{
			touchControl = GameObject.FindObjectOfType<rcTouchInputControl>();
		}
	}
	
	void DisableIncompatibleGameObjects()
	{
		if( hudCamera != null )
		{
			// While rendering debug, the HUD camera clears nothing, so it no longer wipes the
			// depth buffer that the boxes drawn by GL lines rely on.
			CameraClearFlags flags = (debugRender) ? CameraClearFlags.Nothing : CameraClearFlags.Depth;
			if( hudCamera.clearFlags != flags )
			{
				hudCamera.clearFlags = flags;
			}
		}
		
		if( breadController != null && breadController.enabled != !debugPhysics )
		{
			breadController.enabled = !debugPhysics;
		}
		if( dbgTouchControl != null && dbgTouchControl.enabled != !debugPhysics )
		{
			dbgTouchControl.enabled = !debugPhysics;
		}
		if( touchControl != null && touchControl.enabled != !debugPhysics )
		{
			touchControl.enabled = !debugPhysics;
		}
	}
	
	public void DrawSelectionSlider( )
	{
		// Loads on demand so the indexing below always has an array.
		if( rigidBodies == null )
		{
			LoadRigidBodies();
		}
		Rigidbody rb = rigidBodies[curRB];
		string label = (curRB+1) + ": ";
		label += (rb != null) ? rb.name : "null";
		
		GUILayout.BeginHorizontal();
		GUILayout.Label( label, labelStyle, GUILayout.MaxWidth( 0.25f * Screen.width ) );
		if( GUILayout.Button( "Teleport" ) && rb != null )
		{
			Teleport( rb );
		}
		if( GUILayout.Button( "Explode" ) && rb != null )
		{
			Explode( rb );
		}
		GUILayout.EndHorizontal();
		
		// The float slider value is truncated to an int, so the selection only reaches the last
		// index when the handle is at the far right end.
		curRB = (int)GUILayout.HorizontalSlider( (float)curRB, 0f, (float)(rigidBodies.Length-1) );
	}
	
	public void DrawTweaks()
	{
		if( debugPhysicsTweaks )
		{
			if( DrawSlider( "Solver Count", ref solverCount, 1, 10, true ) )
			{
				Physics.solverIterationCount = (int)solverCount;
			}
			if( DrawSlider( "Sleep Threshold", ref sleepThreshold, 0.01f, 0.5f ) )
			{
				Physics.sleepThreshold = sleepThreshold;
			}
			if( DrawSlider( "Contact Offset", ref defaultContactOffset, 0.01f, 0.5f ) )
			{
				Physics.defaultContactOffset = defaultContactOffset;
			}
		}
		
		if( debugTimeTweaks )
		{
			if( DrawSlider( "Fixed Time Step", ref fixedTimeStep, 0.01f, 0.5f ) )
			{
				Time.fixedDeltaTime = fixedTimeStep;
			}
			if( DrawSlider( "Max Delta Time", ref maximumDeltaTime, 0.01f, 0.5f ) )
			{
				Time.maximumDeltaTime = maximumDeltaTime;
			}
		}
	}
	
	/// <summary>
	/// Returns true and writes the slider value back through ref when it differs from the incoming
	/// value. With asInt the handle is positioned at the truncated value, so a stored 6.7 is shown
	/// at 6.
	/// </summary>
	public bool DrawSlider( string label, ref float value, float min, float max, bool asInt = false )
	{
		bool changed = false;
		float oldValue = ( asInt ) ? (int)value : value;
		
		GUILayout.Label( label + ": " + value, labelStyle );
		float newValue = GUILayout.HorizontalSlider( oldValue, min, max );
		if( !Mathf.Approximately( newValue, value ) )
		{
			changed = true;
			value = newValue;
		}
		
		return changed;
	}
	
	/// <summary>
	/// Builds the path by prepending each parent's name, for example a Leaf under Child under Root
	/// gives "/Root/Child/Leaf".
	/// </summary>
	public static string GetScenePath( GameObject obj )
	{
		string hierarchyString = obj.name; 
		while( obj.transform.parent != null)
		{
			hierarchyString = obj.transform.parent.name + "/" + hierarchyString; 
			obj = obj.transform.parent.gameObject;
		}
		
		return "/" + hierarchyString; 
	}
    
	/// <summary>
	/// The target is found by starting 10 units above the body and taking the closest point on its
	/// bounds, which lands on the top surface; lifting that by 0.5 puts the bread just above it.
	/// The bread then takes the body's rotation, and its velocities are cleared so it does not
	/// carry momentum.
	/// </summary>
	public void Teleport( Rigidbody rb )
	{
		if( LTGame.Instance != null && LTGame.Instance.Bread != null )
		{
			BreadControl bread = LTGame.Instance.Bread;
			Vector3 point = rb.transform.position;
			point.y += 10;
			point = rb.ClosestPointOnBounds( point );
			point.y += 0.5f;
			bread.rootRb.transform.position = point;
			bread.rootRb.transform.eulerAngles = rb.transform.eulerAngles;
			bread.rootRb.velocity = Vector3.zero;
			bread.rootRb.angularVelocity = Vector3.zero;
		}
	}

	/// <summary>
	/// The force scales with the target's mass, for example power 2 on a 5 kg body gives 10. The
	/// centre is jittered by up to half the radius on x and z but only downward on y, so the blast
	/// comes from at or below the body.
	/// </summary>
	public void Explode( Rigidbody rb )
	{
		Vector3 position = rb.transform.position;
		float force = explosionPower * rb.mass;
		float displace = 0.5f * explosionRadius;
		position.x += Random.Range( -displace, displace );
		position.y += Random.Range( -displace, 0f );
		position.z += Random.Range( -displace, displace );
		Collider[] colliders = Physics.OverlapSphere( position, explosionRadius );
		for( int i = 0; i < colliders.Length; i++ )
		{
			Collider col = colliders[i];
			if( col.attachedRigidbody != null )
			{
				Vector3 point = col.attachedRigidbody.transform.position - position;
				// The vertical part of the direction is replaced by upwardsModifier before
				// normalising, for example (1, -0.3, 0) becomes (1, 1, 0) and then about (0.71,
				// 0.71, 0), which always gives a lift.
				point.y = upwardsModifier;
				col.attachedRigidbody.AddForceAtPosition( force * point.normalized, position, forceMode );
			}
		}
	}
	
    /// <summary>
    /// Runs for the life of the component; waiting for the end of the frame lets the boxes draw
    /// over the rendered scene.
    /// </summary>
    IEnumerator RenderDebug()
    {
        while( true )
        {
			yield return new WaitForEndOfFrame();
			if( debugRender && rigidBodies != null )
			{
				OnPostRenderGUI();
			}
		}
    }
	
	void OnPostRenderGUI()
	{ 
		GL.InvalidateState();
		GL.PushMatrix(); 
		
		//Set transformation matrix for drawing to 
		//match our transform 
		GL.modelview = Camera.main.worldToCameraMatrix; 
		
		// Assuming the camera is perspective, we need to set up
		// the perspective projection matrix to ensure that things
		// are rendered in the correct location.
		GL.LoadProjectionMatrix( Camera.main.projectionMatrix );
		
		// Copy the current projection matrix, then modify it so
		// that everything is rendered close to the camera.
		Matrix4x4 orthoMatrix = Camera.main.projectionMatrix;
		bool hackVue = true;
		if( hackVue )
		{
			orthoMatrix.m22 -= -0.0001f;
		}
		GL.LoadProjectionMatrix( orthoMatrix );
		
		// The counter advances only for non-null entries and is compared with curRB to decide
		// which box gets the cyan highlight.
		int i = 0;
		foreach( Rigidbody rb in rigidBodies )
		{
			if( rb == null )
			{
				continue;
			}
			
			Collider[] colliders = rb.GetComponentsInChildren<Collider>();
			// The bounds start as a zero-size box at the body's pivot, so the drawn box always
			// contains that pivot even when its colliders lie elsewhere.
			Bounds bounds = new Bounds( rb.transform.position, Vector3.zero );
			foreach( Collider col in colliders )
			{
				bounds.Encapsulate( col.bounds );
			}
							
			Color color = (rb.IsSleeping()) ? Color.red : Color.green;
			DrawCube( bounds, color );
			if( i == curRB )
			{
				bounds.Expand( 0.1f );
				DrawCube( bounds, Color.cyan );
			}
			i++;			
		}
		
		GL.PopMatrix();
	}
	
	public void DrawCube( Bounds bounds, Color color )
	{
		// Points 1 to 4 lie on the min-x face and 5 to 8 on the max-x face. The lines below draw
		// the min-z face, then the max-z face, then the four edges between them, 12 edges in
		// GL.LINES pairs.
		Vector3 pt1 = bounds.min;
		Vector3 pt2 = new Vector3( bounds.min.x, bounds.min.y, bounds.max.z );
		Vector3 pt3 = new Vector3( bounds.min.x, bounds.max.y, bounds.max.z );
		Vector3 pt4 = new Vector3( bounds.min.x, bounds.max.y, bounds.min.z );
		Vector3 pt5 = new Vector3( bounds.max.x, bounds.min.y, bounds.min.z );
		Vector3 pt6 = new Vector3( bounds.max.x, bounds.min.y, bounds.max.z );
		Vector3 pt7 = bounds.max;
		Vector3 pt8 = new Vector3( bounds.max.x, bounds.max.y, bounds.min.z );
		
		lineMaterial.SetPass( 0 );
		GL.Begin( GL.LINES );
		GL.Color( color ); 
		
		// Draw lines
		GL.Vertex( pt1 );
		GL.Vertex( pt5 );
		
		GL.Vertex( pt5 );
		GL.Vertex( pt8 );
		
		GL.Vertex( pt8 );
		GL.Vertex( pt4 );
		
		GL.Vertex( pt4 );
		GL.Vertex( pt1 );
		
		
		
		GL.Vertex( pt2 );
		GL.Vertex( pt6 );
		
		GL.Vertex( pt6 );
		GL.Vertex( pt7 );
		
		GL.Vertex( pt7 );
		GL.Vertex( pt3 );
		
		GL.Vertex( pt3 );
		GL.Vertex( pt2 );
		
		
		
		GL.Vertex( pt1 );
		GL.Vertex( pt2 );
		
		GL.Vertex( pt5 );
		GL.Vertex( pt6 );
		
		GL.Vertex( pt8 );
		GL.Vertex( pt7 );
		
		GL.Vertex( pt4 );
		GL.Vertex( pt3 );
		
		GL.End();
	}
	
	void SetupLineMaterial()
	{
		string shader = @"Shader "+"\"Lines/Colored Blended\""+
			@" {
             SubShader {
                 Tags { ""RenderType""=""Opaque"" }
                 Pass {
                     ZWrite On
                     ZTest LEqual
                     Cull Off
                     Fog { Mode Off }
                     BindChannels {
                         Bind ""vertex"", vertex Bind ""color"", color
                     }
                 }
             }
         }";
		
		// HideAndDontSave keeps the generated material and its shader out of the hierarchy and out
		// of saved scenes.
		lineMaterial = new Material( shader );	
		lineMaterial.hideFlags = HideFlags.HideAndDontSave;
		lineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
	}
}
