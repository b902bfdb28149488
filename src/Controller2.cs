/*
 * Runs one level of a path-tracing puzzle. Start loads the level's settings from an XML resource,
 * and from then on this object follows the pointer as a trigger, recording which numbered node and
 * which line it touches. Each frame, Update advances the timer and highlights the lines open from
 * the current node. Once two distinct nodes are touched, Verfärben marks the line between them as
 * travelled, shifts the trailing list nachziehListe and calls schauenObVerloren to decide a win or
 * a loss. Nodes are GameObjects named by integers, and the line between two nodes is named larger
 * number first, as "5to2".
 */
using System.Collections.Generic;
using UnityEngine;

using System.IO;                         // System.IO makes file writing / reading easier
using System.Xml;                        // System.Xml adds the xml Component
using System.Xml.Serialization;


using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Start and the trigger handler need an AudioSource, a Rigidbody and a trigger collider on the
/// same GameObject.
/// </summary>
public class Controller2 : MonoBehaviour
{
    /// <summary>
    /// Stays true until the first node is touched after the waiting time.
    /// </summary>
    private bool erster = true;

    /// <summary>
    /// Stays true until a second node, different from the first, has been touched.
    /// </summary>
    private bool zweiter = true;

    /// <summary>
    /// Win, lost and the in-game canvases are switched on and off by schauenObVerloren; level18,
    /// level0 and level11 are shown only for level numbers 19, 0 and 11.
    /// </summary>
    public Canvas pause, settings, standard, Win, lost, level18, level0, level11;
    public Rigidbody controllerG;
    /// <summary>
    /// Holds nachziehlänge+1 node colliders with the newest at index 0; nodes in it cannot be
    /// chosen as the next step.
    /// </summary>
    public List<Collider> nachziehListe = new List<Collider>();
    /// <summary>
    /// One spawned follower per slot of nachziehListe; follower i is steered toward the node in
    /// slot i.
    /// </summary>
    public List<Rigidbody> nachziehListeR = new List<Rigidbody>();
    public Material black, blue, grey, white, lostNichtAbgefahren;

    /// <summary>
    /// node1 is the current node and node2 the latest candidate; line only stores the last non-node
    /// collider touched.
    /// </summary>
    private Collider node1, node2, line;
    private string vonZu;
    public static Collider knopf2;
    public static Collider knopf3;
    public static Collider knopf4;
    public static Collider knopf5;
    public Text great;
    public Text nachziehlängeT;
    //Wieviele "Knoten" werden in der Nachziehliste gespeichert
    public static int nachziehlänge;
    public int Knotenamount;
    public GameObject winanim;
    private Text levelt;
    /// <summary>
    /// Decremented once per travelled line; a value of 1 or less when no move is left means the
    /// level is won.
    /// </summary>
    public  static int linesAmount;
    public Text TimeT;

    /// <summary>
    /// Holds nachziehlänge connector objects; connector i spans followers i and i+1.
    /// </summary>
    public List<Rigidbody> Nachziehlinien = new List<Rigidbody>();
    /// <summary>
    /// Only the keys are read; a line counts as travelled once its name is a key.
    /// </summary>
    public Dictionary<string, int> LinesAbgefahren = new Dictionary<string, int>();
    public GameObject nachziehknopf;
    /// <summary>
    /// Gain that turns a follower's distance to its target into velocity.
    /// </summary>
    public float Geschwindigkeit;
    public static float time;

    public GameObject Nachziehlinie;
    /// <summary>
    /// Accumulates seconds until it passes waitingTime; until then OnTriggerEnter ignores every
    /// touch.
    /// </summary>
    float timeOver = 0;
    bool timeOverb = false;
    public  float waitingTime;
    public AudioClip gewonnen;
    public AudioClip verloren;

    private AudioSource audio;

