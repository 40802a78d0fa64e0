/*
 * Each frame builds a ray through the Viewer camera from the Target's position and collects every
 * hit within the Viewer-to-Target distance. It then sets IsOccluded on each hit object that
 * carries an OccludableObject; nothing here ever sets the flag back to false.
 */
using UnityEngine;

public class AlphaOccluders : MonoBehaviour
{
  public Camera Viewer;

  public Collider Target;

  /// <summary>
  /// Projects two corners of the bounds, taken at z zero, through the main camera and flips y so
  /// the rectangle's origin is top-left, as GUI expects.
  /// </summary>
  public Rect BoundsToScreenRect( Bounds bounds )
  {
    Vector3 pts = Camera.main.WorldToScreenPoint( new Vector3( bounds.min.x, bounds.max.y, 0 ) );
    Vector3 pte = Camera.main.WorldToScreenPoint( new Vector3( bounds.max.x, bounds.min.y, 0 ) );
    return new Rect( pts.x, Screen.height - pts.y, pte.x - pts.x, pts.y - pte.y );
  }
	// Update is called once per frame
	void Update()
	{
    if(Viewer == null || Target == null) return;

    Ray r = Viewer.ScreenPointToRay( Viewer.WorldToScreenPoint( Target.transform.position ) );
    RaycastHit[] hits = Physics.RaycastAll( r, Vector3.Distance( Target.transform.position, Viewer.transform.position ) );

    foreach( var h in hits )
    {
      var occluder = h.collider.GetComponent<OccludableObject>();
      if( occluder != null )
        occluder.IsOccluded = true;
    }
  }
}
