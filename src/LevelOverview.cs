/*
 * Lays out a random level map: for each of levelAmount levels it places a numbered node pair at a
 * random x and at a z further along than the last, joined to the previous node by a stretched line
 * object. Pressing "s" writes the nodes and the chain of lines to an XML file through XmlLevel.
 */
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

public class LevelOverview : MonoBehaviour {
    public GameObject number;
    public GameObject blackCircle;
    public GameObject whiteCircle;
    public GameObject Line;
    public int levelAmount;
    /// <summary>
    /// Previous node position; starting at the origin makes node 0's line run from the origin.
    /// </summary>
    private Vector3 lastPos;
    public float width;
    private float lastZ;
    public float minHeight;
    public float maxhHeight;
    private float xpos;
    public float xmindestAbstand;

    List<XMLKnoten> lK = new List<XMLKnoten>();
    List<XMLLine> lL = new List<XMLLine>();

    // Use this for initialization
    void Start () {
        System.Random r = new System.Random();

        lastPos = new Vector3(0, 0, 0);
        for (int i = 0; i < levelAmount; i++)
        {
            GameObject k = Instantiate(blackCircle);
            GameObject kw = Instantiate(whiteCircle);
            GameObject l = Instantiate(Line);
            GameObject num = Instantiate(number);

            bool b=false;
            // Draws x values in [0, width) until one lies more than xmindestAbstand from the
            // previous x; with previous x 4 and a distance of 3, only values below 1 or above 7
            // are kept.
            while (!b) {
                float randX = ((float)r.NextDouble() * width);
                if (randX > (xpos + xmindestAbstand) || randX < (xpos - xmindestAbstand)) {
                    xpos = randX;
                    b = true;
                }
            }

            // Each node lies between minHeight and maxhHeight further along z than the one before.
            k.transform.position = new Vector3(xpos, 0, lastZ + (float)r.NextDouble() * (maxhHeight - minHeight) + minHeight);
            lastZ = k.transform.position.z;
            kw.transform.position = k.transform.position;
            num.transform.position = kw.transform.position;
            TextMesh t = num.GetComponent<TextMesh>();
            t.text = (i + 1).ToString();


            Rigidbody lr = l.GetComponent<Rigidbody>();
            // The atan2(dx, dz) angle in degrees plus 90 turns the line along the segment, and its
            // x scale is set to the segment length.
            lr.transform.rotation = Quaternion.Euler(0, (float)Math.Atan2(lastPos.x - k.transform.position.x, (lastPos.z - k.transform.position.z)) * 360 / (Mathf.PI * 2) + 90, 0);
            lr.transform.localScale = new Vector3((float)Math.Sqrt(Mathf.Pow(lastPos.x - k.transform.position.x, 2) + Mathf.Pow(lastPos.z - k.transform.position.z, 2)), lr.transform.localScale.y, lr.transform.localScale.z);
            lr.transform.position = LCreator.calculatePositionGameobject(lastPos.x, k.transform.position.x, lastPos.z, k.transform.position.z);


            lastPos = k.transform.position;
            // Nodes are saved under their index although the label shows index + 1; each node
            // after the first gets a line from its predecessor.
            lK.Add(new XMLKnoten(k.transform.position.x, k.transform.position.z, i.ToString()));
            if (i != 0)
            {
                lL.Add(new XMLLine(i-1, i));
            }
        }

    }

    void save() {
        if (Input.GetKeyDown("s"))
        {
            XmlLevel l = new XmlLevel(lK, lL, 1, "sceneOverview");
            StreamWriter sw = new StreamWriter("D:\\Projekte\\ProjectX\\ProjektX2(wegen Nachziehliste)\\Assets\\Scripts\\Resources\\levelOverview.xml");
            XmlSerializer serializer = new XmlSerializer(typeof(XmlLevel));
            serializer.Serialize(sw, l);
            sw.Close();
        }
    }
	
	// Update is called once per frame
	void Update () {
        save();
	}
}
