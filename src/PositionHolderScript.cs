/*
 * Picks random points in the parallelogram spanned from AA toward BA and AB.
 */
using UnityEngine;

public class PositionHolderScript : MonoBehaviour {
	
	public GameObject AA;
	public GameObject AB;
	public GameObject BA;
	
	public int xdiv, ydiv;
	
	public Vector3 GetRandomPosition() {
		Vector3 xvek = BA.transform.position-AA.transform.position;
		Vector3 yvek = AB.transform.position-AA.transform.position;
		return AA.transform.position + xvek*Random.Range(0f,1f) + yvek*Random.Range(0f,1f);
	}
	
	public Vector3 GetRandomPositionOnce() {
		Vector3 xvek = BA.transform.position-AA.transform.position;
		Vector3 yvek = AB.transform.position-AA.transform.position;
		
		// Integer Random.Range excludes its maximum, so xdiv 3 gives fractions 0, 1/4, 2/4 or 3/4
		// along xvek, never the far edge.
		Vector3 newVector = xvek*Random.Range(0,xdiv+1)/(xdiv+1) + yvek*Random.Range(0,ydiv+1)/(ydiv+1);
		return (AA.transform.position + newVector);
	}
}
