// Stand-in for the Unity engine (UnityEngine.EventSystems): plain, in-process; not the real engine.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }
}
