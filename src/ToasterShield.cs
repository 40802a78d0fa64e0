/*
 * Polls the shield generators every frame. Each generator whose object is gone gets its destroyed
 * version shown and its cable recoloured. Once none remain, the shield plays a power-failure
 * sound, destroys itself and enables the level-end trigger that Start hid.
 */
using UnityEngine;
using ZenriVik;

[System.Serializable]
public class Generator
{
    public GameObject GeneratorObject;
    public GameObject DestroyedGeneratorObject;
    public MeshRenderer PowerCable;
    public Color PowerCableDeadCol = Color.black;
}
public class ToasterShield : MonoBehaviour
{
    [SerializeField] private Generator[] _shieldGenerators;
    [SerializeField] private GameObject _levelEndTrigger;

    public void TakeDownShield()
    {

        GameServices.Get<IAudioService>().Play3DSoundAtPosition("PowerFailure", transform.position);
        gameObject.Destroy();
    }

    private void CheckIfGeneratorsStillAlive()
    {
        var allGeneratorsAreDead = true;
        foreach(var generator in _shieldGenerators)
        {
            // A destroyed Unity object compares equal to null, which is how a dead generator is
            // detected.
            if(generator.GeneratorObject != null)
            {
                allGeneratorsAreDead = false;
            }
            else
            {
                // Repeats every frame for each dead generator.
                generator.DestroyedGeneratorObject.SetActive(true);
                generator.PowerCable.material.color = generator.PowerCableDeadCol;
            }
        }

        // An empty generator array leaves the flag true, so the shield comes down on the first
        // Update.
        if (!allGeneratorsAreDead)
        {
            return;
        }

        TakeDownShield();
        _levelEndTrigger.SetActive(true);
    }

	void Start ()
	{
		_levelEndTrigger.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		CheckIfGeneratorsStillAlive();
	}
}
