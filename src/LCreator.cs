using UnityEngine;
using System.Collections.Generic;		//library für liste
using System;		//library wegen random

/// <summary>
/// Builds a level: scatters nodes, then walks from node 0 laying lines so that unvisited nodes get
/// reached before the line budget runs out.
/// </summary>
public class LCreator : MonoBehaviour {


	static System.Random random = new System.Random (); //auslagerung von random
	static bool[] abgeFahren;		//liste die sagt ob der knoten bereits von einer line gestreift wurde
	public static Knoten[] KnotenA;			//liste für knoten
	public static Line[] VerbindungA;			//liste für verbindungen
	public static int[] bisherigeVerbindungen;		//speichert wie viele Verbindungen ein knoten schon hat
	static bool counterPasst;		//nur für kleinere lines interressant die die counter variable passt wenn erreicht.
	public int zusatz;		//gibt an wie viele knoten zusätzlich zu lineamount angesteuert werden sollen
	public static int ZusatzStatic;		//wird für die hilfsfunktionen gebraucht
	public float width;			//Breite

	public int maxVerbindungsA;		//maximale verbindungszahl eines knotenspunktes



	public float height;			//Höhe

	public int knotenamount;			//Anzahl der knotenpunkte

	public float knotenMinimumDistance;	//minimaler abstand der knotenpunkte

	public int lineAmount;			//anzahl der linien

	public float linemaximumDistance;		//maximaler abstand einer linie nach X

	/// <summary>
	/// Used as a set of drawn lines; Line orders its ends, so 3-5 and 5-3 are the same key.
	/// </summary>
	public static Dictionary<Line, int> KnotenD = new Dictionary<Line, int> ();


	public static List<GameObject> LineGList = new List<GameObject>();


	public GameObject node;		//knotenpunkt prefab referenz
	public GameObject LineGG;		//linien prefab	referenz

	public static GameObject LineG;		//lineGG in nicht nullpointer verfahren

	public static int gemachteVerbindungen;

	public static bool linienÜberschneiden(int from , int to){
		//hier wäre mein mut zum bugfixing am endeeeeeeeeeeee

		return false;
	}


	/// <summary>
	/// Returns the midpoint of the two points, e.g. (2,1) and (6,5) gives (4,0,3).
	/// </summary>
	public static Vector3 calculatePositionGameobject(float x1, float x2, float z1, float z2){	//berechnet wo die gameobject (die linien ziehen) hin muss

		float abzugX = 0.5f * (Math.Abs (x1 - x2)); 

		float abzugZ = 0.5f * (Math.Abs (z1 - z2)); //berechnet seitlichen unterschied von einem knoten zum mittelpunkt

		float posX;
		float posZ;
		if (x1 > x2) {							//berechnet posX des gameobjects und ob die gameobject seite kleiner oder größer ist
			posX = (x2) + abzugX;
		} else {
			posX = (x1) + abzugX;
		}


		if (z1 > z2) {							//berechnet posZ des gameobjects und ob die gameobject seite kleiner oder größer ist
			posZ = (z2) + abzugZ;
		} else {
			posZ = (z1) + abzugZ;
		}
		return new Vector3 (posX, 0,posZ);
	}

	public static void CreateLineGameobjectTester(int from, int to, out GameObject g){		//testet ob pos und rotation berechnung stimmt


		g = Instantiate (LineG);	// die zu bearbeitende gameobject


		Rigidbody cloneRigidbodyL = g.GetComponent<Rigidbody>();			

		// Atan2(dx, dz) in degrees plus 90 turns the prefab's local X axis along the segment.
		g.transform.rotation = Quaternion.Euler(0,(float)(Math.Atan2((KnotenA[from].xPosition- KnotenA[to].xPosition), (KnotenA[from].zPosition -KnotenA[to].zPosition))*360/(2*Math.PI))+90,0); //überprüft wo die lines rotiert werden müssen ahahahahhaaahah
 		// X scale is the segment length, so the prefab must be one unit long on X.
 		g.transform.localScale =new Vector3((float)Math.Sqrt((Mathf.Pow(KnotenA [from].xPosition - KnotenA [to].xPosition, 2) + Mathf.Pow((KnotenA [from].zPosition-KnotenA [to].zPosition),2))),
			g.transform.localScale.y,g.transform.localScale.z);		//positioning der linien-gameobject

		cloneRigidbodyL.transform.position = calculatePositionGameobject(KnotenA [from].xPosition ,KnotenA [to].xPosition ,KnotenA [from].zPosition ,KnotenA [to].zPosition );
	}

