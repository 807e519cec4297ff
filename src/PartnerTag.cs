/*
 * Empty MonoBehaviour that other code can attach or look up as a marker.
 */
using UnityEngine;

public class PartnerTag : MonoBehaviour {

	void Start () {
	}
	
	void Update () {
	
	}
}
