using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// description: this is a script for the bottom behavior, such as pass and play.
/// </summary>
public class OwnBehavior : MonoBehaviour
{
	#region - serializad field

	/// <summary>
	/// Private but serialized, so these references are assigned in the Inspector rather than set
	/// from other scripts.
	/// </summary>
	[SerializeField]
	private Button play;
	[SerializeField]
	private Button pass;
	[SerializeField]
	private Button hint;
	[SerializeField]
	private GameObject head;
	[SerializeField]
	private GameObject frame;
	[SerializeField]
	private GameObject passActive;
	[SerializeField]
	private GameObject nameSelf;
	[SerializeField]
	private GameObject coin;

	#endregion


	#region - game-special function

	private void UpdateData()
	{
		
	}

	private void ClearAll()
	{
		
	}
	
	#endregion
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	// Use this for initialization
	void Start ()
	{

	}
}
