/*
 * Every frame, including in the editor, this activates fillingToShow and deactivates fillingToHide
 * while isFilling is true, and does the reverse when it is false.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PetrolPumpController : MonoBehaviour 
{
    [SerializeField]
    private bool isFilling;
    [SerializeField]
    private GameObject[] fillingToHide;
    [SerializeField]
    private GameObject[] fillingToShow;
	
	void Start () 
    {
	}

    void Update()
    {
        foreach(GameObject g in fillingToHide)
        {
            g.SetActive(!isFilling);
        }

        foreach (GameObject g in fillingToShow)
        {
            g.SetActive(isFilling);
        }
    }
}
