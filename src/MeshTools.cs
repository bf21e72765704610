/*
 * Builds flat procedural meshes in Unity: subdivided planes, a rectangular frame and the borders
 * of a tile grid. makePlane, makeZPlane and makeQuad share one grid algorithm on the XZ plane,
 * centred on the origin. The first two wrap the mesh in a new GameObject with a MeshFilter and
 * MeshRenderer, while makeQuad returns the bare Mesh. makeEdge and makeGrid build outlines from
 * quads of two triangles each. In every method the vertex and triangle arrays are filled first and
 * assigned to the Mesh before RecalculateNormals runs.
 */
using UnityEngine;


namespace RalveZa {
	public static class MeshTools {

		/// <summary>
		/// Vertices run row by row along x, so vertex (x, z) has index z*(widthSegments+1)+x. For
		/// example, 2 by 1 segments gives 3 x 2 = 6 vertices and 2 cells x 6 = 12 triangle indices.
		/// </summary>
		public static GameObject makePlane(float width,float height,int widthSegments,int heightSegments){
			int heightGridSize = heightSegments;
			int widthGridSize = widthSegments+1;

			
			int heightGridSizePlus = heightGridSize+1;
			
			int triangleCount = (widthSegments*heightGridSize)*6;			
			int verticeCount = widthGridSize*heightGridSizePlus;



			Vector3[] vertices = new Vector3[verticeCount];
			Vector2[] uv = new Vector2[verticeCount];
			int[] triangles = new int[triangleCount];
			
			int i = 0;
			// UVs span 0 to 1 and positions span the full width and height, one step per segment.
			// A segment count of zero makes these divisions infinite.
			float uvFactorX = (1.0f/widthSegments);
			float uvFactorY = (1.0f/heightGridSize);
			float scaleX = width/widthSegments;
			float scaleZ = height/heightGridSize;
			
			
			
			GameObject newGameObject = new GameObject("bingbongboing");
			
			Mesh newMesh = new Mesh();
			
			
			
			
			newGameObject.AddComponent(typeof(MeshFilter));
			MeshRenderer meshRenderer = newGameObject.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
			meshRenderer.castShadows = false;
			meshRenderer.receiveShadows = false;
			for(float z = 0;z<heightGridSizePlus;z++){
				for(float x =0;x<widthGridSize;x++){
					// Subtracting half the size centres the plane on the origin, and y stays 0.
					vertices[i] = new Vector3(x*scaleX-width/2f,0f,z*scaleZ-height/2f);
					uv[i++] = new Vector2(x*uvFactorX,z*uvFactorY);
				}
			}
			
			i=0;
			for(int row = 0;row<heightGridSize;row++){
				for(int col=0;col<widthSegments;col++){
					// Each cell (row, col) becomes two triangles that share the diagonal from the
					// next row's col corner to this row's col+1 corner.
					triangles[i] = (row*widthGridSize) + col;
					
					triangles[i+1] = ((row+1)*widthGridSize)+col;
					triangles[i+2] = (row*widthGridSize) + col + 1;
					
					triangles[i+3] = ((row+1)*widthGridSize)+col;
					triangles[i+4] = ((row+1)*widthGridSize)+col+1;
					triangles[i+5] = (row*widthGridSize) + col + 1;
					
					i += 6;
				}
				
			}
			

			
			// Vertices are assigned before triangles so the indices refer to existing vertices,
			// and RecalculateNormals needs both, so it runs last.
			newMesh.vertices = vertices;
			newMesh.triangles = triangles;
			newMesh.uv = uv;
			newMesh.RecalculateNormals();
			
			// The MeshFilter added earlier is fetched back here to receive the mesh.
			MeshFilter filter = newGameObject.GetComponent(typeof(MeshFilter)) as MeshFilter;
			filter.mesh = newMesh;
			
			return newGameObject;
			
		}


