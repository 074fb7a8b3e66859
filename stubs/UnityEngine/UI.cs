// Stand-in for UnityEngine.UI and UnityEngine.EventSystems: the components keep their values and
// run their events; nothing is laid out or drawn.
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
    public class EventSystem : UIBehaviour { }
    public class StandaloneInputModule : UIBehaviour { }

    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 pressPosition;
        public Vector2 delta;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public interface IEventSystemHandler { }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public enum CanvasUpdate { Prelayout, Layout, PostLayout, PreRender, LatePreRender }

    /// <summary>
    /// FillMesh does nothing in this stub, so meshes stay empty. Unity's writes the helper's
    /// vertices and triangles into the mesh.
    /// </summary>
    public class VertexHelper
    {
        public void Clear() { }
        public void FillMesh(Mesh mesh) { }
    }

    public class Graphic : UIBehaviour
    {
        private static Material defaultMaterial;
        private Material graphicMaterial;
        private bool verticesDirty, materialDirty;
        private Mesh workerMesh;
        public Color color = Color.white;

        public virtual Material material
        {
            get { return graphicMaterial ?? (defaultMaterial = defaultMaterial ?? new Material()); }
            set { graphicMaterial = value; SetMaterialDirty(); }
        }
        public virtual Texture mainTexture { get { return material.mainTexture; } }
        public CanvasRenderer canvasRenderer
        {
            get { return GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>(); }
        }

        public virtual void SetVerticesDirty() { verticesDirty = true; UnityPlayer.dirtyGraphics.Add(this); }
        public virtual void SetMaterialDirty() { materialDirty = true; UnityPlayer.dirtyGraphics.Add(this); }

        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }

        // Hands the graphic's mesh and material to its CanvasRenderer.
        public virtual void Rebuild(CanvasUpdate update)
        {
            if (update != CanvasUpdate.PreRender) return;
            if (verticesDirty)
            {
                VertexHelper vh = new VertexHelper();
                OnPopulateMesh(vh);
                vh.FillMesh(workerMesh = workerMesh ?? new Mesh());
                canvasRenderer.SetMesh(workerMesh);
                verticesDirty = false;
            }
            if (materialDirty)
            {
                canvasRenderer.SetMaterial(material, 0);
                canvasRenderer.SetTexture(mainTexture);
                materialDirty = false;
            }
        }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        /// <summary>
        /// A plain field: setting it marks nothing dirty. Unity's text property calls
        /// SetVerticesDirty when the value changes.
        /// </summary>
        public string text = string.Empty;
    }

    public class Image : MaskableGraphic
    {
        /// <summary>
        /// A plain field with no clamp and no dirty marking. Unity's fillAmount clamps to 0..1 and
        /// marks the vertices dirty.
        /// </summary>
        public float fillAmount = 1;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Selectable : UIBehaviour { }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled) onClick.Invoke();
        }

        protected internal override void OnCloned() { onClick = new ButtonClickedEvent(); }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        private bool on;

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                // The group is looked up on the parent object here. Unity's Toggle uses its own
                // group field, which can point to a ToggleGroup anywhere.
                ToggleGroup group = transform.parent == null ? null : transform.parent.GetComponent<ToggleGroup>();
                if (value && group != null) group.TurnOffOthers(this);
                onValueChanged.Invoke(value);
            }
        }

        protected internal override void OnCloned() { onValueChanged = new ToggleEvent(); }
    }

    // The toggles under the object that holds the group: switching one on switches the others off.
    public class ToggleGroup : UIBehaviour
    {
        internal void TurnOffOthers(Toggle on)
        {
            foreach (Transform child in transform.children)
            {
                Toggle other = child.GetComponent<Toggle>();
                if (other != null && other != on) other.isOn = false;
            }
        }
    }

    public class Slider : Selectable
    {
        public float minValue = 0, maxValue = 1;
        private float sliderValue;
        public float value { get { return sliderValue; } set { sliderValue = Mathf.Clamp(value, minValue, maxValue); } }
    }

    public class GraphicRaycaster : UIBehaviour { }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize }
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }
        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution;
        public ScreenMatchMode screenMatchMode;
    }
}
