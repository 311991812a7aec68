/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIGame40KeysItem : MonoBehaviour {

    void Start () {
        
    }

    private void Update()
    {

    }

}
