using UnityEngine;

/// <summary>
/// Declares no members; attaching it adds no behaviour of its own.
/// </summary>
public class MissionTypeGraphics : MonoBehaviour {
	// the mission type icons of the level select; LevelSelectMenu holds it, nothing is asked of it
}
