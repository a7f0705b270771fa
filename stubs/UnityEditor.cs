// Stand-in for Unity's editor (UnityEditor), not Unity itself: only the base class that OTPrefabBreaker derives from.
namespace UnityEditor
{
    public class Editor : UnityEngine.Object
    {
    }
}
