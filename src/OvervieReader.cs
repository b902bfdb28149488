/*
 * Builds the level map from the "levelOverview" XML resource: each node becomes a black and a
 * white circle named by its index, topped by a lock icon if its Lock entry in PlayerPrefs is 0 or
 * by its number otherwise, and each line entry becomes a stretched line object between two nodes.
 * Level 0 is always unlocked in Start.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class OvervieReader : MonoBehaviour {
    XmlLevel xmlL;
    public GameObject blackCircle;
    public GameObject whiteCircle;
    public GameObject number;
    public GameObject Line;
    public GameObject Lock;

    /// <summary>
    /// Returns the midpoint on the ground plane by adding half the absolute difference to the
    /// smaller coordinate; x values 2 and 6 give 2 + 2 = 4.
    /// </summary>
    public static Vector3 calculatePositionGameobject(float x1, float x2, float z1, float z2)
    {
        double distZ;
        double distX = 0.5f * (Math.Abs(x1 - x2));
        distZ = 0.5f * (Math.Abs(z1 - z2));
        float posZ;
        float posX;
        if (x1 > x2)
        {
            posX = x2 + (float)distX;

        }
        else { posX = x1 + (float)distX; }
        if (z1 > z2)
        {
            posZ = z2 + (float)distZ;

        }
        else { posZ = z1 + (float)distZ; }
        Vector3 pos = new Vector3(posX, 0, posZ);
        return pos;
    }

    /// <summary>
    /// Names the line with the larger index first, the same form the level scripts look up, and
    /// sizes and turns it from the two nodes' stored positions.
    /// </summary>
    private void CreateLineGameobject(int from, int to)
    {
        GameObject l = Instantiate(Line);
        if (from > to)
        {
            l.name = from.ToString()+ "to" + to.ToString();
        }
        else { l.name = to.ToString() + "to" + from.ToString(); }
        Rigidbody lr = l.GetComponent<Rigidbody>();
        l.transform.rotation = Quaternion.Euler(0, (float)Math.Atan2(xmlL.KnotenL[from].Xpos - xmlL.KnotenL[to].Xpos, (xmlL.KnotenL[from].Zpos - xmlL.KnotenL[to].Zpos)) * 360 / (Mathf.PI * 2) + 90, 0);
        l.transform.localScale = new Vector3((float)Math.Sqrt((Mathf.Pow(xmlL.KnotenL[from].Xpos - xmlL.KnotenL[to].Xpos, 2)) + (Mathf.Pow(xmlL.KnotenL[from].Zpos - xmlL.KnotenL[to].Zpos, 2))), l.transform.localScale.y, l.transform.localScale.z);
        lr.transform.position = calculatePositionGameobject(xmlL.KnotenL[from].Xpos, xmlL.KnotenL[to].Xpos, xmlL.KnotenL[from].Zpos, xmlL.KnotenL[to].Zpos);
    }

    private void createLines()
    {
        for (int i = 0; i < xmlL.LineL.Count; i++)
        {
            CreateLineGameobject(xmlL.LineL[i].From, xmlL.LineL[i].To);
        }
    }
    
    // Use this for initialization
    void Start () {
        PlayerPrefs.SetInt("Lock0", 1);
        TextAsset xml = Resources.Load("levelOverview") as TextAsset;
        StringReader reader = new StringReader(xml.text);
        XmlSerializer serializer = new XmlSerializer(typeof(XmlLevel));
        xmlL = (XmlLevel)serializer.Deserialize(reader);
        // Node names and labels use the list index, which must match the indices used in LineL and
        // the level numbers LoadLevel parses.
        for (int i = 0; i < xmlL.KnotenL.Count; i++)
        {
            GameObject k = Instantiate(blackCircle);
            GameObject kw = Instantiate(whiteCircle);

            k.name = i.ToString();
            k.transform.position = new Vector3(xmlL.KnotenL[i].Xpos, 0, xmlL.KnotenL[i].Zpos);
            kw.transform.position = k.transform.position;
            if (PlayerPrefs.GetInt("Lock" + i.ToString()) == 0) {
                GameObject lck = Instantiate(Lock);
                // The lock icon sits 0.15 above the node.
                lck.transform.position = new Vector3(k.transform.position.x, k.transform.position.y + 0.15f, k.transform.position.z);
            }
            else {
                GameObject num = Instantiate(number);
                num.transform.position = k.transform.position;
                TextMesh t = num.GetComponent<TextMesh>();
                t.text = (i ).ToString();
            }
            
            
          
        }

        createLines();
    }
	
	// Update is called once per frame
	void Update () {
        
    }
}
