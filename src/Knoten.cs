using UnityEngine;

/// <summary>
/// One field point: its logical x/z position plus the spawned prefab clone named by its index.
/// </summary>
public class Knoten {

	public float xPosition;		//alle werte sind als public deklariert um jede**r Entwickler**in die Benutzung zu ermöglichen
	public float zPosition;
	public GameObject knotenG;


	public Knoten(GameObject node, float xPos, float zPos, int number){
		knotenG = Object.Instantiate (node);
		// The index as name is how lines and the save code find this node again.
		knotenG.name = number.ToString ();
		xPosition = xPos;
		zPosition = zPos;
		positionR ();
	}


	public void positionR(){
	
		Rigidbody cloneRigidbody = knotenG.GetComponent<Rigidbody>();
		// Places the clone at height 0; the prefab needs a Rigidbody or this throws.
		cloneRigidbody.transform.position = new Vector3 (xPosition, 0, zPosition);	
	}


}
