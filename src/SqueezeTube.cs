/*
 * Squeezes a tube mesh when objects hit it or rest on it. Impact spin or resting weight raises
 * squeezeAmount, which drives blend shape 0 (0..100) and flattens a collider toward _minColliderY.
 * Each squeeze's increase, capped at 20, sets how many segments a spawned TubeRenderer gets.
 * ShootTubeTimer then launches its rigidbodies and enables their colliders one per frame. Start
 * must cache the renderer and the collider's original scale before any collision arrives.
 */
using UnityEngine;
using System.Collections;

public class SqueezeTube : MonoBehaviour
{
    [SerializeField]
    private Transform _squishyCollider;
    [SerializeField]
    private float _forceMultiplier = 10.0f;
    [SerializeField]
    private float _minColliderY = 0.2f;
    [SerializeField]
    private float _minImpactThreshold = 1f;
    [SerializeField]
    private float _minContiniousSqueezeThreshold = 0.05f;
    [SerializeField]
    private float _impactDelay;
    [SerializeField]
    private float _tubeRadius = 0.1f;
    [SerializeField]
    private float _tubeEmissionForce = 20f;
    [SerializeField]
    private GameObject _tubePrefab;
    [SerializeField]
    private Transform _tubeEmiterPosition;

    [ExposedMethod("ShootTube")]
    public string shootTube = "Shoot Tube";

    private SkinnedMeshRenderer smr;
    private float squeezeAmount;
    private float oldSqueeze;
    private Vector3 colliderOrigScale;
    private GameObject trGo;
    private TubeRenderer tr;


    void Start()
    {
        smr = GetComponent<SkinnedMeshRenderer>();
        colliderOrigScale = _squishyCollider.localScale;
    }

    void OnCollisionEnter(Collision other)
    {
        // Re-reads the blend weight, so an impact builds on the squeeze that is currently shown.
        squeezeAmount = smr.GetBlendShapeWeight(0);

        // && binds tighter than ||, so the below-100 check applies only to Toast; Dynamic objects
        // pass regardless of the squeeze.
        if (other.gameObject.layer == LayerMask.NameToLayer("Dynamic") || other.gameObject.layer == LayerMask.NameToLayer("Toast") && squeezeAmount < 100)
        {
            oldSqueeze = squeezeAmount;
            // Impact strength uses only the hitter's spin about y times its mass. For example,
            // angular y of -2, mass 1 and multiplier 10 give 20, above the default threshold of 1.
            float hitWeight = Mathf.Abs(other.rigidbody.angularVelocity.y * other.rigidbody.mass) * _forceMultiplier;
            if (hitWeight > _minImpactThreshold)
            {
                squeezeAmount = oldSqueeze + hitWeight;

                PerformSqueeze();
            }
        }
    }

    void OnCollisionStay(Collision other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Dynamic") || other.gameObject.layer == LayerMask.NameToLayer("Toast") && squeezeAmount < 100)
        {
            oldSqueeze = squeezeAmount;
            ContactPoint[] contacts = other.contacts;
            // Resting pressure scales with mass, the contact normal's vertical part and the frame
            // time. For example, mass 1, normal y 1, deltaTime 0.02 and multiplier 10 add 0.2 per
            // step.
            float requiredWeight = Mathf.Abs(other.rigidbody.mass * contacts[0].normal.y * Time.deltaTime) * _forceMultiplier;
            if (requiredWeight > _minContiniousSqueezeThreshold)
            {
                squeezeAmount += requiredWeight;

                PerformSqueeze();
            }
        }
    }

    void PerformSqueeze()
    {
        // perform squeeze if block shape weight is less than 100
        if (smr.GetBlendShapeWeight(0) < 100)
        {
            // Only the collider's y scale changes; x and z keep their original values.
            float newColliderScale = ExtensionMethods.Remap(squeezeAmount, 100, 0, _minColliderY, colliderOrigScale.y);
            _squishyCollider.localScale = new Vector3(colliderOrigScale.x, newColliderScale, colliderOrigScale.z);
            // squeezeAmount itself is not clamped and can pass 100 while the weight stops there.
            // Once the weight is 100, the check above blocks further squeezes.
            smr.SetBlendShapeWeight(0, Mathf.Clamp(squeezeAmount, 0, 100));
            // The tube length comes from this step's increase, clamped to 0..20 and truncated; for
            // example, 7.8 gives 7.
            ShootTube((int)Mathf.Clamp(squeezeAmount - oldSqueeze, 0, 20));
        }
        StartCoroutine(ContactTimer());
    }

    void ShootTube(int numSeg)
    {
        //shoot a tube
        if (numSeg < 1)
        {
            return;
        }
        // Five extra vertices are added, so a step of 7 makes a 12-vertex tube. Steps under 1
        // shoot nothing.
        numSeg += 5;
        trGo = Instantiate(_tubePrefab, _tubeEmiterPosition.position, _tubeEmiterPosition.rotation) as GameObject;
        tr = trGo.GetComponent<TubeRenderer>();
        tr.vertices.Clear();
        for (int i = 0; i < numSeg; i++)
            tr.vertices.Add(new TubeRenderer.TubeVertex(Vector3.zero, _tubeRadius, Color.white));
        tr.RebuildPoints();

        // Activate children
        StartCoroutine(ShootTubeTimer());

    }

    IEnumerator ShootTubeTimer()
    {
        // Captures trGo now, because a later ShootTube call can overwrite the field before this
        // coroutine resumes.
        GameObject go = trGo;
        yield return null;
        Rigidbody[] rb = go.GetComponentsInChildren<Rigidbody>();
        // Direction is forward scaled by 0.8..1.2, plus up to 0.2 sideways and 0.5 upward. Only
        // the first rigidbody receives the force.
        Vector3 shotVec = transform.forward * Random.Range(.8f, 1.2f) + transform.right * Random.Range(-.2f, .2f) + new Vector3(0,.5f,0);
        Debug.Log(shotVec);
        Debug.DrawLine(_tubeEmiterPosition.position, _tubeEmiterPosition.position + shotVec, Color.red, 1f);
        rb[0].AddForce(shotVec * _tubeEmissionForce);
        for (int i = 0; i < rb.Length; i++)
        {
            // Only the end pieces show their meshes. Each collider is enabled one frame after the
            // previous one.
            if (i == 0 || i == rb.Length - 1)
            {
                rb[i].GetComponent<MeshRenderer>().enabled = true;
            }
            yield return null;
            rb[i].GetComponent<SphereCollider>().enabled = true;
        }
    }

    IEnumerator ContactTimer()
    {
        yield return new WaitForSeconds(_impactDelay);


    }


}
