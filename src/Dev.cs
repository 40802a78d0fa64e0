/*
 * Declares an empty class Dev whose parameterless constructor does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Xml.Serialization;

public class Dev {

    public Dev()
    {
        
    }
}
