/*
 * Digs craters into a Terrain at a world position. DigCrater lowers a square heightmap patch
 * around the hit point and paints the crater into splat layer 4.
 */
using UnityEngine;

public class LevelEditor : Bs {
	public Terrain terrain;


	public void Start() {
		
	}

		
		
	public void DigCrater(Vector3 pos, int sz = 4, bool cop = true) {

		RaycastHit hit;
		TerrainData td = terrain.terrainData;
        // Casting down from 100 units above pos finds the terrain surface. If the ray misses, the
        // terrain is left unchanged.
        if (terrain.collider.Raycast(new Ray(pos + Vector3.up * 100, Vector3.down * 1000), out hit, 1000.0f)) {

				
			
			
			// The hit's 0..1 texture coordinate scales to heightmap and alphamap indices. The
			// sz-square patch is read with its corner sz/2 below and left of them.
			int cx = (int)(hit.textureCoord.x * td.heightmapWidth);
			int cy = (int)(hit.textureCoord.y * td.heightmapHeight);
			int ax = (int)(hit.textureCoord.x * td.alphamapWidth);
			int ay = (int)(hit.textureCoord.y * td.alphamapHeight);
			float[,] heights = td.GetHeights(cx - sz / 2, cy - sz / 2, sz, sz);
			float[,,] alphas = td.GetAlphamaps(ax - sz / 2, ay - sz / 2, sz, sz);
            for(int i = 0; i<sz; i++ ){
                for (int j = 0; j < sz; j++) {
                    // Shift falls off with distance from the patch centre. With sz 4, centre (2,2)
                    // gets 0.6, while corner (0,0) at distance 2.83 gets max(0, 0.6 - 0.71) = 0.
                    // Layers 0-4 lose shift and layer 4 is then set to it, so the alphamap needs
                    // five or more layers.
                    float shift = Mathf.Max(0, 0.6f - Vector2.Distance(new Vector2(i, j), new Vector2(sz, sz) / 2) / sz);
                    for (int k = 0; k < 5; k++)
                        alphas[i, j, k] -= shift;
                    heights[i, j] -= shift / td.heightmapScale.y * sz;
                    alphas[i, j, 4] = shift;
                }
			}
			td.SetHeights(cx - sz / 2, cy - sz / 2, heights);
			td.SetAlphamaps(ax - sz / 2, ay - sz / 2, alphas);
			FixDirty(td);
		}
	}

	static void FixDirty(TerrainData td) {
		// hack to fix unity not rendering correctly some times.
        var setBasemapDirty = td.GetType().GetMethod("SetBasemapDirty", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		setBasemapDirty.Invoke(td, new object[]{false});
	}
	
	public void Update(){
		if (Input.GetMouseButton(0)){
		
		}
	}

}
