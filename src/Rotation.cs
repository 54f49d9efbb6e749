using UnityEngine;

/// <summary>
/// The main camera's rotation; GameCompleteScript turns it off behind dialogs and on again.
/// </summary>
public class Rotation : MonoBehaviour
{
}
