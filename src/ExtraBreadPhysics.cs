/*
 * Picks the friction material of every bread section from how much jam or butter covers the
 * bread's faces and which face is on the ground. Start clears the shared bread weight, caches the
 * child BreadSection components and removes this component. Update finds the first grounded
 * section, reads its faceDown flag, and then applies jam, butter or no material, in that priority
 * order.
 */
using UnityEngine;

public class ExtraBreadPhysics : MonoBehaviour
{

    public DynamicBreadTexture bread;

    public Rigidbody baseBreadRb;


    BreadSection[] sections;

    public PhysicMaterial butterPhysicMaterial;
    public PhysicMaterial jamMaterial;

    public float jamForce;

    public float maxWeight;

    void Start()
    {
        GameManager.Instance.breadWeight = 0.0f;
        sections = GetComponentsInChildren<BreadSection>();

        Destroy(this);
    }

    // Update is called once per frame
    void Update()
    {
        if (!GameManager.Instance.Playable)
            return;

        bool faceBottom = false;
        bool found = false;

        // Only the first grounded section decides which face is down; if no section is grounded,
        // the materials keep their last values.
        for (int i = 0; i < sections.Length; i++)
        {
            if (sections[i].grounded)
            {
                found = true;
                faceBottom = sections[i].faceDown;
                break;
            }
        }

        if (!found)
            return;

        //jam is on the face thats touching ground
        if (bread != null && ((!faceBottom && bread.jamPercentTop > 0.5f) || (faceBottom && bread.jamPercentBottom > 0.5f)))
        {
            // Jam wins over butter. With faceBottom true and jamPercentBottom at 0.6, the grounded
            // sections get jamMaterial and are pushed by jamForce along the negative contact
            // normal, into the surface.
            for (int i = 0; i < sections.Length; i++)
            {
                if (sections[i].grounded)
                {
                    sections[i].collider.material = jamMaterial;
                    sections[i].rigidbody.AddForce(jamForce * -sections[i].hitSurfaceNormal);
                }

            }
        }
        //butter is on the opposite face of the one touching ground
        else
            if (bread != null && ((faceBottom && bread.butterPercentTop > 0.5f) || (!faceBottom && bread.butterPercentBottom > 0.5f)))
            {
                for (int i = 0; i < sections.Length; i++)
                {
                    sections[i].collider.material = butterPhysicMaterial;
                }
            }
            else
            {
                // This branch also runs when bread is null; a null material returns the colliders
                // to the default material.
                for (int i = 0; i < sections.Length; i++)
                {
                    sections[i].collider.material = null;
                }
            }
    }
}
