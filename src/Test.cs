using UnityEngine;

public class Test : MonoBehaviour {
    public int[] soTien;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Logs a fixed line. soTien is filled in the inspector.
    /// </summary>
    public void alo() {
        Debug.Log("1111");
    }
}
