/*
 * Each frame, also in edit mode, this copies each point's world position into the matching
 * LineRenderer vertex. The renderer's position count is not set here, so it must already cover
 * _points.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PowerCablePoints : MonoBehaviour {

    [SerializeField]
    private Transform[] _points;
    private LineRenderer lr;
	
	void Start () 
    {
        lr = GetComponent<LineRenderer>();
	}

    void Update()
    {
        for (int n = 0; n < _points.Length; n++)
        {
            lr.SetPosition(n, _points[n].position);
        }
    }
}
