using UnityEngine;

public class GenRoads : MonoBehaviour
{
	public GameObject[] RoadPieces = new GameObject[2];
	private const float RoadLength = 100.0f;
	private const float RoadSpeed = 5.0f;

	void Update()
	{
		foreach (GameObject thePiece in RoadPieces)
		{
			Vector3 pos = thePiece.transform.position;
			pos.z -= RoadSpeed * Time.deltaTime;

			// Pieces of length 100 leapfrog each other: one that passes z = -50 jumps forward
			// 100 per piece, e.g. -50.1 becomes 149.9 with two, so the road looks endless.
			if(pos.z < -50)
			{
				pos.z += RoadLength * RoadPieces.Length;
			}

			thePiece.transform.position = pos;
		}
	}
}
