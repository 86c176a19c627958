/*
 * Registers itself in Global on Awake. Wipe allocates 1024 byte arrays of 1024 bytes, then drops
 * them.
 */
using UnityEngine;

public class SystemWiper : MonoBehaviour {

	void Awake () {
		Global.systemWiper = this;
	}

	public void Wipe() {
		object[] infinity = new object[1024];

		for( uint i =0; i < 1024; ++i ) {
			infinity[ i ] = new byte[1024];
		}
		infinity = null;
	}
}
