/*
 * Empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class SingleBoneJournalRecorder : MonoBehaviour
{
    void Start()
    {
        
    }
    
    void Update()
    {
        
    }
}
