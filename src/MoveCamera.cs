/*
 * Positions the map camera: Start centers it on the last chosen level's node, Drag sets the
 * camera's z velocity from vertical pointer travel, and Update sets z each frame from the handle's
 * height on screen.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class MoveCamera : MonoBehaviour {
    public float width;
    private Vector2 beginD;
    private Vector2 endD;
    private Rigidbody rCamera;
    private bool endDrag;
    public float factor;
    public float maxHöhe;
    public GameObject handle;

    public void HomePressed() {
        SceneManager.LoadScene("Start");
    }

    // Use this for initialization
    void Start () {
        rCamera = Camera.main.GetComponent<Rigidbody>();
        transform.position = new Vector3(0.25f * width, transform.position.y, transform.position.z);
        // With no stored level, GetInt returns 0, so a node named "0" must exist.
        float posZ = GameObject.Find(PlayerPrefs.GetInt("levelNumber").ToString()).transform.position.z;
        transform.position = new Vector3(transform.position.x, transform.position.y, posZ);
    }

    public void BeginDrag() {
        endDrag = false;
        beginD = Input.mousePosition;
    }

    public void Drag() {
        // Velocity is distance times factor, e.g. 40 pixels upward with factor 0.05 gives 2 units
        // per second along z.
        float distanceD = Input.mousePosition.y - beginD.y;
        if (distanceD > 0) {
            rCamera.velocity = new Vector3(0, 0, distanceD * factor);
        }
        else {
            rCamera.velocity = new Vector3(0, 0, distanceD * factor);
        }
    }
	
	// Update is called once per frame
	void Update () {
        // Maps the handle's screen y linearly to z: with maxHöhe 200 and the handle at half
        // height, z = 100 − 75 = 25.
        transform.position = new Vector3(transform.position.x, transform.position.y, maxHöhe * handle.transform.position.y / Screen.height - 75);
    }
}