    // Use this for initialization
    void Start()
    {
        audio = GetComponent<AudioSource>();

        // PlayerPrefs.GetInt returns 0 when the key is missing, so level 0 loads by default.
        int number = PlayerPrefs.GetInt("levelNumber");
        string levelname = "level" + number;
        // The resource name is "level" plus the number, e.g. 7 gives "level7"; a missing asset
        // makes textAssetData null and the next line throws.
        TextAsset textAssetData = Resources.Load(levelname) as TextAsset;
        StringReader sr = new StringReader(textAssetData.text);
        XmlSerializer serializer = new XmlSerializer(typeof(XmlLevel));
        XmlLevel xlevel = (XmlLevel)serializer.Deserialize(sr);

        // Must be set before the fillers below, because each sizes its list by nachziehlänge.
        nachziehlänge = xlevel.nachziehLänge;

        NachziehListeFüllenR();
        // Filling happens here once; later NachziehListeFüllenErster overwrites these slots in
        // place, so the slot count must already be nachziehlänge+1.
        NachziehListeFüllen(nachziehknopf.GetComponent<Collider>());
        
        time = 0;
        controllerG = GetComponent<Rigidbody>();
        nachziehLinienListeFüllen();

        Debug.Log(nachziehlänge);



        level18.enabled = false;
        level11.enabled = false;
        level0.enabled = false;

        // Stores the current level as the point to continue from.
        PlayerPrefs.SetInt("continue", PlayerPrefs.GetInt("levelNumber"));
        // Shows the slot count, which is one more than nachziehlänge.
        nachziehlängeT.text = (xlevel.nachziehLänge + 1).ToString();
        if (number == 0)
        {
            level0.enabled = true;
        }

        if (number == 19)
        {
            level18.enabled = true;
        }
        if (number == 11)
        {
            level11.enabled = true;
        }

    }

    /// <summary>
    /// Counts active GameObjects named "0" to "99"; callers loop up to Knotenamount+2, so node
    /// numbers beyond that range are never examined.
    /// </summary>
    public void knotenamountBestimmen()
    {
        Knotenamount = 0;
        for (int i = 0; i < 100; i++)
        {
            if (GameObject.Find(i + "") != null)
            {
                Knotenamount++;

            }
        }
    }



    /// <summary>
    /// Velocity grows with the x/z gap and has no y part; e.g. Geschwindigkeit 5, target x 3 and
    /// follower x 1 give an x velocity of 10, shrinking as the gap closes.
    /// </summary>
    public Vector3 calculateVelocity(Rigidbody k, Collider col)
    {
        GameObject o1 = GameObject.Find(col.name);

        float xVelocity = Geschwindigkeit * (o1.transform.position.x - k.transform.position.x);
        float zVelocity = Geschwindigkeit * (o1.transform.position.z - k.transform.position.z);

        return new Vector3(xVelocity, 0, zVelocity);
    }

    public void NachziehListeFüllen(Collider col)
    {

        // Runs nachziehlänge+1 times, counting down to 0 inclusive; nachziehlänge 2 appends three
        // entries.
        for (int i = nachziehlänge; i > -1; i--)
        {
            nachziehListe.Add(col);
        }
    }

    

    /// <summary>
    /// Overwrites every slot, so the whole trail starts on the first node touched.
    /// </summary>
    public void NachziehListeFüllenErster(Collider col)
    {
        for (int i = nachziehlänge; i > -1; i--)
        {
            nachziehListe[i] = col;
        }
    }

    public void NachziehListeFüllenR()
    {
        for (int i = nachziehlänge; i > -1; i--)
        {
            // Each slot gets its own copy of the nachziehknopf prefab as a follower.
            nachziehListeR.Add(Instantiate(nachziehknopf).GetComponent<Rigidbody>());
        }
    }

    public void ErsteVerbindungenFärben()
    {

        // Active only after the first node is chosen and before a second one is touched.
        if (zweiter == true && erster == false)
        {
            // This is the only caller of knotenamountBestimmen, so Knotenamount stays 0 until this
            // phase has run.
            knotenamountBestimmen();

            for (int i = 0; i < Knotenamount + 2; i++)
            {
                string nodename;
                // Builds the line name with the larger number first; node1 "3" and i 5 give
                // "5to3". int.Parse throws if a node name is not an integer.
                if (int.Parse(node1.name) > i)
                {
                    nodename = node1.name + "to" + i;
                }
                else
                {
                    nodename = i + "to" + node1.name;
                }
                if (GameObject.Find(nodename) != null)
                {
                    Renderer rend = GameObject.Find(nodename).GetComponent<Renderer>();
                    rend.material = grey;
                }
            }
        }
    }