	public static void CreateLineGameobject(int from, int to){ //das selbige wie der tester nur gilt hier als funktion und nicht als methode. einfachheit am anfang am endeeeeeee....
		
		GameObject clone = Instantiate (LineG);	// die zu bearbeitende gameobject


		if (from > to) {
			// The larger index comes first, e.g. nodes 3 and 7 give "7to3", the name MovePoints
			// looks up.
			clone.name = from.ToString ()+ "to" + to.ToString (); //vorfacher benutzen und gucken ob es nicht larry ist. deswegen die if funktion. einfachheit gilt natürlich. weeeeeeehrst du dich hurensohn
		} else {
			clone.name = to.ToString ()+ "to" + from.ToString (); 
		}

		Rigidbody cloneRigidbodyL = clone.GetComponent<Rigidbody>();			

		clone.transform.rotation = Quaternion.Euler(0,(float)(Math.Atan2((KnotenA[from].xPosition- KnotenA[to].xPosition), (KnotenA[from].zPosition -KnotenA[to].zPosition))*360/(2*Math.PI))+90,0); //überprüft wo die lines rotiert werden müssen ahahahahhaaahah
		clone.transform.localScale =new Vector3((float)Math.Sqrt((Mathf.Pow(KnotenA [from].xPosition - KnotenA [to].xPosition, 2) + Mathf.Pow((KnotenA [from].zPosition-KnotenA [to].zPosition),2))),
			clone.transform.localScale.y,clone.transform.localScale.z);		//positioning der linien-gameobject

		cloneRigidbodyL.transform.position = calculatePositionGameobject(KnotenA [from].xPosition ,KnotenA [to].xPosition ,KnotenA [from].zPosition ,KnotenA [to].zPosition );

		LineGList.Add (clone);
	}
		
	/// <summary>
	/// Rejection sampling: a spot is redrawn until it is at least minimumDistance from every
	/// earlier node, for at most 1000 tries.
	/// </summary>
	public static void CreateKnoten(float width, float height, int knotenAmount,float minimumDistance, GameObject node){  //erschafft knoten
	
		for (int x = 0; x < knotenAmount; x++) {	//eine for schlaufe für jeden knoten denn es erzeugen soll ist
			bool minimumDistGood = false;
			int schutzNloop = 0;
			KnotenA [x] = new Knoten (node, 0, 0, x); //erschaffung des knotens selber
			while (!minimumDistGood) {			//while schleife falls die distanz nicht passt
				schutzNloop++;
				minimumDistGood = true;
				float tempx = (float)random.NextDouble() * width;		//erzeugt temporäre x und z wert
				float tempz = (float)random.NextDouble() * height;
				KnotenA [x].xPosition = tempx;
				KnotenA [x].zPosition = tempz;
				KnotenA [x].positionR ();
				for (int a = 0; a < x; a++) {			//grenzt das Feld von vergleichbaren auf nur die knotenpunkte die vorher bereit bestanden. einfachheit am anfang natürlich.
					if (minimumDistance > Math.Sqrt (Math.Pow (KnotenA [x].xPosition - KnotenA [a].xPosition, 2) + Math.Pow (KnotenA [x].zPosition - KnotenA [a].zPosition, 2))) {
						minimumDistGood = false;		//fallsder test falsch ist... repeat
					}
				}		
				// After 1000 tries the last spot is kept, so a field too small for the distance
				// cannot hang.
				if (schutzNloop > 1000) {
					minimumDistGood = true;
				}
			}
		}
	}

