/*
 * Delays activating a list of gameplay objects. While debug is set, it appends a trace of Start,
 * Update, LateUpdate and OnTriggerStay calls, and of each activation, to a text file named after
 * the loaded level. A coroutine started in Start waits _enableAfter seconds, activates the objects
 * one at a time with delays between them, and finally clears debug, which stops all further
 * logging.
 */
using UnityEngine;
using System.IO;

public class PhyicsAnalysis : MonoBehaviour
{
  [SerializeField]
  private GameObject[] _gamePlayObjects = null;

  [SerializeField]
  private float _enableAfter = 1.0f;

  [SerializeField]
  private float _perObjectDelay = 0.1f;

  private Rigidbody[] rbs;
  /// <summary>
  /// A relative path, so the file lands in the process working directory. It is assigned only when
  /// debug is true at Start.
  /// </summary>
  private string filePath;

  public bool debug = true;

  private int triggerCounter;
  private int updateCounter;
  private int fixedUpdateCounter;

  // Use this for initialization
  private void Start()
  {
    if (debug)
    {
      filePath = Application.loadedLevelName + "_progress.txt";
      string text = "/////////// \nStart() \n";
      File.AppendAllText(filePath, text);
    }

    StartCoroutine(EnableTimer());
  }

  private void OnTriggerStay(Collider other)
  {
    if (debug)
    {
      string text = "OnTriggerStay(" + triggerCounter + ") \n";
      triggerCounter++;
      File.AppendAllText(filePath, text);
    }
  }

  // Update is called once per frame
  private void Update()
  {
    if (debug)
    {
      string text = "Update(" + updateCounter + ") \n";
      updateCounter++;
      File.AppendAllText(filePath, text);
    }
  }

  private void LateUpdate()
  {
    if (debug)
    {
      // Counts LateUpdate calls.
      string text = "LateUpdate(" + fixedUpdateCounter + ") \n";
      fixedUpdateCounter++;
      File.AppendAllText(filePath, text);
    }
  }

  private System.Collections.IEnumerator EnableTimer()
  {
    yield return new WaitForSeconds(_enableAfter);

    string append = "Enabling _gamePlayObjects \n";
    if (debug)
    {
      File.AppendAllText(filePath, append);
    }

    yield return new WaitForSeconds(0.1f);

    foreach(GameObject go in _gamePlayObjects)
    {
      // With debug on, each object waits _perObjectDelay plus another 0.1 seconds. For example,
      // with the default delays three objects become active about 1.0 + 0.1 + 3 × 0.2 = 1.7
      // seconds after Start.
      yield return new WaitForSeconds(_perObjectDelay);

      if (debug)
      {
        string text2 = "Enabling " + go + "\n";

        File.AppendAllText(filePath, text2);

        yield return new WaitForSeconds(0.1f);

        text2 = "All gameplay objects enabled \n";
        File.AppendAllText(filePath, text2);
      }

      // Activation happens after the log line, so the file records the object before its own
      // callbacks start.
      go.SetActive(true);
    }

    // After this, every logging method skips its file write.
    debug = false;
  }
}
