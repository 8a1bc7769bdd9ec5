// Stand-in for Unity's Renderer, MeshRenderer and SkinnedMeshRenderer: no drawing; world bounds from the transform and
// a described local box, materials, lightmap settings, and visibility from the main camera's view.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		// the local box the mesh would fill (there are no meshes): the scene/prefab JSON sets center and size
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public Material sharedMaterial;
		public int lightmapIndex = -1;
		public Vector4 lightmapTilingOffset = new Vector4(1, 1, 0, 0);
		public bool isVisible { get; private set; }
		Material instance;

		public Bounds bounds { get { return Physics.worldBox(transform, center, size); } }

		// this renderer's own copy of its material, made on first use as Unity does
		public Material material
		{
			get
			{
				if (sharedMaterial != instance) sharedMaterial = instance = new Material(sharedMaterial);
				return instance;
			}
		}

		// once per frame after LateUpdate
		internal static void UpdateVisibility()
		{
			Camera cam = Camera.main;
			foreach (Renderer r in Engine.All<Renderer>()) {
				bool visible = r.enabled && r.gameObject.activeInHierarchy && cam != null && cam.sees(r.bounds);
				if (visible == r.isVisible) continue;
				r.isVisible = visible;
				Engine.Send(r.gameObject, visible ? "OnBecameVisible" : "OnBecameInvisible", null);
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }
}
