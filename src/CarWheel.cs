using UnityEngine;

public class CarWheel : MonoBehaviour 
{
    public float SpinRate;
    private Vector3 _turnAmount;
	// Update is called once per frame
	void Update () 
    {
        _turnAmount.z = SpinRate * Time.deltaTime;

        transform.Rotate(_turnAmount);
	}
}
