/*
 * CharMessage bundles a line, a number and a talkUI flag; SelectChars hands it out and keeps a
 * detect flag.
 */
using UnityEngine;

[System.Serializable]
public class CharMessage {
	public string message;
	public int messageNum;
	public bool talkUI;
}

public class SelectChars : MonoBehaviour {

	public CharMessage charMessage;
	public bool detect = false;

	public CharMessage getMessage () {
		return charMessage;
	}

	public void setDetect (bool set) {
		detect = set;
	}
}
