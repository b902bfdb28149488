/*
 * Runs one level of a trace-every-line puzzle: a trigger collider that follows the mouse picks a
 * start node, then each further node, and a move is committed when the current node and the newly
 * touched node are joined by an untraveled line. Lines are looked up by GameObject name "AtoB"
 * with the larger node index first, so node names must parse as integers. Update drives it all
 * each frame: the timer, greying of lines before the second node, then Verfärben, which records
 * the line in LinesAbgefahren and calls schauenObVerloren to show the win or lost canvas once the
 * current node has no untraveled line left.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Xml.Serialization;
using UnityEngine.UI;
using System;
using UnityEngine;

public class Controller : MonoBehaviour {
    public Canvas pause;
    public Canvas settings;
    public Canvas standard;
    public Canvas Win;
    public Canvas lost;
    public Rigidbody controllerG;
    public Material black;
    public Material grey;
    public Material white;
    public Material lostNichtAbgefahren;
    /// <summary>
    /// node1 is the node the player currently stands on; node2 is the most recently touched other
    /// node, the target of the next move.
    /// </summary>
    Collider node1;
    Collider node2;
    Collider line;
    /// <summary>
    /// erster stays true until the first node is touched and zweiter until a second, different node
    /// is; Verfärben acts only when both are false.
    /// </summary>
    private bool erster = true;
    private bool zweiter = true;
    private string vonZu;
    /// <summary>
    /// Keys are names of lines already traveled; only presence is checked, and this class only adds
    /// 0 as a value.
    /// </summary>
    public Dictionary<string, int> LinesAbgefahren = new Dictionary<string, int>();
    public Text great;
    public int Knotenamount;
    public GameObject winanim;
    public static int linesAmount;
    public Text TimeT;
    /// <summary>
    /// Seconds since Start, added to in Update and cut to tenths when the level is won.
    /// </summary>
    public static float time;
    
    // Use this for initialization
    void Start () {
        time = 0;
        controllerG = GetComponent<Rigidbody>();
	}

    /// <summary>
    /// Between the first and second touch, greys every existing line at node1 to show the possible
    /// first moves; for node1 "3", i = 1 gives "3to1" and i = 5 gives "5to3", and names with no
    /// object are skipped.
    /// </summary>
    public void ErsteVerbindungenFärben() {
        if (zweiter && !erster)
        {
            for (int i = 0; i < (Knotenamount + 2); i++)
            {
                string vonZu;
                if (int.Parse(node1.name) > i) { vonZu = (node1.name) + "to" + i; }
                else { vonZu = i + "to" + (node1.name); }
                if (GameObject.Find(vonZu) != null)
                {
                    Renderer n = GameObject.Find(vonZu).GetComponent<Renderer>();
                    n.material = grey;
                }
            }
        }
    }

    /// <summary>
    /// Counts untraveled lines at node2; Verfärben has already set node1 to node2 and added the new
    /// line, so zero means the player is stuck at the node just reached.
    /// </summary>
    public void schauenObVerloren() {
        int i = 0;
        for (int i2 = 0; i2 < Knotenamount + 2; i2++)
                {
                    string vonZu;
                    if (int.Parse(node2.name) > i2) { vonZu = (node2.name) + "to" + i2; }
                    else { vonZu = i2 + "to" + (node2.name); }
                    if (GameObject.Find(vonZu) != null)
                    {
                        if (!LinesAbgefahren.ContainsKey(vonZu))
                        {
                            i++;
                        }
                    }
                }
                
                

        if (i == 0) {
            // linesAmount is reduced only after this check, so a value of 1 or less means the
            // move just made used the last line.
            if (linesAmount <= 1)
            {
                int key = PlayerPrefs.GetInt("levelNumber");
                key += 1;
                // Unlocks the next level: finishing level 4 sets "Lock5" to 1, which the level map
                // and the level info box read.
                PlayerPrefs.SetInt("Lock" + key, 1);
                settings.enabled = false;
                pause.enabled = false;
                standard.enabled = false;
                Win.enabled = true;
                lost.enabled = false;
                // Truncates the time to tenths, e.g. 12.37 becomes 123 and then 12.3.
                int a = (int)(time * 10f);
                time = a / 10f;
                TimeT.text = "Your Time : " + time + " sec.";
                great.text = "Great!";
                // node1 already equals node2 here, so the animation plays at the node just
                // reached.
                winanim.transform.position = node1.transform.position;
                winanim.GetComponent<Animation>().Play();
            }
            else {
                GetAllNichtabgefahrennLines();
                settings.enabled = false;
                pause.enabled = false;
                standard.enabled = false;
                Win.enabled = false;
                lost.enabled = true;
                great.text = "Failed!";
                great.color = Color.red;
            }
        }
    }

    /// <summary>
    /// Paints every untraveled line, and every node whose shared material is not black, with
    /// lostNichtAbgefahren; visited nodes were set to black, so the unvisited ones stand out.
    /// </summary>
    public void GetAllNichtabgefahrennLines()
    {
        for (int i = 0; i < Knotenamount + 2 ; i++)
        {
            for (int i2 = 0; i2 < Knotenamount + 2; i2++)
            {
                
                string vonZu;
                if (i > i2) {
                    vonZu = i + "to" + i2;
                }
                else {
                    vonZu = i2 + "to" + i;
                }
                if (GameObject.Find(vonZu) != null) {
                    if (!LinesAbgefahren.ContainsKey(vonZu))
                    {
                        Renderer n = GameObject.Find(vonZu).GetComponent<Renderer>();
                        n.material = lostNichtAbgefahren;
                    }
                }
            }
        }

        for (int i2 = 0; i2 < Knotenamount + 2; i2++)
        {
            if (GameObject.Find(i2.ToString()) && GameObject.Find(i2.ToString()).GetComponent<Renderer>().sharedMaterial != black)
            {
                GameObject.Find(i2.ToString()).GetComponent<Renderer>().material = lostNichtAbgefahren;
            }
        }

    }

    /// <summary>
    /// The first Knopf touched becomes the start node; later touches of a node other than node1
    /// replace node2, so the last node touched wins. Any other collider is stored in line.
    /// </summary>
    void OnTriggerEnter(Collider col) {
        if (col.tag.Equals("Knopf"))
        {
            
            if (erster)
            { node1 = col;
                Renderer n1 = node1.GetComponent<Renderer>();
                n1.material = black;
                n1.GetComponent<Animation>().Play();
                erster = false;
            }

            else {
                if (!node1.name.Equals(col.name))
                {
                    if (zweiter)
                    {
                        zweiter = false;
                        node2 = col;
                    }
                    else {
                        if (!node2.name.Equals(col.name))
                        {
                            node2 = col;
                        }
                    }
                }
            }
        }
        else { line = col; }
    }

    /// <summary>
    /// Commits a move from node1 to node2 only when the line between them exists and is untraveled;
    /// after a move both refer to the same node, so the name looked up pairs a node with itself
    /// until another node is touched.
    /// </summary>
    public void Verfärben() {
        if (!erster && !zweiter)
        {
            string node1Name = node1.name;
            string node2Name = node2.name;

            if (int.Parse(node1Name) > int.Parse(node2Name))
            {
                vonZu = node1Name + "to" + node2Name;
            }
            else { vonZu = node2Name + "to" + node1Name; }

            if (GameObject.Find(vonZu) != null) {
                if (!LinesAbgefahren.ContainsKey(vonZu)) {
                    // Greys node2's untraveled lines as the next options, then whitens node1's;
                    // the line being traveled is in both sets and ends white until it is set black
                    // below.
                    for (int i2 = 0; i2 < (Knotenamount + 2); i2++)
                    {
                        string vonZu1;
                        if (int.Parse(node2.name) > i2) { vonZu1 = (node2.name) + "to" + i2; }
                        else { vonZu1 = i2 + "to" + (node2.name); }
                        if (GameObject.Find(vonZu1) != null)
                        {
                            if (!LinesAbgefahren.ContainsKey(vonZu1))
                            {
                                Renderer n = GameObject.Find(vonZu1).GetComponent<Renderer>();
                                n.material = grey;
                            }
                        }
                    }

                    for (int i2 = 0; i2 < (Knotenamount + 2); i2++)
                    {
                        string vonZu2;
                        if (int.Parse(node1.name) > i2) { vonZu2 = (node1.name) + "to" + i2; }
                        else { vonZu2 = i2 + "to" + (node1.name); }
                        if (GameObject.Find(vonZu2) != null)
                        {
                            if (!LinesAbgefahren.ContainsKey(vonZu2))
                            {
                                Renderer n = GameObject.Find(vonZu2).GetComponent<Renderer>();
                                n.material = white;
                            }
                        }
                    }
                    node1 = node2;
                    // Added before schauenObVerloren so the line just traveled is not counted as
                    // still open.
                    LinesAbgefahren.Add(vonZu, 0);
                    schauenObVerloren();
                    // Takes the move off the remaining line count after the win or loss check.
                    linesAmount--;
                    // node1 and node2 are the same node here, so both renderers belong to the node
                    // just reached.
                    Renderer n1 = node2.GetComponent<Renderer>();
                    n1.material = black;
                    Renderer n2 = node1.GetComponent<Renderer>();
                    n2.material = black;
                    n2.GetComponent<Animation>().Play();
                    Renderer n6 = GameObject.Find(vonZu).GetComponent<Renderer>();
                    n6.material = black;
                }
            }

            
        }
    }
    
    // Update is called once per frame
    void Update () {
        // Moves are judged on the nodes touched so far before the collider is moved to the mouse
        // for this frame, using the camera's height as the depth.
        time += Time.deltaTime;
        ErsteVerbindungenFärben();
        Verfärben();
        controllerG.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.y));

    }
}
