using UnityEngine;

public class CharGuide : MonoBehaviour {

	public string[] messages;
	public Vector3[] positions;

	private int position = 0;

	public string getMessage () {
		return messages[position];
	}

	// Past its last stop the guide stays where it is.
	public void moveGuide (int position) {
		if (position < positions.Length) {
			this.position = position;
			transform.position = positions[position];
		}
	}
}
