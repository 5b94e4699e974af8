using UnityEngine;

/// <summary>
/// Carries only a public Plane field. Start and Update are empty.
/// </summary>
public class PlaneScript : MonoBehaviour
{
	public Plane plane;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
