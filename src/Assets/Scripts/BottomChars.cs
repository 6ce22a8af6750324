/*
 * Holds one line of dialogue and returns it unchanged from getMessage.
 */
using UnityEngine;

public class BottomChars : MonoBehaviour {

	public string message;

	public string getMessage () {
		return message;
	}
}
