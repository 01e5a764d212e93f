using UnityEngine;

public class SpinSphere : MonoBehaviour
{
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Yaw swings between -360 and 360 degrees every 40 seconds, ignoring timeScale.
        transform.eulerAngles = new Vector3(transform.eulerAngles.x,
            360 * Mathf.Sin(Mathf.PI*(float)Time.realtimeSinceStartupAsDouble/20),
            transform.eulerAngles.z);
    }
}
