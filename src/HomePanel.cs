using UnityEngine;

/// <summary>
/// Base of the panels shown in the home scene.
/// </summary>
public class HomePanel : MonoBehaviour
{
}
