using UnityEngine;

public class CircleMoviment : MonoBehaviour
{
    public float velocity = 20f;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
     
    }

    private void FixedUpdate()
    {
        // In FixedUpdate, Time.deltaTime is the fixed step, so this orbits the world origin at
        // velocity degrees per second.
        transform.RotateAround(Vector3.zero, Vector3.forward, velocity * Time.deltaTime);
    }
}