    /// <summary>
    /// Counts the untravelled lines from node2 to nodes outside the blocked trail; zero means no
    /// move is left.
    /// </summary>
    public void schauenObVerloren()
    {
        int a = 0;

        // Verfärben calls this before shifting the trail, so slots 0 to nachziehlänge-1 checked
        // here are exactly those that remain after the shift.
        for (int i = 0; i < Knotenamount + 2; i++)
        {
            if (GleichNachziehListeInt(i) == false)
            {
                string nodename;
                if (int.Parse(node2.name) > i)
                {
                    nodename = node2.name + "to" + i.ToString();
                }
                else
                {
                    nodename = i.ToString() + "to" + node2.name;
                }
                if (GameObject.Find(nodename) != null && !LinesAbgefahren.ContainsKey(nodename))
                {
                    a++;
                }
            }
        }
        if (a == 0)
        {
            // linesAmount is decremented only after this call, so a value of 1 means the line just
            // travelled was the last one.
            if (linesAmount <= 1)
            {

                if(PlayerPrefs.GetInt("sounds") == 1)
                {
                    audio.PlayOneShot(gewonnen);

                }





                int levelnumber = PlayerPrefs.GetInt("levelNumber");
                levelnumber++;

                // Unlocks the next level, e.g. finishing level 4 sets "Lock5".
                PlayerPrefs.SetInt("Lock" + levelnumber, 1);

                settings.enabled = false;
                pause.enabled = false;
                standard.enabled = false;
                Win.enabled = true;
                level18.enabled = false;

                level0.enabled = false;
                lost.enabled = false;
                level11.enabled = false;

                // Truncates to one decimal: 12.37 becomes 123 and then 12.3.
                time = ((int)(time * 10)) / 10f;

                TimeT.text = "Your Time : " + time + " sec.";

                great.text = "Great!";
          
                // node1 already equals node2 here, so the animation plays at the final node.
                winanim.transform.position = node1.transform.position;

            
                
                winanim.GetComponent<Animation>().Play();

                PlayerPrefs.SetInt("continue", PlayerPrefs.GetInt("levelNumber") + 1);
            }
            else
            {
                if (PlayerPrefs.GetInt("sounds") == 1)
                {
                    audio.PlayOneShot(verloren);

                }

                // Highlights what was left undone before the lost canvas is shown.
                GetAllNichtabgefahrennLines();
                level18.enabled = false;
                level0.enabled = false;
                settings.enabled = false;
                pause.enabled = false;
                standard.enabled = false;
                Win.enabled = false;
                lost.enabled = true;
                level11.enabled = false;

                great.text = "Failed!";
                great.color = Color.red;
            }
        }
    }

    public void GetAllNichtabgefahrennLines()
    {
        for (int i = 0; i < Knotenamount + 2; i++)
        {
            for (int j = 0; j < Knotenamount + 2; j++)
            {
                string nodename;
                // Each pair is visited twice, once as (i,j) and once as (j,i); both produce the
                // same name, larger number first.
                if (i > j)
                {
                    nodename = i.ToString() + "to" + j.ToString();
                }
                else
                {
                    nodename = j.ToString() + "to" + i.ToString();
                }
                if (GameObject.Find(nodename) != null && !LinesAbgefahren.ContainsKey(nodename))
                {

                    GameObject.Find(nodename).GetComponent<Renderer>().material = lostNichtAbgefahren;
                }
            }
        }

        for (int i = 0; i < Knotenamount + 2; i++)
        {
            // Visited nodes were given the black material, so only nodes not reached get
            // recoloured.
            if (GameObject.Find(i + "") && GameObject.Find(i + "").GetComponent<Renderer>().sharedMaterial != black)
            {
                GameObject.Find(i + "").GetComponent<Renderer>().material = lostNichtAbgefahren;
            }
        }

    }





