// Replacement for Ferr2D's path component, which the scripts only look for on what they hit; written from the game's calls, not the plugin's code.
using UnityEngine;

public class Ferr2D_Path : MonoBehaviour
{
}
