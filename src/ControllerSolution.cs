/*
 * Runs a level in which the player moves a pointer-driven controller over numbered nodes to trace
 * the level's lines in a fixed order. Start reads the level XML, builds a trail of follower bodies
 * and connector segments, and lights the first required line. OnTriggerEnter records touched nodes
 * in node1 and node2. On each Update, Verfärben decides whether a step counts; if it does, it
 * marks the line as traveled, shifts the trail and advances linienIndex. After each accepted step,
 * schauenObVerloren shows the win or lost canvas when no untraveled line leads on from the new
 * node. Objects are found by name: nodes by integer id, and lines with the larger id first, such
 * as "3to1".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ControllerSolution : MonoBehaviour
{
    public Canvas pause;
    public Canvas settings;
    public Canvas standard;
    public Canvas Win;
    public Canvas lost;
    public Rigidbody controllerG;
    public Material black;
    public Material blue;
    public Material grey;
    public Material shining;
    public Material gold;
    public Material white;
    public Material lostNichtAbgefahren;

    private Collider node1;
    private Collider node2;
    private Collider line;
    /// <summary>
    /// erster stays true until the first node is accepted, and zweiter stays true until a second,
    /// different node is touched; Verfärben acts only when both are false.
    /// </summary>
    private bool erster = true;
    private bool zweiter = true;
    private string vonZu;
    static public Collider knopf2;
    static public Collider knopf3;
    static public Collider knopf4;
    static public Collider knopf5;

    /// <summary>
    /// Trail of visited node colliders, newest at index 0, with nachziehlänge + 1 slots; follower i
    /// in nachziehListeR steers toward entry i.
    /// </summary>
    public List<Collider> nachziehListe = new List<Collider>();
    public List<Rigidbody> nachziehListeR = new List<Rigidbody>();
    /// <summary>
    /// One segment for each neighbouring pair of followers, so this list holds one entry fewer than
    /// nachziehListeR.
    /// </summary>
    public List<Rigidbody> Nachziehlinien = new List<Rigidbody>();
    /// <summary>
    /// Names of traveled lines; only the keys matter and every value is 0, and Verfärben checks
    /// ContainsKey before each Add so a name is never added twice.
    /// </summary>
    public Dictionary<string, int> LinesAbgefahren = new Dictionary<string, int>();

    public Text great;
    /// <summary>
    /// Trail length from the level file; the follower and trail lists hold nachziehlänge + 1
    /// entries.
    /// </summary>
    static public int nachziehlänge;
    public int Knotenamount;
    public GameObject winanim;
    private Text levelt;
    public AudioClip verloren;
    private AudioSource audio;

    private bool ersterGesetzt = false;
    /// <summary>
    /// Decremented once per accepted step, after schauenObVerloren has read it, so a value of 1
    /// there means the step just taken was the last one.
    /// </summary>
    static public int linesAmount;
    public Text TimeT;
    public GameObject nachziehknopf;

    public float Geschwindigkeit;

    /// <summary>
    /// Seconds since Start, accumulated every frame, even before the first node is touched.
    /// </summary>
    static public float time;
    public GameObject Nachziehlinie;
    public GameObject arrow;
    /// <summary>
    /// Index into level.LineL of the line the player must travel next; it equals LineL.Count once
    /// all lines are done.
    /// </summary>
    private int linienIndex;
    private XmlLevel level;
    /// <summary>
    /// Node where the previously required line ended, starting at 0, so arrowBewegen can point the
    /// arrow away from it.
    /// </summary>
    private int zulestzt;

    // Use this for initialization
    void Start()
    {
        audio = gameObject.GetComponent<AudioSource>();
        // The level number picks the resource named "level" plus that number; for example, 4 loads
        // "level4".
        int levelnumber = PlayerPrefs.GetInt("levelNumber");

        string filename = "level" + levelnumber;
        TextAsset xmlText = Resources.Load(filename) as TextAsset;
        StringReader reader = new StringReader(xmlText.text);
        XmlSerializer serializer = new XmlSerializer(typeof(XmlLevel));
        level = (XmlLevel)serializer.Deserialize(reader);

        nachziehlänge = level.nachziehLänge;
        // Both trail lists get nachziehlänge + 1 entries here, all holding the nachziehknopf
        // collider until the first node is touched and NachziehListeFüllenErster overwrites every
        // slot.
        NachziehListeFüllenR();
        NachziehListeFüllen(nachziehknopf.GetComponent<Collider>());

        time = 0;
        controllerG = GetComponent<Rigidbody>();
        nachziehLinienListeFüllen();

        // Line objects are named with the larger id first, so the first required line is looked up
        // as "3to1" whether the file lists it as 3 to 1 or as 1 to 3.
        if (level.LineL[0].From > level.LineL[0].To)
        {

            string to = (level.LineL[0].From + "to" + level.LineL[0].To);
            GameObject.Find(to).GetComponent<Renderer>().material = shining;
        }
        else
        {

            string to2 = (level.LineL[0].To + "to" + level.LineL[0].From);
            GameObject.Find(to2).GetComponent<Renderer>().material = shining;
        }

        // linienIndex and zulestzt are both 0 here, so the first arrow points away from node 0
        // when the first line touches it.
        arrowBewegen();
    }

    /// <summary>
    /// Only objects named "0" to "99" are counted; the loops that use this count check ids 0 to
    /// Knotenamount + 1.
    /// </summary>
    public void knotenamountBestimmen()
    {
        Knotenamount = 0;
        for (int i = 0; i < 100; i++)
        {
            if (GameObject.Find(i.ToString()) != null)
            {
                Knotenamount++;
            }
        }
    }

    /// <summary>
    /// The velocity is the horizontal offset to the target node times Geschwindigkeit, so bodies
    /// slow down as they close in; with Geschwindigkeit 5 and the node 2 units away on x, the x
    /// velocity is 10.
    /// </summary>
    public Vector3 calculateVelocity(Rigidbody r, Collider col)
    {
        GameObject nachzielehat = GameObject.Find(col.name);

        float x = Geschwindigkeit * (nachzielehat.transform.position.x - r.transform.position.x);
        float z = Geschwindigkeit * (nachzielehat.transform.position.z - r.transform.position.z);
        Vector3 newVelocity = new Vector3(x, 0, z);
        return newVelocity;
    }

    public void NachziehListeFüllen(Collider col)
    {
        // Counts down from nachziehlänge to 0, so nachziehlänge + 1 entries are added; a length of
        // 2 adds 3.
        for (int i = nachziehlänge; i > -1; i--)
        {
            nachziehListe.Add(col);
        }
    }

    /// <summary>
    /// Overwrites the existing slots 0 to nachziehlänge with the starting node, so
    /// NachziehListeFüllen must already have filled the list.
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
            nachziehListeR.Add(Instantiate(nachziehknopf).GetComponent<Rigidbody>());
        }
    }

    /// <summary>
    /// Runs only after the first node is accepted and before a second one is set, and it refreshes
    /// Knotenamount, which the id loops in schauenObVerloren and Verfärben rely on.
    /// </summary>
    public void ErsteVerbindungenFärben()
    {

        if (zweiter == true && erster == false)
        {
            knotenamountBestimmen();
            for (int i = 0; i < Knotenamount + 2; i++)
            {
                string vonZuGrey;

                // Builds the name of the possible line between node1 and id i, with the larger id
                // first.
                if (int.Parse(node1.name) > i)
                {
                    vonZuGrey = (node1.name).ToString() + "to" + i;
                }
                else
                {
                    vonZuGrey = (i).ToString() + "to" + node1.name;
                }

                if (GameObject.Find(vonZuGrey) != null)
                {
                    Renderer r1 = GameObject.Find(vonZuGrey).GetComponent<Renderer>();
                }
            }
        }
    }

    /// <summary>
    /// Counts the untraveled lines from node2 to nodes that are not in the trail; if there are
    /// none, the run ends as a win or a loss.
    /// </summary>
    public void schauenObVerloren()
    {
        int counter = 0;
        for (int i = 0; i < Knotenamount + 2; i++)
        {
            // Ids found in the trail are skipped, so lines back to recently visited nodes do not
            // count as open moves.
            if (!GleichNachziehListeInt(i))
            {
                string vonZuGrey;

                if (int.Parse(node2.name) > i)
                {
                    vonZuGrey = (node2.name) + "to" + i;
                }
                else
                {
                    vonZuGrey = (i).ToString() + "to" + node2.name;
                }

                if (GameObject.Find(vonZuGrey) != null && !LinesAbgefahren.ContainsKey(vonZuGrey))
                {
                    counter++;
                }
            }
        }
        if (counter == 0)
        {
            // linesAmount still includes the step just taken, so 1 or less means every line has
            // been traveled and the run is won; otherwise the player is stuck with lines left.
            if (linesAmount <= 1)
            {
                if (PlayerPrefs.GetInt("sounds") == 1)
                {
                    audio.PlayOneShot(verloren);
                }
                int currentLevel = PlayerPrefs.GetInt("levelNumber");
                currentLevel++;
                // Unlocks the next level by key, so finishing level 4 sets "Lock5" to 1.
                PlayerPrefs.SetInt("Lock" + currentLevel, 1);
                settings.enabled = false;
                pause.enabled = false;
                standard.enabled = false;
                Win.enabled = true;
                lost.enabled = false;
                // Truncates the time to one decimal: 12.37 seconds becomes 123 and then 12.3.
                int i = (int)(time * 10);
                time = i / 10f;
                TimeT.text = "Your Time : " + time + " sec.";
                great.text = "Great!";
                // continue is set to the next level, which StartS.ContinuePressed copies into
                // levelNumber.
                PlayerPrefs.SetInt("continue", ((PlayerPrefs.GetInt("levelNumber")) + 1));
                winanim.transform.position = node1.transform.position;
                winanim.GetComponent<Animation>().Play();
            }
            else
            {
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
    /// Marks every existing untraveled line, and then every node not yet turned black, with the
    /// lostNichtAbgefahren material.
    /// </summary>
    public void GetAllNichtabgefahrennLines()
    {
        for (int i = 0; i < Knotenamount + 2; i++)
        {
            for (int j = 0; j < Knotenamount + 2; j++)
            {
                string vonZuGrey;

                // Each unordered pair is visited twice, as (i,j) and (j,i), and both give the same
                // larger-first name; i equal to j gives a name such as "2to2".
                if (i > j)
                {
                    vonZuGrey = (i).ToString() + "to" + (j).ToString();
                }
                else
                {
                    vonZuGrey = (j).ToString() + "to" + i.ToString(); ;
                }

                if (GameObject.Find(vonZuGrey) != null && !LinesAbgefahren.ContainsKey(vonZuGrey))
                {
                    GameObject.Find(vonZuGrey).GetComponent<Renderer>().material = lostNichtAbgefahren;
                }
            }
        }
        for (int j = 0; j < Knotenamount + 2; j++)
        {

            // Nodes are compared by sharedMaterial against black, the material every accepted node
            // receives.
            if (GameObject.Find(j.ToString()) && GameObject.Find(j.ToString()).GetComponent<Renderer>().sharedMaterial != black)
            {
                GameObject.Find(j.ToString()).GetComponent<Renderer>().material = lostNichtAbgefahren;
            }
        }
    }

    /// <summary>
    /// Until a node named 0 is touched, every other contact is ignored, and after that the flag
    /// stays true; collider names are parsed with int.Parse, which throws on names that are not
    /// numeric.
    /// </summary>
    void OnTriggerEnter(Collider col)
    {
        if (ersterGesetzt || int.Parse(col.name) == 0)
        {
            ersterGesetzt = true;
            Debug.Log(col.name + "and" + level.LineL[linienIndex].From + "and" + level.LineL[linienIndex].To);
            // Only the two endpoints of the current required line are accepted; any other contact
            // is stored in line.
            if (int.Parse(col.name) == level.LineL[linienIndex].From || int.Parse(col.name) == level.LineL[linienIndex].To)
            {
                Debug.Log("asdf");
                // The first accepted node fills the whole trail and becomes node1.
                if (erster == true)
                {
                    NachziehListeFüllenErster(col);
                    node1 = col;
                    Renderer r1 = node1.GetComponent<Renderer>();
                    r1.material = black;
                    r1.GetComponent<Animation>().Play();
                    erster = false;
                }
                else
                {
                    // Touching node1 again changes nothing; a different node becomes node2, and
                    // Verfärben decides on the next Update whether the step counts.
                    if (!node1.name.Equals(col.name))
                    {
                        if (zweiter == true)
                        {
                            zweiter = false;
                            node2 = col;
                        }
                        else
                        {
                            if (!node2.name.Equals(col.name))
                            {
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
            string node1Name = node1.name;
            string node2Name = node2.name;
            // The line name puts the larger id first, so node1 2 and node2 5 give "5to2".
            if (int.Parse(node1Name) > int.Parse(node2Name))
            {
                vonZu = node1Name + "to" + node2Name;
            }
            else
            {
                vonZu = node2Name + "to" + node1Name;
            }
            // The step counts only if the line exists, has not been traveled and node2 is not in
            // the trail; after a step node2 sits at trail index 0, so this test fails until a new
            // node2 is touched and the same step is not counted twice.
            if (GameObject.Find(vonZu) != null && !LinesAbgefahren.ContainsKey(vonZu) && !GleichNachziehListeString(node2.name))
            {
                for (int i = 0; i < Knotenamount + 2; i++)
                {
                    if (!GleichNachziehListeInt(i))
                    {
                        string vonZuGrey;

                        if (int.Parse(node2.name) > i)
                        {
                            vonZuGrey = (node2.name).ToString() + "to" + i;
                        }
                        else
                        {
                            vonZuGrey = (i).ToString() + "to" + node2.name;
                        }

                        if (GameObject.Find(vonZuGrey) != null && !LinesAbgefahren.ContainsKey(vonZuGrey))
                        {
                            Renderer r1 = GameObject.Find(vonZuGrey).GetComponent<Renderer>();
                        }
                    }
                }
                // Every untraveled line at the node being left is reset to white; Update reapplies
                // the highlight on the required line each frame.
                for (int i = 0; i < Knotenamount + 2; i++)
                {
                    string vonZuGrey2;

                    if (int.Parse(node1.name) > i)
                    {
                        vonZuGrey2 = (node1.name) + "to" + i;
                    }
                    else
                    {
                        vonZuGrey2 = (i) + "to" + node1.name;
                    }

                    if (GameObject.Find(vonZuGrey2) != null && !LinesAbgefahren.ContainsKey(vonZuGrey2))
                    {
                        Renderer r2 = GameObject.Find(vonZuGrey2).GetComponent<Renderer>();
                        r2.material = white;
                    }
                }
                // From here node1 and node2 are the same collider, so r and r4 below refer to one
                // renderer, and the animation plays on the newly reached node.
                node1 = node2;
                LinesAbgefahren.Add(vonZu, 0);
                // Must run before linesAmount is decremented at the end, because it reads the
                // count including this step.
                schauenObVerloren();
                // The next required line is picked only after the end check and before the arrow
                // is moved; after the last line there is none.
                linienIndex++;
                if (linienIndex < level.LineL.Count)
                {
                    arrowBewegen();
                }
                Renderer r = node2.GetComponent<Renderer>();
                r.material = black;
                Renderer r4 = node1.GetComponent<Renderer>();
                r4.material = black;
                r4.GetComponent<Animation>().Play();
                Renderer r3 = GameObject.Find(vonZu).GetComponent<Renderer>();
                r3.material = black;
                // Shifts the trail so node2 becomes index 0 and the oldest entry drops off.
                nachziehListeWeiterrücken();
                linesAmount--;
            }
        }
    }
    /// <summary>
    /// Checks slots nachziehlänge - 1 down to 0, leaving out the oldest slot, whereas
    /// GleichNachziehListeString checks all nachziehlänge + 1; it is only reached after
    /// NachziehListeFüllenErster, so every name parses as an integer.
    /// </summary>
    public bool GleichNachziehListeInt(int x)
    {
        bool gefunden = false;
        for (int i = nachziehlänge - 1; i > -1; i--)
        {
            if (int.Parse(nachziehListe[i].name) == x)
            {
                gefunden = true;
            }
        }
        return gefunden;
    }
    public bool GleichNachziehListeString(string x)
    {
        bool gefunden = false;
        for (int i = nachziehlänge; i > -1; i--)
        {
            if (x.Equals(nachziehListe[i].name))
            {
                gefunden = true;
            }
        }
        return gefunden;
    }
    /// <summary>
    /// With nachziehlänge 2, the trail [A,A,A] becomes [B,A,A] after reaching B, and then [C,B,A]
    /// after reaching C.
    /// </summary>
    public void nachziehListeWeiterrücken()
    {
        for (int i = nachziehlänge; i > 0; i--)
        {
            nachziehListe[i] = nachziehListe[i - 1];
        }
        nachziehListe[0] = node2;
    }
    /// <summary>
    /// Follower i is steered toward trail node i, so follower 0 chases the newest node and the
    /// others lag behind along the path.
    /// </summary>
    public void moveNachziehliste()
    {
        for (int i = nachziehlänge; i > -1; i--)
        {
            nachziehListeR[i].velocity = calculateVelocity(nachziehListeR[i], nachziehListe[i]);
        }
    }

    /// <summary>
    /// Adds nachziehlänge segments, one for each pair of followers i and i+1.
    /// </summary>
    public void nachziehLinienListeFüllen()
    {
        for (int i = nachziehlänge - 1; i > -1; i--)
        {
            Nachziehlinien.Add(Instantiate(Nachziehlinie).GetComponent<Rigidbody>());
        }
    }

    /// <summary>
    /// Returns the midpoint of two points on the xz plane with y set to 0, as the smaller
    /// coordinate plus half the gap; x1 4 and x2 2 give 2 + 1 = 3.
    /// </summary>
    static public Vector3 calculatePositionGameobject(float x1, float x2, float z1, float z2)
    {
        float lengthz;

        float dx = 0.5f * Math.Abs(x1 - x2);
        lengthz = 0.5f * Math.Abs(z1 - z2);

        float x, z;
        if (x1 > x2)
        {
            x = x2 + dx;
        }
        else
        {
            x = x1 + dx;
        }
        if (z1 > z2)
        {
            z = z2 + lengthz;
        }
        else
        {
            z = z1 + lengthz;
        }
        Vector3 position = new Vector3(x, 0, z);
        return position;
    }

    public void nachziehLinienBewegen()
    {

        for (int i = nachziehlänge - 1; i > -1; i--)
        {
            // Each segment is centered between followers i+1 and i, rotated by the atan2 of the x
            // and z offsets in degrees plus 90, and stretched along x to their distance, so
            // offsets 3 and 4 give a length of 5.
            Nachziehlinien[i].transform.position = calculatePositionGameobject(nachziehListeR[i + 1].transform.position.x, (nachziehListeR[i]).transform.position.x,
                   nachziehListeR[i + 1].transform.position.z, (nachziehListeR[i]).transform.position.z);
            Nachziehlinien[i].transform.rotation = Quaternion.Euler(0, ((float)Math.Atan2(nachziehListeR[i + 1].transform.position.x - nachziehListeR[i].transform.position.x, nachziehListeR[i + 1].transform.position.z
            - nachziehListeR[i].transform.position.z)) * 360 / (2 * Mathf.PI) + 90, 0);
            Nachziehlinien[i].transform.localScale = new Vector3((float)Math.Sqrt((Mathf.Pow(nachziehListeR[i + 1].transform.position.x - nachziehListeR[i].transform.position.x, 2)
            + Mathf.Pow(nachziehListeR[i + 1].transform.position.z - nachziehListeR[i].transform.position.z, 2))), Nachziehlinien[i].transform.localScale.y, Nachziehlinien[i].transform.localScale.z);
        }
    }


    /// <summary>
    /// Points the arrow along the required line away from zulestzt and stores the far end in
    /// zulestzt for the next call; if From is not zulestzt the ends are swapped, so a line listed
    /// as 5 to 2 and reached at node 2 still points from 2 to 5.
    /// </summary>
    public void arrowBewegen()
    {
        GameObject to;
        GameObject from;

        if (level.LineL[linienIndex].From == zulestzt)
        {
            zulestzt = level.LineL[linienIndex].To;
            from = GameObject.Find(level.LineL[linienIndex].From.ToString());
            to = GameObject.Find(level.LineL[linienIndex].To.ToString());
            // An x rotation of 90 lays the arrow flat, and the yaw uses the same atan2-plus-90
            // form as the line objects.
            arrow.transform.rotation = Quaternion.Euler(90, ((float)Math.Atan2(to.transform.position.x - from.transform.position.x, to.transform.position.z
                 - from.transform.position.z)) * 360 / (2 * Mathf.PI) + 90, 0);
        }
        else
        {
            zulestzt = level.LineL[linienIndex].From;
            to = GameObject.Find(level.LineL[linienIndex].From.ToString());
            from = GameObject.Find(level.LineL[linienIndex].To.ToString());
            arrow.transform.rotation = Quaternion.Euler(90, ((float)Math.Atan2(to.transform.position.x - from.transform.position.x, to.transform.position.z
                 - from.transform.position.z)) * 360 / (2 * Mathf.PI) + 90, 0);
        }
        arrow.transform.position = calculatePositionGameobject(to.transform.position.x, from.transform.position.x,
               to.transform.position.z, from.transform.position.z);
        // The midpoint has y 0, so the arrow ends up at height 0.5.
        arrow.transform.position = new Vector3(arrow.transform.position.x, arrow.transform.position.y + 0.5f, arrow.transform.position.z);
    }



    // Update is called once per frame
    void Update()
    {

        // Before node 0 is touched, only node 0 is lit gold; after that, each frame relights the
        // current required line, moves the trail and checks for a step.
        if (ersterGesetzt == true)
        {
            if (linienIndex == level.LineL.Count)
            {
                // After the last line there is no next one to light.
            }
            else if (level.LineL[linienIndex].From > level.LineL[linienIndex].To)
            {

                string path = (level.LineL[linienIndex].From + "to" + level.LineL[linienIndex].To);
                GameObject.Find(path).GetComponent<Renderer>().material = shining;
            }
            else
            {

                string path = (level.LineL[linienIndex].To + "to" + level.LineL[linienIndex].From);
                GameObject.Find(path).GetComponent<Renderer>().material = shining;
            }

            nachziehLinienBewegen();
            moveNachziehliste();
            // Runs before Verfärben, so Knotenamount is refreshed while only the first node is
            // set.
            ErsteVerbindungenFärben();
            Verfärben();
        }
        else
        {
            GameObject.Find((0).ToString()).GetComponent<Renderer>().material = gold;
        }
        time += Time.deltaTime;
        // The mouse is projected into the world at a depth equal to the camera's y, which puts the
        // controller on the y 0 plane when the camera looks straight down.
        controllerG.transform.position = Camera.main.ScreenToWorldPoint(
                new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.y));
    }
}
