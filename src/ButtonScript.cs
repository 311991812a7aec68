using UnityEngine;

/// <summary>
/// A button's script, handed to the handler the button calls.
/// </summary>
public class ButtonScript : MonoBehaviour
{
}
