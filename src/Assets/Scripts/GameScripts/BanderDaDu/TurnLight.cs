using UnityEngine;

public class TurnLight : MonoBehaviour
{
    private float rotationsSpeed;
    // Update is called once per frame
    void Update()
    {
        transform.Rotate(new Vector3(0, 0, 1) * rotationsSpeed * Time.deltaTime);
    }

    // Use this for initialization
    void Start()
    {
        rotationsSpeed = 15.5f;
    }

}
