/*
 * UGUI graphic that shows a mesh supplied from outside instead of building its own geometry.
 * OnPopulateMesh leaves the vertex helper empty. sharedMesh is pushed to the CanvasRenderer in
 * Rebuild at PreRender and again in every Update. The texture property overrides the material's
 * texture for mainTexture.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DragonBones
{
    [ExecuteInEditMode]
    [DisallowMultipleComponent]
    [RequireComponent(typeof(CanvasRenderer), typeof(RectTransform))]
    public class UnityUGUIDisplay : MaskableGraphic
    {
        [HideInInspector]
        public Mesh sharedMesh;

        /// <inheritDoc />
        public override Texture mainTexture { get { return _texture == null ? material.mainTexture : _texture; } }

        private Texture _texture;
        public Texture texture
        {
            get { return _texture; }
            set
            {
                // Assigning the same texture returns early, so the material is not marked dirty
                // for nothing.
                if (_texture == value)
                {
                    return;
                }

                _texture = value;
                // Marking the material dirty makes the canvas fetch mainTexture again, which now
                // returns the new texture.
                SetMaterialDirty();
            }
        }

        /// <inheritDoc />
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            // The graphic's own vertex data stays empty; whatever is visible comes from
            // sharedMesh.
            vh.Clear();
        }

        /// <inheritDoc />
        public override void Rebuild(CanvasUpdate update)
        {
            base.Rebuild(update);

            // A culled renderer gets no mesh.
            if (canvasRenderer.cull)
            {
                return;
            }

            if (update == CanvasUpdate.PreRender)
            {
                canvasRenderer.SetMesh(sharedMesh);
            }
        }

        private void Update()
        {
            // With ExecuteInEditMode this also runs in the editor. Setting the mesh every frame
            // shows changes to sharedMesh without waiting for a rebuild.
            canvasRenderer.SetMesh(sharedMesh);
        }
    }
}
