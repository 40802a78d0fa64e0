using UnityEngine;

public class UILayer : MonoBehaviour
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
