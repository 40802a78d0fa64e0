/*
 * Spawns a rocket from a prefab under each forward and side mount point and drives their thrust
 * together. UpdateValues sets every forward rocket to the forward input and every side rocket to
 * the horizontal input.
 */
using UnityEngine;
using ZenriVik;
using ZenriVik.AI;

public class ZeroGCornerThruster : MonoBehaviour
{
    [SerializeField]
    private GameObject _breadRocketPrefab;

    [SerializeField]
    private Transform[] _forward;

    [SerializeField]
    private Transform[] _right;

    private BreadRocket[] _forwardRockets;
    private BreadRocket[] _sideRockets;

    public GameObject BreadRocketPrefab { get { return _breadRocketPrefab; } }

    protected void Start() { TryInit(); }

    public void TryInit()
    {
        // The null check makes repeat calls harmless, so the rockets are created once.
        // UpdateValues needs this to have run first, since both arrays are null until then.
        if (_forwardRockets == null)
        {
            _forwardRockets = CreateRocketsAt(_forward, _breadRocketPrefab, 1f);
            // Side rockets get half the sound volume of the forward ones.
            _sideRockets = CreateRocketsAt(_right, _breadRocketPrefab, 0.5f);
        }
    }

    private static BreadRocket[] CreateRocketsAt(Transform[] position, GameObject breadRocketPrefab, float sfxVolume)
    {
        var rockets = new BreadRocket[position.Length];
        for (var i = 0; i < position.Length; ++i)
        {
            rockets[i] = CreateRocketAt(position[i], breadRocketPrefab, sfxVolume);
        }
        return rockets;
    }

    private static BreadRocket CreateRocketAt(Transform parent, GameObject breadRocketPrefab, float sfxVolume)
    {
        var obj = Instantiate(breadRocketPrefab) as GameObject;
        var tran = obj.transform;
        tran.parent = parent;
        // Zeroing the local transform puts each rocket exactly on its mount, taking on the mount's
        // orientation and scale.
        tran.localPosition = Vector3.zero;
        tran.localRotation = Quaternion.identity;
        tran.localScale = Vector3.one;

        var rocket = obj.GetComponent<BreadRocket>();
        rocket.TryInit(sfxVolume);
        return rocket;
    }

    public void UpdateValues(float horizontal, float forward)
    {
        foreach (var rocket in _forwardRockets)
        {
            rocket.Thrust = forward;
        }
        foreach (var rocket in _sideRockets)
        {
            rocket.Thrust = horizontal;
        }
    }
}
