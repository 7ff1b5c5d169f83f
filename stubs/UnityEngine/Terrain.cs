// Stand-in for Unity's Terrain and TerrainData: a heightmap (heights 0..1 times size.y) and alphamaps.
using System;

namespace UnityEngine
{
	public sealed class SplatPrototype
	{
		public Texture2D texture { get; set; }
	}

	public sealed class TerrainData : Object
	{
		int m_res = 33;
		float[,] m_heights = new float[33, 33];
		Vector3 m_size = new Vector3 (2000, 600, 2000);
		int m_alphaRes = 512;
		float[,,] m_alpha;
		SplatPrototype[] m_splats = new SplatPrototype[0];
		internal bool basemapDirty;

		public TerrainData () { }

		public int heightmapResolution {
			get { return m_res; }
			set {
				// This stub keeps any resolution of two or more as given, whereas Unity rounds the
				// heightmap resolution to a power of two plus one.
				int r = Math.Max (2, value);
				float[,] n = new float[r, r];
				for (int y = 0; y < Math.Min (r, m_res); y++) for (int x = 0; x < Math.Min (r, m_res); x++) n[y, x] = m_heights[y, x];
				m_res = r; m_heights = n;
			}
		}
		public int heightmapWidth { get { return m_res; } }
		public int heightmapHeight { get { return m_res; } }
		public Vector3 size { get { return m_size; } set { m_size = value; } }
		public Vector3 heightmapScale { get { return new Vector3 (m_size.x / (m_res - 1), m_size.y, m_size.z / (m_res - 1)); } }

		public float[,] GetHeights (int xBase, int yBase, int width, int height)
		{
			if (xBase < 0 || yBase < 0 || width < 0 || height < 0 || xBase + width > m_res || yBase + height > m_res)
				throw new ArgumentException ("Trying to access out-of-bounds terrain height information.");
			float[,] r = new float[height, width];
			for (int y = 0; y < height; y++) for (int x = 0; x < width; x++) r[y, x] = m_heights[yBase + y, xBase + x];
			return r;
		}
		public void SetHeights (int xBase, int yBase, float[,] heights)
		{
			int h = heights.GetLength (0), w = heights.GetLength (1);
			if (xBase < 0 || yBase < 0 || xBase + w > m_res || yBase + h > m_res)
				throw new ArgumentException ("X or Y base out of bounds. Setting up to " + (xBase + w) + "x" + (yBase + h) + " while map size is " + m_res + "x" + m_res);
			for (int y = 0; y < h; y++) for (int x = 0; x < w; x++) m_heights[yBase + y, xBase + x] = Mathf.Clamp01 (heights[y, x]);
		}
		// x and y are normalised (0..1) over the terrain
		public float GetInterpolatedHeight (float x, float y)
		{
			float fx = Mathf.Clamp01 (x) * (m_res - 1), fy = Mathf.Clamp01 (y) * (m_res - 1);
			int x0 = Math.Min ((int)fx, m_res - 2), y0 = Math.Min ((int)fy, m_res - 2);
			float tx = fx - x0, ty = fy - y0;
			float h00 = m_heights[y0, x0], h10 = m_heights[y0, x0 + 1], h01 = m_heights[y0 + 1, x0], h11 = m_heights[y0 + 1, x0 + 1];
			float h = (h00 * (1 - tx) + h10 * tx) * (1 - ty) + (h01 * (1 - tx) + h11 * tx) * ty;
			return h * m_size.y;
		}

		public SplatPrototype[] splatPrototypes { get { return m_splats; } set { m_splats = value ?? new SplatPrototype[0]; m_alpha = null; } }
		public int alphamapLayers { get { return Math.Max (1, m_splats.Length); } }
		public int alphamapResolution { get { return m_alphaRes; } set { m_alphaRes = Math.Max (16, value); m_alpha = null; } }
		public int alphamapWidth { get { return m_alphaRes; } }
		public int alphamapHeight { get { return m_alphaRes; } }
		float[,,] Alpha {
			get {
				if (m_alpha == null || m_alpha.GetLength (2) != alphamapLayers) {
					m_alpha = new float[m_alphaRes, m_alphaRes, alphamapLayers];
					for (int y = 0; y < m_alphaRes; y++) for (int x = 0; x < m_alphaRes; x++) m_alpha[y, x, 0] = 1f;
				}
				return m_alpha;
			}
		}
		public float[,,] GetAlphamaps (int x, int y, int width, int height)
		{
			if (x < 0 || y < 0 || width < 0 || height < 0 || x + width > m_alphaRes || y + height > m_alphaRes)
				throw new ArgumentException ("Invalid argument for GetAlphaMaps");
			float[,,] a = Alpha;
			int l = alphamapLayers;
			float[,,] r = new float[height, width, l];
			for (int j = 0; j < height; j++) for (int i = 0; i < width; i++) for (int k = 0; k < l; k++) r[j, i, k] = a[y + j, x + i, k];
			return r;
		}
		public void SetAlphamaps (int x, int y, float[,,] map)
		{
			int h = map.GetLength (0), w = map.GetLength (1), l = map.GetLength (2);
			if (l != alphamapLayers) throw new ArgumentException ("Float array size wrong (layers should be " + alphamapLayers + ")");
			if (x < 0 || y < 0 || x + w > m_alphaRes || y + h > m_alphaRes) throw new ArgumentException ("Invalid argument for SetAlphaMaps");
			float[,,] a = Alpha;
			for (int j = 0; j < h; j++) for (int i = 0; i < w; i++) for (int k = 0; k < l; k++) a[y + j, x + i, k] = map[j, i, k];
		}

		// not public in Unity either: LevelEditor reaches it by reflection
		void SetBasemapDirty (bool dirty) { basemapDirty = dirty; }
	}

	public sealed class Terrain : Behaviour
	{
		public TerrainData terrainData { get; set; }
		// height of the terrain under the world position, relative to the terrain's position
		public float SampleHeight (Vector3 worldPosition)
		{
			if (terrainData == null) return 0f;
			Vector3 p = worldPosition - transform.position;
			Vector3 s = terrainData.size;
			return terrainData.GetInterpolatedHeight (s.x != 0 ? p.x / s.x : 0, s.z != 0 ? p.z / s.z : 0);
		}
	}
}
