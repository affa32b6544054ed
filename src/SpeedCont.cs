/*
 * Each time OnAddForce fires on this object's ControllBall, drag drops to OriDrag and rises back
 * to Drag after Timer seconds.
 */
using UnityEngine;
using GameLogic;

public class SpeedCont : MonoBehaviour {

	public float Timer=4;
	public float OriDrag=.1f;
	public float Drag=1;
	// Use this for initialization
	void Start () {
		GetComponent<ControllBall> ().OnAddForce += StartTimer;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void StartTimer(){
		GetComponent<Rigidbody> ().drag = OriDrag;
		CancelInvoke ("Reduce");
		Invoke ("Reduce", Timer);
	}
	private void Reduce(){
		GetComponent<Rigidbody> ().drag = Drag;
	}
}
