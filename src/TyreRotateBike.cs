using UnityEngine;

public class TyreRotateBike : MonoBehaviour
{
    public Transform Biketyre;
    public float rs = 100.0f;
    // Start is called before the first frame update
    void Start()
    {
        // This makes the assigned Biketyre field be replaced by this object's own transform.
        Biketyre = GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()

    {
        // The speed is twice rs degrees per second around the negative x axis. For example, rs 100
        // gives 200 degrees per second.
        Biketyre.transform.Rotate(Vector3.left * rs * 2 * Time.deltaTime);
    }
}
