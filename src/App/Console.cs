using UnityEngine;

namespace App
{
    /// <summary>
    /// The in-game debug console. The log already goes to the standard output here, so it shows
    /// nothing of its own.
    /// </summary>
    public class Console : MonoBehaviour
    {
    }
}
