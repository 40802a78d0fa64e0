using UnityEngine;


public class UIProcessor : MonoBehaviour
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
