/*
 * A floating score label that faces the camera each frame. Propell applies an impulse five times
 * the given direction and starts a 1.5 second fade of the text alpha, after which the object is
 * destroyed. Score and ShowMultiplierDrop only set the text.
 */
using UnityEngine;
using System.Collections;

public class RampageScoreDrop : MonoBehaviour 
{
    [SerializeField]
    private TextMeshUnlocalized _textMesh;

    [SerializeField]
    private Rigidbody m_rigidbody;

    private int m_score;

    public int Score {
        get { return m_score; }
        set {
            m_score = value;
            OnScoreSet(value);
        }    
    }

    public void OnScoreSet(int score)
    {
        _textMesh.Text = score.ToString();
    }

    public void ShowMultiplierDrop(int score , string prefix = "" , string suffix = "")
    {
        _textMesh.Text = prefix + score.ToString() + suffix;
    }

    public void Propell(Vector3 direction)
    {
        m_rigidbody.AddForce(direction * 5, ForceMode.Impulse);

        this.DelayedDestroy();
    }

    private void DelayedDestroy()
    {
        StartCoroutine(DelayedDestroyRoutine());
    }

    private IEnumerator DelayedDestroyRoutine()
    {
        // Keeps the text's RGB from when the fade starts and lowers only alpha, e.g. half
        // transparent at 0.75 s.
        Color color = _textMesh.Color;
        float lifespan = 1.5f;
        float timer = 0f;
        while (timer < lifespan)
        {
            timer += Time.deltaTime;
            float progress = Mathf.Clamp01(timer / lifespan);
            color.a = 1f - progress;
            _textMesh.Color = color;

            yield return null;
        }

        this.gameObject.SafeDestroy();
    }

    private void Update()
    {
        Transform cam = Camera.main.transform;
        // Matches the camera's forward and up directions rather than pointing at the camera's
        // position, so the text stays parallel to the screen.
        this.transform.LookAt(
            this.transform.position + cam.rotation * Vector3.forward,
            cam.rotation * Vector3.up);
    }
}
