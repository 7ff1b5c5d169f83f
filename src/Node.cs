using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A waypoint of the bots' node graph (objects tagged "Node"; capture points are nodes too).
/// The links are set in the inspector. G, F and the parent belong to the current A* search, which
/// all bots share, so a search calls Reset on every node first.
/// </summary>
public class Node : MonoBehaviour {
	public List<Node> connectedNodes = new List<Node>();
	public Node parentNode = null;
	private int g = 0;
	private int f = 0;

	public Vector3 position {
		get { return transform.position; }
	}

	public int GetG() {
		return g;
	}

	public void SetG(int value) {
		g = value;
	}

	public int GetF() {
		return f;
	}

	/// <summary>
	/// F is G plus the straight ground distance from this node to the point (x, z), in the same
	/// units as G: tenths, truncated.
	/// </summary>
	public void CalculateF(float x, float z) {
		float dx = x - position.x;
		float dz = z - position.z;
		f = g + (int)(Mathf.Sqrt(dx * dx + dz * dz) * 10);
	}

	public void Reset() {
		g = 0;
		f = 0;
		parentNode = null;
	}
}
