/*
 * Holds only a reference to the talk panel object.
 */
using UnityEngine;

public class GameUI : MonoBehaviour {

	public GameObject TalkPanel;

}
