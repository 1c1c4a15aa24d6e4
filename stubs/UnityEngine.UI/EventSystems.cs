// Stand-in for UnityEngine.EventSystems: only the base of the UI components (no input events are routed).
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}
