/*
 * Editor gizmo that draws a path through every descendant transform in hierarchy order, linking
 * each node to the one before it and the first node back to the last to close the loop.
 */
using UnityEngine;
using System.Collections.Generic;

public class Paths : MonoBehaviour {

	public Color lineColor;

	private List<Transform> nodes = new List<Transform>();

	void OnDrawGizmos()
	{
		Gizmos.color = lineColor;
		Transform[] pathTransforms = GetComponentsInChildren<Transform>();
		nodes = new List<Transform>();

		for(int i = 0; i < pathTransforms.Length; i++)
		{
			if (pathTransforms[i] != transform)
			{
				nodes.Add(pathTransforms[i]);
			}
		}
		
		for(int i = 0; i < nodes.Count; i++)
		{
			Vector3 Pos = nodes[i].position;
			// A lone node has no previous node, so its line starts at the world origin.
			Vector3 pStart = Vector3.zero;
			if (i > 0)
			{
				pStart = nodes[i-1].position;
			}
			else
			{
				if(i == 0 && nodes.Count > 1)
				{
					pStart = nodes[nodes.Count -1].position;
				}
			}
			Gizmos.DrawLine(pStart, Pos);
			Gizmos.DrawWireSphere(Pos,0.3f);
		}
	}
}
