using UnityEngine;

public class Board : MonoBehaviour {

	public Transform Moto;
	// Use this for initialization
	void Start () {
		// Gravity switches on only when an object named FrontWheel hits.
		Moto = GameObject.Find("FrontWheel").transform;
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter(Collision col)
	{
		if(col.gameObject.name == "FrontWheel")
			{
			col.rigidbody.useGravity = true;
		}
	}

}
