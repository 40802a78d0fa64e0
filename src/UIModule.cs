using UnityEngine;


public class UIModule : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    
    }
    
    
    // Update is called once per frame
    void Update()
    {
    
    }
}
