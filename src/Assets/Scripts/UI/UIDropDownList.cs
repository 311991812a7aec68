/*
 * Holds references to a close mask, a button template and a content transform; Start and Update
 * are empty.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine; using
    UnityEngine.UI;
public class UIDropDownList : MonoBehaviour
{ [SerializeField]
    private Button mCloseMask; [SerializeField] private GameObject mButtonTemplate;
    [SerializeField] private Transform mButtonContent; void Start()
    { } void Update()
    { }
}
