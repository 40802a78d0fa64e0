using UnityEngine;
using UniExtensions;

public class BreadHandleUI : MonoBehaviour
{
	
}
