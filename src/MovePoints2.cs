/*
 * Level editor helpers: holding "w" drags the last touched node to the mouse, writes its new
 * position into LevelCreator2.KnotenA and refits every line attached to it. Pressing "s" gathers
 * nodes named 0, 1, 2… and the connections kept in LevelCreator2, and serializes them as an
 * XmlLevel file named after levelNumber. Start copies the inspector counts into LevelCreator2's
 * static fields. The XML classes at the end are the shared file format that the game and the level
 * map read back with XmlSerializer.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System;
using UnityEngine;

public class MovePoints2 : MonoBehaviour {
    /// <summary>
    /// Last node trigger entered; it stays set after the collider leaves, so "w" keeps moving it.
    /// </summary>
    Collider Knopf;
    private List<Line> linien;
    public int levelNumber;
    public int LinesAmount;
    public int KnotenAmount;
    public int nachziehLänge;

    void OnTriggerEnter(Collider col) {
        if (col.tag.Equals("Knopf")) {
            Knopf = col;
        }
    }
    
    /// <summary>
    /// For each index in KnotenA, finds the line between that node and Knopf1 (larger index first),
    /// places it at their midpoint, turns it along the segment and sets its x scale to their
    /// distance, using the stored position of the other node.
    /// </summary>
    public void transformLines(Rigidbody Knopf1) {
        
        for (int i = 0; i < LevelCreator2.KnotenA.Length; i++)
        {
            
            string vonZu;
            if (int.Parse(Knopf1.name) > i) { vonZu = (Knopf1.name) + "to" + i; }
            else { vonZu = i+ "to" + (Knopf1.name); }
            if (GameObject.Find(vonZu))
            {
                GameObject l = GameObject.Find(vonZu);
                Rigidbody lr = l.GetComponent<Rigidbody>();
                lr.transform.position = LevelCreator2.calculatePositionGameobject(LevelCreator2.KnotenA[i].xPosition, Knopf1.transform.position.x, LevelCreator2.KnotenA[i].zPosition, Knopf1.transform.position.z);
                l.transform.rotation = Quaternion.Euler(0, (float)Math.Atan2(LevelCreator2.KnotenA[i].xPosition - Knopf1.transform.position.x, (LevelCreator2.KnotenA[i].zPosition - Knopf1.transform.position.z)) * 360 / (Mathf.PI * 2) + 90, 0);
                l.transform.localScale = new Vector3((float)Math.Sqrt (Mathf.Pow(LevelCreator2.KnotenA[i].xPosition - Knopf1.transform.position.x,2)+ Mathf.Pow(LevelCreator2.KnotenA[i].zPosition - Knopf1.transform.position.z, 2)), l.transform.localScale.y, l.transform.localScale.z);

            }
        }
    }

    public void moveNode() {
        if (Input.GetKey("w") && Knopf != null) {
            Rigidbody r = Knopf.GetComponent<Rigidbody>();
            r.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.y));
            // The node's name is its index into KnotenA, so the stored position follows the drag.
            LevelCreator2.KnotenA[int.Parse(Knopf.name)].xPosition = r.transform.position.x;
            LevelCreator2.KnotenA[int.Parse(Knopf.name)].zPosition = r.transform.position.z;
            transformLines(Knopf.GetComponent<Rigidbody>());
        }
    }

    public void saveScene() {
        
        if (Input.GetKeyDown("s")) {
            List<XMLKnoten> lK = new List<XMLKnoten>();
            bool nichtda = false;
            // Stops at the first missing index, so nodes must be named without gaps: with nodes 0,
            // 1, 2 and 4 only the first three are saved.
            for (int i = 0; !nichtda; i++)
            {
                GameObject k = GameObject.Find(i.ToString());
                if (k != null)
                {
                    lK.Add(new XMLKnoten(k.transform.position.x, k.transform.position.z, i.ToString()));
                }
                else
                {
                    nichtda = true;
                }
            }

           

            List<XMLLine> lL = new List<XMLLine>();
            for (int i = 0; i < LevelCreator2.gemachteVerbindungen; i++)
            {
                // A connection from a node to itself is only logged and still saved.
                if (LevelCreator2.VerbindungA[i].a == LevelCreator2.VerbindungA[i].b)
                {
                    Debug.Log("fehler!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
                }
                lL.Add(new XMLLine(LevelCreator2.VerbindungA[i].a, LevelCreator2.VerbindungA[i].b));
            }
            XmlLevel l = new XmlLevel(lK, lL, nachziehLänge, "level"+levelNumber);
            StreamWriter sw = new StreamWriter("D:\\Projekte\\ProjectX\\ProjektX2(wegen Nachziehliste)\\Assets\\Scripts\\Resources\\level"+levelNumber+".xml");
            XmlSerializer serializer = new XmlSerializer(typeof(XmlLevel));
            serializer.Serialize(sw, l);
            sw.Close();
        }

    }
    

    // Update is called once per frame
    void Update () {
        saveScene();
        if (Input.GetKey("s")) {
            DontDestroyOnLoad(Knopf);
        }
        moveNode();
	}

    void Start() {
        LevelCreator2.nachziehLänge = nachziehLänge;
        LevelCreator2.lineAmount = LinesAmount;
        LevelCreator2.knotenamount = KnotenAmount;
    }
    
}

#region xmlElements
    /// <summary>
    /// XmlSerializer needs the public parameterless constructor and maps each public field to an
    /// element by name, so renaming a field changes the file format.
    /// </summary>
    public class XmlLevel{
        public List <XMLKnoten> KnotenL = new List<XMLKnoten>();
        public List <XMLLine> LineL = new List<XMLLine>();
        public string LevelName;
        public int nachziehLänge;
    public XmlLevel() {

        }
        

        public XmlLevel(List <XMLKnoten> knotenl, List <XMLLine> linel, int nachziehlänge, String levelName)
        {
            this.nachziehLänge = nachziehlänge;
            this.KnotenL = knotenl;
            this.LineL = linel;
            this.LevelName = levelName;
        }
    }

    public class XMLKnoten
    {
        public string Name;
        public float Xpos;
        public float Zpos;

    public XMLKnoten() {

        }

    public XMLKnoten(float xpos, float zpos, string name)
        {
            this.Name = name;
            this.Xpos = xpos;
            this.Zpos = zpos;
        }
    }

    /// <summary>
    /// From and To are node indices; OvervieReader uses them to index KnotenL.
    /// </summary>
    public class XMLLine
    {
        public int From;

        public XMLLine() {

        }

    public int To;



        public XMLLine(int from, int to)
        {
            this.From = from;
            this.To = to;
        }
    }

#endregion
