// Stand-in for UnityEngine.WrapMode: how curves and animations behave outside their time range (Unity's values).
namespace UnityEngine
{
    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8,
        Clamp = 1
    }
}
