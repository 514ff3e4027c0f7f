using UnityEngine;

/// <summary>
/// Draws a grid of unit quads, one per level, tinted by completion, in a single mesh.
/// </summary>
public class LevelPackIconsMesh : MonoBehaviour
{
	public LevelSequence		seq;
	public Material				completed;
	public Color32				completedColour = new Color32 (255, 255, 255, 120);
	public Color32				incompletedColour = new Color32 (0, 200, 200, 255);
	public Color32				inactiveColour = new Color32(0, 0, 0, 0);
	public int					numCols = 16;
	public int					numRows = 3;
	public int                  insertCols = 1;
	
	private bool [] 			cellDisplayCompleted;
	private MeshFilter 			filter;
	private Mesh 				mesh;
	
	/// <summary>
	/// numCols grows on every call for non-welcome packs, so repeated builds keep adding columns.
	/// </summary>
	public void BuildMeshes(LevelSequence newSeq)
	{
        // increase the column count by insertCols if the selected level sequence isnt welcome pack to add an initial starting colum
        if (!(newSeq.IsWelcomePack()))
        {
            numCols += insertCols;
        }
        
		// Clear the old mesh
		if (mesh != null)
		{
			// DestroyImmediate frees the old mesh at once, since meshes made in code are not freed
			// with the object.
			DestroyImmediate(mesh);
		}
		
		seq = newSeq;
		
		if (filter == null)
		{
			filter = gameObject.AddComponent<MeshFilter>();
		}
		
		mesh = new Mesh();
		
		// For example 17 columns by 3 rows gives 51 quads, 204 vertices and 306 indices.
		int len = numCols * numRows;
		int numVertices = len * 4;
		int numIndices = len * 6;
		
        // Define vertex arrays
		Vector3[] vertices = new Vector3[numVertices];
		Vector2[] uvs = new Vector2[numVertices];
		Color[] colours = new Color[numVertices];
		int[] indices = new int[numIndices];
		
        // Loop counters
		int vertexCount = 0;
		int indexCount = 0;
		int levelIndex = 0;
		
        // Loop over cols and rows to build a board of tiles
		for (int r = 0; r < numRows; r++)
        {
			for (int c = 0; c < numCols; c++)
			{
                // Check which tiles need colour change
				if (levelIndex < seq.boardData.Length)
				{
					int levelId = seq.boardData[levelIndex].data.LevelId;
					if (UserData.HasCompletedLevel(levelId))
					{
                        // Set the four vertex colours depending
                        // on a level completed flag
						colours[vertexCount + 0] = completedColour;
						colours[vertexCount + 1] = completedColour;
						colours[vertexCount + 2] = completedColour;
						colours[vertexCount + 3] = completedColour;
					}
					else
					{
						colours[vertexCount + 0] = incompletedColour;
						colours[vertexCount + 1] = incompletedColour;
						colours[vertexCount + 2] = incompletedColour;
						colours[vertexCount + 3] = incompletedColour;
					}
				}
				else
				{
					colours[vertexCount + 0] = inactiveColour;
					colours[vertexCount + 1] = inactiveColour;
					colours[vertexCount + 2] = inactiveColour;
					colours[vertexCount + 3] = inactiveColour;
				}
                
                // Set vertex positions
				vertices[vertexCount + 0] = new Vector3(c, -r, 0);
				vertices[vertexCount + 1] = new Vector3(c + 1, -r, 0);
				vertices[vertexCount + 2] = new Vector3(c + 1, -r - 1, 0);
				vertices[vertexCount + 3] = new Vector3(c, -r - 1, 0);
				
                // Set vertex UV coordinates
                uvs[vertexCount + 0] = new Vector2(0, 1); // top left
                uvs[vertexCount + 1] = new Vector2(1, 1); // top right
                uvs[vertexCount + 2] = new Vector2(1, 0); // bottom right
                uvs[vertexCount + 3] = new Vector2(0, 0); // bottom left

                // Set triangle indexes
				indices[indexCount + 0] = vertexCount + 0;
				indices[indexCount + 1] = vertexCount + 1;
				indices[indexCount + 2] = vertexCount + 2;
						
				indices[indexCount + 3] = vertexCount + 0;
				indices[indexCount + 4] = vertexCount + 2;
				indices[indexCount + 5] = vertexCount + 3;
						
				indexCount += 6;
                
                // Increment the loop conuters
				vertexCount += 4;
				levelIndex++;
			}
		}
		
        // Set up the game object's mesh vertices, UVs, triangles, and colours
        // The shader will use the colours data to render the meshes with
        // different tints to signify level completion
		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.colors = colours;
		// Triangles are set after vertices because Unity checks the indices against the current
		// vertex count.
		mesh.triangles = indices;
		
        // Recalculate the mesh normals
		mesh.RecalculateNormals();
		
		filter.mesh = mesh;
		
		// The material must use vertex colours for the completion tints to show.
		renderer.sharedMaterial = completed;
	}
}