	public static bool tooFar (float maxDistance,int from, int to){	//ich benutze diese funktion nicht mehr am endeeeeeee.........
		return false;
	}

	/// <summary>
	/// Counts nodes that no line has reached yet.
	/// </summary>
	public static int nochNichtAbgefahren(){		//eine methode die anzahl zurückgibt wie viele knoten noch nicht von einer line erreicht wurden
		int zahl = 0;
		for (int x = 0; x < KnotenA.Length; x++) {
			if (abgeFahren [x] == false) {
				zahl ++;
			}
		}
		return zahl;
	}
	/// <summary>
	/// Returns the index of the counter-th unvisited node (1-based); if there is none, number stays
	/// 0.
	/// </summary>
	public static void gibNochNichtAbgefahren(out int number, int counter){ //eine methode die die passende knotennummer zum passenden counter gibt "passt so einfachheit am anfang am endeeeeeee....."
		int temp = 0;
		number = 0;
		for (int x = 0; x < KnotenA.Length; x++) {
			if (abgeFahren [x] == false) {
				temp ++;
				if (counter == temp) {
					number = x;
					break;
				}
			}
		}
	}
	/// <summary>
	/// Each step links the current node counter1 to a next one and moves there, so the lines form
	/// one connected path.
	/// </summary>
	public static void CreateLines(int KnotenAmount, int LineAmount, float maxLength, int maxVerbindungsA, GameObject lineG){ /*#####HICHER EINFACHHEITTTTTT#############*/
		int counter1 = 0;				//counter zum suchen des jeweils scahsten knotenpunktes der von insgesamt sagen wier 12 knotenpunkte 3x nicht gefunden wird


		// LAmount is the number of lines still to place after this one.
		int LAmount = LineAmount;	//LineAmount ist "pass by value" und deswegen brauchen wir dieses

		abgeFahren [0] = true;		//der erste knotenpunkt impliziert dass wir auf dem knotenpunkt stehen


		for (int x = 0; x < LineAmount; x++) {		//jede line soll einmal erstellt werden

			LAmount--;	//ist eine variable dazu da um aufeinmal nur noch die knotenpunkte sieht die für die übersprungenen zuständig sind.

			bool AmountGood = false;		//wird nochmal für eine bessere random veründerung gebraucht "hat den ganzen graphen mehr von der die zufällige mitte gezogen. if that makes sense"

			// More unvisited nodes than remaining lines: go straight to the first unvisited node,
			// or some would never be reached.
			if (nochNichtAbgefahren () > LAmount) {		//lines code wenn viele knotenpunkte übersprungen worden sind // test ob die übersprungenen knoten größer als die ausstehenden linien sind
				gemachteVerbindungen++;
				Debug.Log("erster");
				int to;						// eine variable fuer den fuer den gefundenen knotenpunkt
				gibNochNichtAbgefahren (out to, 1);	//gibt an der wie vielte where not abgfahren da fragtt

				CreateLineGameobject (counter1, to);		//erstellt die zu der found ding passende line

				VerbindungA [x] = new Line (counter1, to, lineG);	//erstellt die logik hinter dieser line 

				// This branch does not check for a duplicate; a repeated pair makes Add throw.
				KnotenD.Add (VerbindungA [x], 0);		//generiert kleine statistiken							
				bisherigeVerbindungen [counter1]++;
				bisherigeVerbindungen [to]++;
				abgeFahren [to] = true;			//gebe zurück dass die found ding abgefahren wurde
				counter1 = to;				//move zum nächsten counter1 der eins jetzt das found ding ist
			}
			else if ( nochNichtAbgefahren () + ZusatzStatic > LAmount && nochNichtAbgefahren () > 0 && counterPasst == true ) { //was tut was wenn der while 
																//the fuck geloopt hat oder new counter1 macht
				int n = 0;	
				Debug.Log("zweiter");
				while (AmountGood != true) {	/*#####HICHER EINFACHHEITTTTTT#############*/
					n++;		//erhöht eine loop funktion um viel loops in viel small steps loop aalll doooaaa loooooop
					int to = 0;		//irgendein dude der später sagt wo verbindet ist ihm eigentlich scheißegal
					if (n <= nochNichtAbgefahren ()) {	//nizi sagt dass die loops n kleiner als die nochnichtabgefahren sind
						gibNochNichtAbgefahren (out to, n);
					} else {				//oder sagt okidok ich will das steht bis zum schluuuusssss    
						// Once the unvisited list is used up, counterPasst stays false for the
						// rest of the build.
						counterPasst = false;
						to = (int)(random.NextDouble () * KnotenAmount);
					}	
					Line l = new Line (counter1, to, lineG);	//erstellt line

					// Rejects self loops, existing lines and nodes already at the connection
					// limit; with no valid target this loop never ends.
					if (to == counter1 || KnotenD.ContainsKey (l) || maxVerbindungsA <= bisherigeVerbindungen [to] || linienÜberschneiden(counter1,to) == true) {
						AmountGood = false;
					} else {
						gemachteVerbindungen++;
						AmountGood = true;
						VerbindungA [x] = new Line (counter1, to, lineG); 
						KnotenD.Add (VerbindungA [x], 0);
						CreateLineGameobject (counter1, to);
						abgeFahren [to] = true;
						bisherigeVerbindungen [to]++;
						bisherigeVerbindungen [counter1]++;
						counter1 = to;
					}
				}



			} else {									//vorgehen wenn normaler weise zwischenknoten gefunden wird
				Debug.Log("dritter");
				// Normal case: random targets until one passes the same checks; can spin forever
				// if none exists.
				while (AmountGood != true) {
					int to = (int)(random.NextDouble () * KnotenAmount);

					Line l = new Line (counter1, to, lineG);

					if (to == counter1 || KnotenD.ContainsKey (l) ||tooFar (maxLength, counter1, to) == true || maxVerbindungsA <= bisherigeVerbindungen [to] || linienÜberschneiden(counter1,to) == true) {
						AmountGood = false;
					} else {
						gemachteVerbindungen++;
						AmountGood = true;
						VerbindungA [x] = new Line (counter1, to, lineG);


						KnotenD.Add (VerbindungA [x], 0);
						CreateLineGameobject (counter1, to);

						abgeFahren [to] = true;
						bisherigeVerbindungen [to]++;
						bisherigeVerbindungen [counter1]++;
						counter1 = to;


					}
				}
			}
		}
	}
	/// <summary>
	/// Allocates the shared static arrays first; CreateKnoten and CreateLines index into them.
	/// </summary>
	public static void CreateLevel(float width, int maxVerbindungsA, float height, int knotenamount, float knotenMinimumDistance, int lineAmount, float linemaximumDistance, GameObject node, GameObject lineG){ //kleine hilfsfunktion las die anderen nächsten schritte starten

		KnotenA = new Knoten[knotenamount];			//array initialisierung
		VerbindungA = new Line[lineAmount];			//array initialisierung
		abgeFahren = new bool[knotenamount];
		bisherigeVerbindungen = new int[knotenamount];


		CreateKnoten (width, height, knotenamount, knotenMinimumDistance, node);	//erstellt knotenpunkte durch hilfsfunktion







		CreateLines (knotenamount, lineAmount, linemaximumDistance,maxVerbindungsA, lineG);		//erstellt zwischen punkten lines durch hilfsfunktion



	}
	// Use this for initialization
	void Start () {

		gemachteVerbindungen = 0;

		counterPasst = true;
		ZusatzStatic = zusatz;

	
		// Later lines are cloned from the line prefab itself, so no stray copy stays in the scene.
		LineG = LineGG;	// hilfsvariable um den refferenz errors gute warten zu lassen


		CreateLevel(width, maxVerbindungsA, height, knotenamount, knotenMinimumDistance, lineAmount, linemaximumDistance, node, LineG);	 //leitt alle kreationen ein hurensohn 
	}

	// Update is called once per frame
	void Update () {	
	}
}
