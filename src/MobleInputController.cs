using UnityEngine;

/// <summary>
/// The player's input; the round switches it on and off through enabled.
/// </summary>
public class MobleInputController : MonoBehaviour {

}
