using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	/// <summary>
	/// Draws the planned movement path as an arrow, one piece per tile (start, straight, corner,
	/// end), or only the confirm marker on the destination when the move is a deployment.
	/// </summary>
	public class MovementPathView : View
	{
		/// <summary>
		/// The kind of arrow piece a path tile shows.
		/// </summary>
		public enum PathPiece
		{
			Start,
			Straight,
			Corner,
			End
		}

		[Inject]
		public IMatchGridService gridService { get; set; }

		public GameObject pathPiecePrefab;
		public GameObject confirmIndicatorPrefab;

		private readonly List<GameObject> pathPieces = new List<GameObject>();
		private GameObject confirmIndicator;

		public void ShowPath(TileModelCollection pathTiles)
		{
			ClearPath();
			if (pathTiles == null)
			{
				return;
			}

			for (int i = 0; i < pathTiles.Count; i++)
			{
				PathPiece piece = GetPiece(pathTiles, i);
				GameObject pieceObject = CreateMarker(pathPiecePrefab, pathTiles[i].position);
				pieceObject.name = string.Format("path_{0}_{1}", i, piece);
				pathPieces.Add(pieceObject);
			}
		}

		public void ShowConfirmIndicator(Point2 position)
		{
			ClearPath();
			confirmIndicator = CreateMarker(confirmIndicatorPrefab, position);
			confirmIndicator.name = "path_confirm";
		}

		public void ClearPath()
		{
			foreach (GameObject piece in pathPieces)
			{
				Destroy(piece);
			}
			pathPieces.Clear();

			if (confirmIndicator != null)
			{
				Destroy(confirmIndicator);
				confirmIndicator = null;
			}
		}

		/// <summary>
		/// A one-tile path is only its end; otherwise the first tile starts the arrow, the last
		/// ends it, and a tile between two neighbours off the same line is a corner.
		/// </summary>
		public static PathPiece GetPiece(TileModelCollection pathTiles, int index)
		{
			if (index == pathTiles.Count - 1)
			{
				return PathPiece.End;
			}
			if (index == 0)
			{
				return PathPiece.Start;
			}

			Point2 previous = pathTiles[index - 1].position;
			Point2 next = pathTiles[index + 1].position;
			bool straight = previous.x == next.x || previous.y == next.y;
			return straight ? PathPiece.Straight : PathPiece.Corner;
		}

		private GameObject CreateMarker(GameObject prefab, Point2 position)
		{
			GameObject marker = prefab != null ? (GameObject)Instantiate(prefab) : new GameObject();
			marker.transform.parent = transform;
			marker.transform.position = gridService.TileToWorld(position);
			return marker;
		}
	}
}