		/// <summary>
		/// Produces the same XZ-plane geometry as makePlane and differs only in leaving shadow
		/// casting and receiving at the renderer's defaults.
		/// </summary>
		public static GameObject makeZPlane(float width,float height,int widthSegments,int heightSegments){
			int heightGridSize = heightSegments;
			int widthGridSize = widthSegments+1;
			
			
			int heightGridSizePlus = heightGridSize+1;
			
			int triangleCount = (widthSegments*heightGridSize)*6;			
			int verticeCount = widthGridSize*heightGridSizePlus;
			
			
			
			Vector3[] vertices = new Vector3[verticeCount];
			Vector2[] uv = new Vector2[verticeCount];
			int[] triangles = new int[triangleCount];
			
			int i = 0;
			float uvFactorX = (1.0f/widthSegments);
			float uvFactorY = (1.0f/heightGridSize);
			float scaleX = width/widthSegments;
			float scaleZ = height/heightGridSize;
			
			
			
			GameObject newGameObject = new GameObject("bingbongboing");
			
			Mesh newMesh = new Mesh();
			
			
			
			
			newGameObject.AddComponent(typeof(MeshFilter));
			newGameObject.AddComponent(typeof(MeshRenderer));
			for(float z = 0;z<heightGridSizePlus;z++){
				for(float x =0;x<widthGridSize;x++){
					vertices[i] = new Vector3(x*scaleX-width/2f,0f,z*scaleZ-height/2f);
					uv[i++] = new Vector2(x*uvFactorX,z*uvFactorY);
				}
			}
			
			i=0;
			for(int row = 0;row<heightGridSize;row++){
				for(int col=0;col<widthSegments;col++){
					triangles[i] = (row*widthGridSize) + col;
					
					triangles[i+1] = ((row+1)*widthGridSize)+col;
					triangles[i+2] = (row*widthGridSize) + col + 1;
					
					triangles[i+3] = ((row+1)*widthGridSize)+col;
					triangles[i+4] = ((row+1)*widthGridSize)+col+1;
					triangles[i+5] = (row*widthGridSize) + col + 1;
					
					i += 6;
				}
				
			}
			
			
			
			newMesh.vertices = vertices;
			newMesh.triangles = triangles;
			newMesh.uv = uv;
			newMesh.RecalculateNormals();
			
			MeshFilter filter = newGameObject.GetComponent(typeof(MeshFilter)) as MeshFilter;
			filter.mesh = newMesh;
			
			return newGameObject;
			
		}

		/// <summary>
		/// Builds the same grid as makePlane but returns only the Mesh with no GameObject, so the
		/// caller has to attach it.
		/// </summary>
		public static Mesh makeQuad(float width,float height,int widthSegments,int heightSegments){
			int heightGridSize = heightSegments;
			int widthGridSize = widthSegments+1;
			
			
			int heightGridSizePlus = heightGridSize+1;
			
			int triangleCount = (widthSegments*heightGridSize)*6;			
			int verticeCount = widthGridSize*heightGridSizePlus;
			
			
			
			Vector3[] vertices = new Vector3[verticeCount];
			Vector2[] uv = new Vector2[verticeCount];
			int[] triangles = new int[triangleCount];
			
			int i = 0;
			float uvFactorX = (1.0f/widthSegments);
			float uvFactorY = (1.0f/heightGridSize);
			float scaleX = width/widthSegments;
			float scaleZ = height/heightGridSize;
			
			
			


			for(float z = 0;z<heightGridSizePlus;z++){
				for(float x =0;x<widthGridSize;x++){
					vertices[i] = new Vector3(x*scaleX-width/2f,0f,z*scaleZ-height/2f);
					uv[i++] = new Vector2(x*uvFactorX,z*uvFactorY);
				}
			}
			
			i=0;
			for(int row = 0;row<heightGridSize;row++){
				for(int col=0;col<widthSegments;col++){
					triangles[i] = (row*widthGridSize) + col;
					
					triangles[i+1] = ((row+1)*widthGridSize)+col;
					triangles[i+2] = (row*widthGridSize) + col + 1;
					
					triangles[i+3] = ((row+1)*widthGridSize)+col;
					triangles[i+4] = ((row+1)*widthGridSize)+col+1;
					triangles[i+5] = (row*widthGridSize) + col + 1;
					
					i += 6;
				}
				
			}
			
			
			Mesh newMesh = new Mesh();
			
			newMesh.vertices = vertices;
			newMesh.triangles = triangles;
			newMesh.uv = uv;
			newMesh.RecalculateNormals();
		
			
			return newMesh;
			
		}

