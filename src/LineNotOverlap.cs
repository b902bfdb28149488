using UnityEngine;

/// <summary>
/// Holds two static touch flags; the Unity callbacks are empty.
/// </summary>
public class LineNotOverlap : MonoBehaviour {

	public static bool point1Touch = false;
	public static bool point2Touch = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
