/*
 * An empty MonoBehaviour subclass adding no members.
 */
using UnityEngine;

namespace SyroLio.Core
{
    public class MGMonoBehaviour : MonoBehaviour
    {
    }
}
