// Stand-in for Unity's CanvasRenderer: it keeps the mesh, material and texture that a graphic
// hands it, and draws nothing.
namespace UnityEngine
{
    public class CanvasRenderer : Component
    {
        public bool cull;
        public Mesh mesh { get; private set; }
        public Material material { get; private set; }
        public Texture texture { get; private set; }
        public void SetMesh(Mesh newMesh) { mesh = newMesh; }
        public void SetMaterial(Material newMaterial, int index) { material = newMaterial; }
        public void SetTexture(Texture newTexture) { texture = newTexture; }
    }
}
