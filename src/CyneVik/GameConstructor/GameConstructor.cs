using UnityEngine;

namespace CyneVik.GameConstructor
{
    /// <summary>
    /// Holds the game's shared assets; the music managers play musicMain.
    /// </summary>
    public class GameConstructor : MonoBehaviour
    {
        public AudioClip musicMain;
    }
}
