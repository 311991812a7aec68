using UnityEngine;

public class TurnLightBDSK : MonoBehaviour
{
    private float speed;

    // Use this for initialization
    void Start()
    {
        speed = 15.5f;
    }

    void ReStart()
    {
        speed = 15.5f;
    }

    // Update is called once per frame
    void Update()
    {

        transform.Rotate(new Vector3(0, 0, 1) * speed * Time.deltaTime);

    }
}
