/*
 * Holds an undirected pair of node indices, smaller first, so either order makes an equal value.
 */
using UnityEngine;

public struct Line {

	public int a;
	public int b;

	public Line(int x, int y, GameObject lineG){
		// Example: Line(5, 2) stores a = 2, b = 5.
		if (x < y) {
			a = x;
			b = y;
		} else {
			a = y;
			b = x;
		}
	}

}
