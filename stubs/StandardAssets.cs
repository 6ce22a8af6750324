// Stands in for two of Unity's Standard Assets scripts on the player: MouseLook (looking about with
// the mouse; only enabled is used) and CharacterMotor (walking; canControl and enabled are used).
using UnityEngine;

/// <summary>
/// Has no Update, unlike the Standard Assets script, which turns with the mouse.
/// </summary>
public class MouseLook : MonoBehaviour {
}

public class CharacterMotor : MonoBehaviour {
	public bool canControl = true;
}
