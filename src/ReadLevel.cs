/*
 * Builds a level's scene from its XML file. It creates one node object per KnotenL entry at that
 * entry's x and z position, named by its Name. It also creates one line object per LineL entry,
 * named with the larger id first such as "5to2", which is the form ControllerSolution looks up.
 * Each line is rotated, stretched and centered between its two nodes. Start also passes the line
 * count to the static linesAmount of Controller2 and Controller.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;


public class ReadLevel : MonoBehaviour
{
    public int levelnumber;
    private XmlLevel level;
    public GameObject KnotenG;
    public GameObject LineG;
    public Text levelt;

    void createKnoten()
    {
        for (int i = 0; i < level.KnotenL.Count; i++)
        {
            GameObject knotenG1 = Instantiate(KnotenG);
            // Nodes lie at y 0, and ControllerSolution parses their names as integers.
            knotenG1.transform.position = new Vector3(level.KnotenL[i].Xpos, 0, level.KnotenL[i].Zpos);
            knotenG1.name = level.KnotenL[i].Name;
        }
    }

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

    private void CreateLineGameobject(int from, int to)
    {
        GameObject line = Instantiate(LineG);
        if (from > to)
        {
            line.name = from.ToString() + "to" + to.ToString();
        }
        else
        {
            line.name = to.ToString() + "to" + from.ToString();
        }
        Rigidbody lineBody = line.GetComponent<Rigidbody>();
        // KnotenL is indexed by the line's node ids, so each node's id must equal its position in
        // the list; the yaw is atan2 of the x and z offsets in degrees plus 90, and the x scale is
        // the distance, so offsets 3 and 4 give 5.
        line.transform.rotation = Quaternion.Euler(0, ((float)Math.Atan2(level.KnotenL[from].Xpos - level.KnotenL[to].Xpos, level.KnotenL[from].Zpos - level.KnotenL[to].Zpos)) * 360 / (2 * Mathf.PI) + 90, 0);
        line.transform.localScale = new Vector3((float)Math.Sqrt((Mathf.Pow(level.KnotenL[from].Xpos - level.KnotenL[to].Xpos, 2) + Mathf.Pow(level.KnotenL[from].Zpos - level.KnotenL[to].Zpos, 2))), line.transform.localScale.y, line.transform.localScale.z);
        lineBody.transform.position = calculatePositionGameobject(level.KnotenL[from].Xpos, level.KnotenL[to].Xpos, level.KnotenL[from].Zpos, level.KnotenL[to].Zpos);
       
    }
    void createLines()
    {
        for (int i = 0; i < level.LineL.Count; i++)
        {

            CreateLineGameobject(level.LineL[i].From, level.LineL[i].To);

        }
    }


    // Use this for initialization
    void Start()
    {

        levelnumber = PlayerPrefs.GetInt("levelNumber");
        levelt.text = "Level : " + levelnumber;
        string filename = "level" + levelnumber;
        TextAsset xmlText = Resources.Load(filename) as TextAsset;
        StringReader reader = new StringReader(xmlText.text);
        XmlSerializer serializer = new XmlSerializer(typeof(XmlLevel));
        level = (XmlLevel)serializer.Deserialize(reader);

        createKnoten();
        createLines();
        Controller2.linesAmount = level.LineL.Count;
        Controller.linesAmount = level.LineL.Count;
    }



    // Update is called once per frame
    void Update()
    {
        // Copies the trail length from the level into Controller2 every frame.
        Controller2.nachziehlänge = level.nachziehLänge;
    }

   
}