		/// <summary>
		/// Builds a rectangular ring of width edgeWidth, centred on the origin in the XZ plane.
		/// Even indices are outer corners and each odd index is the inner corner that follows,
		/// running top-left, top-right, bottom-right, bottom-left.
		/// </summary>
		public static Mesh makeEdge(float tileHorLen,float tileVerLen,float edgeWidth){
			int numTriangles = 6*4; //two per edge of the tile (4 edges) 
			int numVertices = 8; //each edge of the tile contains two vertices 
			Vector3 [] vertices = new Vector3[numVertices];
			int [] triangles = new int[numTriangles];

			float halfHorLen = 0.5f * tileHorLen;
			float halfVerLen = 0.5f * tileVerLen;

			vertices [0] = new Vector3 (-halfHorLen, 0f, halfVerLen);
			vertices [1] = new Vector3 (-halfHorLen + edgeWidth, 0f, halfVerLen - edgeWidth);

			vertices [2] = new Vector3 (halfHorLen, 0f, halfVerLen);
			vertices [3] = new Vector3 (halfHorLen - edgeWidth, 0f, halfVerLen - edgeWidth);

			vertices [4] = new Vector3 (halfHorLen, 0f, -halfVerLen);
			vertices [5] = new Vector3 (halfHorLen - edgeWidth, 0f, -halfVerLen + edgeWidth);

			vertices [6] = new Vector3 (-halfHorLen, 0f, -halfVerLen);
			vertices [7] = new Vector3 (-halfHorLen + edgeWidth, 0f, -halfVerLen + edgeWidth);

			int j = 0;
			// Side i joins outer corners i and i+2 with inner corners i+1 and i+3. The modulo
			// wraps the last side, so i = 6 gives triangles 6,0,7 and 7,0,1.
			for(int i=0;i<8;i+=2){
				triangles[j] = i;
				triangles[j+1] = (i+2) % 8;
				triangles[j+2] = (i+1) % 8;

				triangles[j+3] = (i+1) % 8;
				triangles[j+4] = (i+2) % 8;
				triangles[j+5] = (i+3) % 8;

				j += 6;
			}

			Mesh edge = new Mesh();
			edge.vertices = vertices;
			edge.triangles = triangles;
			edge.RecalculateNormals();

			return edge;
		}
		/// <summary>
		/// Builds the borders of a rows by colums tile grid. An outer frame has its top-left corner
		/// at the origin and extends along +x and -z, then come one vertical bar per interior
		/// column line and one horizontal segment per interior row line in each column.
		/// </summary>
		public static GameObject makeGrid(int rows,int colums, float tileLength, float edgeWidth){

			// Index count is 24 for the frame plus 6 per vertical bar and 6 per horizontal
			// segment. For rows 2 and colums 3: 3*(8+4+6) = 54 = 24 + 2*6 + 3*6.
			int numTriangles = 3*(8+2*(colums-1)+2*(rows-1)*colums); //3 * number of little triangles needed to make the grid
			int unitTriangles = 8; //two per edge of the first rectangle (4 edges) 
			// These values count vertices, four per bar, and also serve as starting vertex offsets
			// below. For rows 2 and colums 3 the total is 8+8+12 = 28.
			int extraColumTriangles = 4*(colums-1); //two per edge
			int extraRowTriangles = 4*(rows-1)*colums;

			int numVertices = unitTriangles + extraColumTriangles + extraRowTriangles;

			Vector3 [] vertices = new Vector3[numVertices];
			int [] topologies = new int[numTriangles];

			GameObject gridObject = new GameObject("grid");
			Mesh newMesh = new Mesh();
			
			gridObject.AddComponent(typeof(MeshFilter));
			gridObject.AddComponent(typeof(MeshRenderer));


			//First tile is made
			vertices[0] = new Vector3(0,0,0); //vertex 0
			vertices[1] = new Vector3(edgeWidth,0,-edgeWidth); //vertex 1
			vertices[2] = new Vector3(colums*tileLength,0,0); //vertex 2
			vertices[3] = new Vector3(colums*tileLength-edgeWidth,0,-edgeWidth); //vertex 3
			vertices[4] = new Vector3(colums*tileLength,0,-rows*tileLength); //vertex 4
			vertices[5] = new Vector3(colums*tileLength-edgeWidth,0,-rows*tileLength+edgeWidth); //vertex 5
			vertices[6] = new Vector3(0,0,-rows*tileLength); //vertex 6
			vertices[7] = new Vector3(edgeWidth,0,-rows*tileLength+edgeWidth); //vertex 7

			int j = 0;
			for(int i=0;i<8;i+=2){
				topologies[j] = i;
				topologies[j+1] = (i+2) % 8;
				topologies[j+2] = (i+1) % 8;

				topologies[j+3] = (i+1) % 8;
				topologies[j+4] = (i+2) % 8;
				topologies[j+5] = (i+3) % 8;

				j += 6;
			}
			
			//Extra Colums made
			int k = unitTriangles;
			// The vertical bar at x = i*tileLength is 2*edgeWidth wide and stops edgeWidth short
			// of the top and bottom, where it meets the frame's inner edge.
			for(int i=1;i<colums;i++){
				vertices[k] = new Vector3(i*tileLength-edgeWidth,0,-rows*tileLength+edgeWidth);
				vertices[k+1] = new Vector3(i*tileLength+edgeWidth,0,-rows*tileLength+edgeWidth);
				vertices[k+2] = new Vector3(i*tileLength+edgeWidth,0,-edgeWidth);
				vertices[k+3] = new Vector3(i*tileLength-edgeWidth,0,-edgeWidth);

				k += 4;
			}

			

			// Each bar's four vertices start at unitTriangles + 4i, and triangles (0,2,1) and
			// (0,3,2) split the bar along one diagonal.
			for(int i=0;i<colums-1;i++){
				topologies[j] = unitTriangles + i*4;
				topologies[j+1] = unitTriangles + (i*4+2);
				topologies[j+2] = unitTriangles + (i*4+1);

				topologies[j+3] = unitTriangles + i*4;
				topologies[j+4] = unitTriangles + (i*4+3);
				topologies[j+5] = unitTriangles + (i*4+2);

				j += 6;
			}

			//Extra Rows made
			for(int i=1;i<rows;i++){
				for(int c=0;c<colums;c++){
					// Each horizontal segment runs from c*tileLength+edgeWidth to
					// (c+1)*tileLength-edgeWidth, so it fits between the vertical bars and the
					// frame without overlapping them.
					vertices[k] = new Vector3(c*tileLength+edgeWidth,0,-i*tileLength+edgeWidth);
					vertices[k+1] = new Vector3(c*tileLength+edgeWidth,0,-i*tileLength-edgeWidth);
					vertices[k+2] = new Vector3((c+1)*tileLength-edgeWidth,0,-i*tileLength-edgeWidth);
					vertices[k+3] = new Vector3((c+1)*tileLength-edgeWidth,0,-i*tileLength+edgeWidth);
					k += 4;
				}
			}

			// Row segments are written after all column bars, so their vertices start at
			// unitTriangles + extraColumTriangles.
			for(int i=0;i<(rows-1)*colums;i++){
				topologies[j] = unitTriangles+extraColumTriangles+i*4;
				topologies[j+1] = unitTriangles+extraColumTriangles+(i*4+2);
				topologies[j+2] = unitTriangles+extraColumTriangles+(i*4+1);

				topologies[j+3] = unitTriangles+extraColumTriangles+i*4;
				topologies[j+4] = unitTriangles+extraColumTriangles+(i*4+3);
				topologies[j+5] = unitTriangles+extraColumTriangles+(i*4+2);

				j += 6;
			}

			
			
			newMesh.vertices = vertices;
			newMesh.triangles = topologies;
			newMesh.RecalculateNormals();
			
			MeshFilter filter = gridObject.GetComponent(typeof(MeshFilter)) as MeshFilter;
			filter.mesh = newMesh;
			
			
			return gridObject;
		}

	}
}
