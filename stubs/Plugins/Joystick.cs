// Replacement for the on-screen Joystick component the game names (GameManager.joystick), written from the game's calls; not the plugin's code.
using UnityEngine;

public class Joystick : MonoBehaviour
{
}