    void OnTriggerEnter(Collider col)
    {
        // Touches are ignored until waitingTime has elapsed since Start.
        if (timeOverb)
        {
            if (col.tag.Equals("Knopf"))
            {
                if (erster == true)
                {


                    NachziehListeFüllenErster(col);
                    node1 = col;
                    Renderer node1r = node1.GetComponent<Renderer>();
                    node1r.material = black;
                    node1r.GetComponent<Animation>().Play();
                    erster = false;



                }
                else
                {
                    // Touching the current node again does nothing.
                    if (node1.name.Equals(col.name))
                    {
                    }
                    else
                    {

                        if (zweiter == true)
                        {
                            zweiter = false;
                            node2 = col;
                        }
                        else
                        {
                            if (node2.name.Equals(col.name))
                            {
                            }
                            else
                            {
                                // Any other node replaces node2; Verfärben checks each frame
                                // whether the step is allowed.
                                node2 = col;
                            }
                        }
                    }
                }
            }
            else
            {
                line = col;
            }

        }
    }

    public void Verfärben()
    {
        if (erster == false && zweiter == false)
        {

            string node1name = node1.name;
            string node2name = node2.name;

            if (int.Parse(node1name) > int.Parse(node2name))
            {
                vonZu = node1name + "to" + node2name;
            }
            else
            {
                vonZu = node2name + "to" + node1name;
            }

            // The step needs an existing, untravelled line, and node2 must not be in any trail
            // slot.
            if (GameObject.Find(vonZu) != null && !LinesAbgefahren.ContainsKey(vonZu) && GleichNachziehListeString(node2.name)==false)
            {
                for(int i = 0; i < Knotenamount+2; i++)
                {
                    // Greys the lines now open from node2, skipping the blocked nodes.
                    if(GleichNachziehListeInt(i)==false)
                    {
                        string nodename;
                        if(int.Parse(node2.name) > i)
                        {
                            nodename = node2.name + "to" + i;

                        }
                        else
                        {
                            nodename = i + "to" + node2.name;
                        }

                        if(GameObject.Find(nodename) != null && !LinesAbgefahren.ContainsKey(nodename))
                        {
                            Renderer rend = GameObject.Find(nodename).GetComponent<Renderer>();
                           rend.material = grey;
                        }
                    }
                }

                // Resets every untravelled line at the old node to white, clearing the grey shown
                // for it earlier.
                for (int i = 0; i < Knotenamount+2; i++)
                {
                   
                        string nodename;
                        if (int.Parse(node1.name) > i)
                        {
                            nodename = node1.name + "to" + i;

                        }
                        else
                        {
                            nodename = i + "to" + node1.name;
                        }

                        if (GameObject.Find(nodename) != null  && !LinesAbgefahren.ContainsKey(nodename)) 
                        {
                            Renderer rend1 = GameObject.Find(nodename).GetComponent<Renderer>();
                            rend1.material = white;
                        }

                    
                }
                
                // After this node1 equals node2, so the next frame builds a name like "4to4",
                // finds nothing and waits for a new node.
                node1 = node2;
                // Recorded before the check, so the line just travelled does not count as an open
                // move.
                LinesAbgefahren.Add(vonZu, 0);

                schauenObVerloren();
                

                Renderer rend2 = node2.GetComponent<Renderer>();
                rend2.material = black;

                Renderer rend2s = node1.GetComponent<Renderer>();
                rend2s.material = black;
                rend2s.GetComponent<Animation>().Play();

                Renderer rendLine = GameObject.Find(vonZu).GetComponent<Renderer>();
                rendLine.material = black;

                // Shifting after the check puts node2 into slot 0 only once the outcome has been
                // decided.
                nachziehListeWeiterrücken();

                linesAmount--;
            }
        }
    }





    /// <summary>
    /// Scans only slots nachziehlänge-1 down to 0, leaving out the oldest slot; e.g. nachziehlänge
    /// 2 and list ["4","7","1"] check "4" and "7". With nachziehlänge 0 it always returns false.
    /// </summary>
    public bool GleichNachziehListeInt(int x)
    {
        bool gefunden = false;
        for(int i = nachziehlänge-1; i > -1; i--)
        {
            if (int.Parse(nachziehListe[i].name) == x)
            {
                gefunden = true;
            }
        }

        return gefunden;
    }

    //Wird in verfärben benötigt
    public bool GleichNachziehListeString(string x)
    {
        bool gefunden = false;
        // Unlike GleichNachziehListeInt, this also checks the oldest slot.
        for (int i = nachziehlänge; i > -1; i--)
        {
            if (x.Equals(nachziehListe[i].name))
            {
                gefunden = true;
            }
        }
        return gefunden;
    }

