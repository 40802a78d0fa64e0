using UnityEngine;



/* === Bread Game ===
 *  Make an object fall faster (or slower)
 * 
 * ============================= */
public class GravityMultiply : MonoBehaviour
{   
    //===============================

    /* === VARIABLES === */
     Rigidbody [] rb;
    [SerializeField]

    //Amp the gravity up or down
     float _gravityMultiplier =1;


    //===============================

    /*== Methods ==*/
     void Start()
    {
        rb = GetComponentsInChildren<Rigidbody>();
    }


     void FixedUpdate()
    {
        //Add a veritical force to the object
        foreach (Rigidbody r in rb)
        {
            r.AddForce(Physics.gravity * (_gravityMultiplier )); 
        }
    }
}
