/*
 * Handles level selection on the map: this object follows the pointer while any input is held, and
 * touching a node opens an info box for that level. The level number goes into PlayerPrefs, the
 * level's XML from Resources gives the node and line counts, and a level whose Lock entry is still
 * 0 shows a hint instead and hides the play button. PlayPressed loads the level scene and
 * backPressed restores the map.
 */
using UnityEngine.UI;
using System.Xml.Serialization;
using System.IO;
using System;
using UnityEngine.SceneManagement;
using UnityEngine;

public class LoadLevel : MonoBehaviour {
    private bool drag;
    private string colName;
    public Canvas Standardca;
    public Canvas InfoBox;
    public Canvas settings;
    public Text levelt;
    public Collider colider;
    public Text KnopfAmount;
    public Text LineAmount;
    public GameObject PlayG;
    public float waitingTime;
    /// <summary>
    /// Selection is ignored until timeOver first exceeds waitingTime, which sets timeOverb for
    /// good.
    /// </summary>
    private float timeOver;
    private bool timeOverb;

   

	void Start () {

        settings.enabled = true;
        Standardca.enabled = true;
        InfoBox.enabled = false;
    }

    public void beginDrag() {
        drag = true;
    }

    public void endDrag() {
        drag = false;
    }

	public void OnTriggerEnter (Collider col) {
        if (timeOverb)
        {
            if (col.tag.Equals("Knopf") && !drag)
            {
                // Only accepts a touch while the camera's z speed is under 0.1 in either
                // direction, so scrolling past a node does not open it.
                if (Camera.main.velocity.z < 0.1f)
                {
                    if (Camera.main.velocity.z > -0.1f)
                    {
                        colName = col.name;
                        // The node's name must parse as an integer; it is also the Resources file
                        // suffix, so node 3 loads "level3".
                        PlayerPrefs.SetInt("levelNumber", int.Parse(colName));
                        int levelNumber = PlayerPrefs.GetInt("levelNumber");
                        string path = "level" + levelNumber;
                        TextAsset xml = Resources.Load(path) as TextAsset;
                        StringReader reader = new StringReader(xml.text);
                        XmlSerializer serializer = new XmlSerializer(typeof(XmlLevel));
                        XmlLevel xlevel = (XmlLevel)serializer.Deserialize(reader);
                        KnopfAmount.text = "Nodes : " + xlevel.KnotenL.Count;
                        LineAmount.text = "Lines : " + xlevel.LineL.Count;
                        levelt.text = "Level " + colName;
                        colider.enabled = false;
                        settings.enabled = false;
                        Standardca.enabled = false;
                        InfoBox.enabled = true;
                        PlayG.active = true;
                        if (PlayerPrefs.GetInt("Lock" + levelNumber) == 0) {
                            KnopfAmount.text = "This level is still locked...";
                            // For locked level 3 this reads "Complete level 2 to play.".
                            LineAmount.text = "Complete level " + (levelNumber-1) + " to play.";
                            PlayG.active = false;
                        }
                    }
                }
            }
        }
    }

    public void PlayPressed() {
        SceneManager.LoadScene("LevelScene");
    }

    public void backPressed() {
        colider.enabled = true;
        settings.enabled = true;
        Standardca.enabled = true;
        InfoBox.enabled = false;
    }

    void Update() {

        if (timeOver > waitingTime) {
            timeOverb = true;
            timeOver = 0;
            // Each time the timer passes waitingTime it restarts, and colider is moved to the
            // origin.
            colider.transform.position = new Vector3(0, 0, 0);
        }
        timeOver += Time.deltaTime;

        if (Input.anyKey) {
            transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.y));
        } else {
                // Without input the object is parked at the world point under the screen's
                // bottom-left corner.
                transform.position = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, Camera.main.transform.position.y));
        }
    }
    
    
}