    public void nachziehListeWeiterrücken()
    {
        // Shifts each slot one place toward the end and drops the oldest; e.g. [a,b,c] becomes
        // [node2,a,b].
        for (int i = nachziehlänge; i > 0; i--)
        {
            nachziehListe[i] = nachziehListe[i - 1];
        }
        nachziehListe[0] = node2;
    }

    public void moveNachziehliste()
    {
        for(int i = nachziehlänge;i > -1; i--)
        {
            // Each follower is steered toward the node in the same slot, so the chain trails the
            // path taken.
            nachziehListeR[i].velocity = calculateVelocity(nachziehListeR[i], nachziehListe[i]);
        }
    }

    public void nachziehLinienListeFüllen()
    {
        // Makes nachziehlänge connectors, one fewer than the followers.
        for (int i = nachziehlänge - 1; i > -1; i--)
        {
            Nachziehlinien.Add(Instantiate(Nachziehlinie).GetComponent<Rigidbody>());
        }
    }


    /// <summary>
    /// Returns the x/z midpoint with y set to 0; e.g. x1 1 and x2 5 give 1 + 2 = 3.
    /// </summary>
    public static Vector3 calculatePositionGameobject(float x1, float x2, float z1, float z2)
    {
        float z = 0;
        float x = 0.5f * (System.Math.Abs(x1 - x2));
        z = 0.5f * (System.Math.Abs(z1 - z2));

        float zf, xf;
        if (x1 > x2)
        {
            xf = x2 + x;
        }
        else
        {
            xf = x1 + x;
        }
        if (z1 > z2)
        {
            zf = z2 + z;
        }
        else
        {
            zf = z1 + z;
        }
        return new Vector3(xf, 0, zf);
    }

    //Methode fürs bewegen den Nachziehlinie

    public void nachziehLinienBewegen()
    {
        for(int i = nachziehlänge-1;i > -1; i--)
        {
            // Places the connector halfway between followers i+1 and i.
            Nachziehlinien[i].transform.position = calculatePositionGameobject(nachziehListeR[i + 1].transform.position.x, nachziehListeR[i].transform.position.x, nachziehListeR[i + 1].transform.position.z, nachziehListeR[i].transform.position.z);

            // Atan2(dx, dz) in degrees gives the yaw of the segment, and the extra 90 turns the
            // connector's local x axis along it; dx 0 and dz 1 give 90.
            Nachziehlinien[i].transform.rotation = Quaternion.Euler(0f, (float)(System.Math.Atan2(nachziehListeR[i + 1].transform.position.x - nachziehListeR[i].transform.position.x, nachziehListeR[i + 1].transform.position.z - nachziehListeR[i].transform.position.z)*360)/((float) (2*System.Math.PI)) + 90, 0f);
            

            // Stretches x to the segment length, e.g. dx 3 and dz 4 give 5; y and z keep their
            // scale.
            Nachziehlinien[i].transform.localScale = new Vector3((float)System.Math.Sqrt((Mathf.Pow(nachziehListeR[i + 1].transform.position.x - nachziehListeR[i].transform.position.x, 2) + Mathf.Pow(nachziehListeR[i + 1].transform.position.z - nachziehListeR[i].transform.position.z, 2))), (Nachziehlinien[i].transform.localScale.y), Nachziehlinien[i].transform.localScale.z);

        }

    }









    // Update is called once per frame
    void Update()
    {
       

        // Connectors are placed from the followers' current positions before their velocities are
        // updated.
        nachziehLinienBewegen();

        moveNachziehliste();



        time += Time.deltaTime;
        // Runs before Verfärben so the first-phase greying happens only while no second node
        // exists.
        ErsteVerbindungenFärben();
        Verfärben();

        if (Input.anyKey)
        {
            // While any key or button is held, the controller goes under the pointer at a distance
            // from the camera equal to the camera's height.
            controllerG.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.y));
        }
        else
        {
            // With nothing held, it is parked at the world point under the screen's bottom-left
            // corner.
            controllerG.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(0f, 0f, Camera.main.transform.position.y));
        }



        timeOver += Time.deltaTime;
        if (timeOver > waitingTime)
        {
            timeOverb= true;
        }
    }

}
