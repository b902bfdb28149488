using System;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;
using System.Collections.Generic;

public class MovePoints : MonoBehaviour {

	Collider Knopf;		//orginal knopf in szene
	List<Line> linien;
	public int levelNumber;



	/// <summary>
	/// Remembers the last node touched by this object's trigger; moveNode needs one set first.
	/// </summary>
	void OnTriggerEnter(Collider col){		//wenn position des mauszeigers wie position des knopfes ist
		if (col.tag.Equals("Knopf")) {
			Knopf = col;
		}
	}

	/// <summary>
	/// Rebuilds every line attached to the dragged node, found by its "bigtosmall" name.
	/// </summary>
	public void transformLines(Rigidbody Knopf1){ //berechnet alle linien des klicks neu falls knotenposition sich ändert
		string tempName = null;
		for (int x = 0; x < LCreator.KnotenA.Length; x++) {
			// Same naming order as CreateLineGameobject, e.g. node 7 and x 3 give "7to3".
			if (int.Parse(Knopf1.name) > x) {
				tempName = Knopf1.name + "to" + x;
			} else {
				tempName = x + "to" + Knopf1.name;
			}
			if (GameObject.Find (tempName)) {
				GameObject LLine = GameObject.Find (tempName);
				Rigidbody LLineClone = LLine.GetComponent<Rigidbody> ();

				LLineClone.transform.position = LCreator.calculatePositionGameobject (LCreator.KnotenA [x].xPosition, Knopf1.transform.position.x, LCreator.KnotenA [x].zPosition, Knopf1.transform.position.z);


				LLine.transform.rotation = Quaternion.Euler (0, (float)(Math.Atan2 (LCreator.KnotenA [x].xPosition - Knopf1.transform.position.x, (LCreator.KnotenA [x].zPosition - Knopf1.transform.position.z)) * 360 / (2 * Math.PI)) + 90, 0); //überprüft wo die lines rotiert werden müssen ahahahahhaaahah
				LLine.transform.localScale =  new Vector3((float)Math.Sqrt((Mathf.Pow(LCreator.KnotenA [x].xPosition - Knopf1.transform.position.x, 2) + Mathf.Pow((LCreator.KnotenA [x].zPosition - Knopf1.transform.position.z),2))),
					LLine.transform.localScale.y,LLine.transform.localScale.z);	
			}
		}
	}

	public void moveNode(){	//gamerism command zum verschieben des aktiven knoten
		if (Input.GetKey ("w") && Knopf != null) {	//w gedrückt
			Rigidbody cloneRigidbody = Knopf.GetComponent<Rigidbody> ();
			// Using the camera height as depth projects the mouse onto the y=0 plane for a
			// top-down camera.
			cloneRigidbody.transform.position = (Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.y))); //neue postion +camera höhe
			// Logical positions are synced too, as line geometry and saving read them.
			LCreator.KnotenA [int.Parse (Knopf.name)].xPosition = cloneRigidbody.transform.position.x; //überschreibe alte variabeln
			LCreator.KnotenA [int.Parse (Knopf.name)].zPosition = cloneRigidbody.transform.position.z; // dito
			transformLines (Knopf.GetComponent<Rigidbody> ());
		}

	}



	public void saveScene(){ //serialisiert die levelinhalte als xml für den levelnamen level + levelNumber
		
		if (Input.GetKeyDown ("s")) { //typischer input drück
				
			List<XMLKnoten> LK = new List<XMLKnoten> ();	
			bool b = false;
			int x = 0;
			// Collects nodes named 0,1,2,... and stops at the first missing name.
			while (!b) {

				GameObject clone2 = GameObject.Find (x.ToString ());
				if (clone2 != null) {
					LK.Add (new XMLKnoten (clone2.transform.position.x, clone2.transform.position.z, x.ToString ()));
				} else {
					b = true;
				}
				x++;	
			}
			
			List<XMLLine> LL = new List<XMLLine> ();

			// Saves only the first gemachteVerbindungen lines of LCreator, not LevelCreator2.
			for (int y = 0; y < LCreator.gemachteVerbindungen; y++) {
				LL.Add (new XMLLine (LCreator.VerbindungA [y].a, LCreator.VerbindungA [y].b));
			}

			XmlLevel l = new XmlLevel (LK, LL, 0, "level" + levelNumber.ToString());	//level erstellen
			StreamWriter w = new StreamWriter("C:\\Users\\Norderen\\Documents\\ProjectX\\Assets\\Scripts\\LevelData\\level" + levelNumber.ToString() + ".xml"); //datei öffnen
			XmlSerializer s = new XmlSerializer (typeof(XmlLevel));	//datei variable
			s.Serialize (w, l);	//serialisieren
			w.Close ();	//datei schließen
		}
	}
	
	// Update is called once per frame
	void Update () { 
		saveScene ();	//in tat und warheit update funktionen, die kleine hilfsfunktionen auffrufen
		// Holding s marks the touched node to survive a scene load; Knopf is null if nothing was
		// touched.
		if(Input.GetKey("s"))
		 {
			DontDestroyOnLoad (Knopf);
		}
		moveNode ();

	}
}
