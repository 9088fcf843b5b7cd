/*
 * A MonoBehaviour whose only method, Start, is empty.
 */
using UnityEngine;

public class score : MonoBehaviour {

	void Start () 
	{
	}
}
