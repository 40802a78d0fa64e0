/*
 * Inspector-edited asset holding the analytics host, game id and S3 endpoint settings, with a
 * development flag that defaults to true.
 */
using UnityEngine;

[System.Serializable]
public class AnalyticsConfig : ScriptableObject {

    public string HostURL;

    public string CyletraGameId;

    public string s3Hostname;

    public string s3EventUrl;

	public bool Development = true;
}
