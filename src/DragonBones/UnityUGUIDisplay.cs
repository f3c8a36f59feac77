/*
 * Draws DragonBones geometry through uGUI by handing an externally built sharedMesh to the
 * CanvasRenderer, instead of generating vertices itself. The mesh is set during the PreRender
 * rebuild unless the renderer is culled. Update sets it again every frame. Setting texture marks
 * the material dirty only when the value changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DragonBones
{
    /// <summary>
    /// - 使用 Unity uGUI 系统显示 Dragonbones 动画。
    /// </summary>
    /// <version>DragonBones 4.5</version>
    /// <language>zh_CN</language>
    [DisallowMultipleComponent]
    [RequireComponent(typeof(CanvasRenderer), typeof(RectTransform))]
    [ExecuteInEditMode]
    public class UnityUGUIDisplay : MaskableGraphic
    {
        [HideInInspector]
        public Mesh sharedMesh;
        private Texture _texture = null;
        
        /// <private/>
        public override Texture mainTexture
        {
            get
            {
                // Until a texture is assigned, rendering uses the material's own main texture.
                return _texture == null ? this.material.mainTexture : _texture;
            }
        }
        /// <summary>
        /// - 用于显示动画的纹理。
        /// </summary>
        /// <version>DragonBones 4.5</version>
        /// <language>zh_CN</language>
        public Texture texture
        {
            set
            {
                // Assigning the same texture again returns early, so the material is not rebuilt
                // for no change.
                if (_texture == value)
                {
                    return;
                }

                _texture = value;
                SetMaterialDirty();
            }
            get
            {
                return _texture;
            }
        }
        
        /// <private/>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            // The vertex helper is left empty, so uGUI's own mesh contributes nothing; the visible
            // geometry comes only from sharedMesh.
            vh.Clear();
        }
        
        /// <private/>
        public override void Rebuild(CanvasUpdate update)
        {
            base.Rebuild(update);

            if (this.canvasRenderer.cull)
            {
                return;
            }
            if (update == CanvasUpdate.PreRender)
            {
                canvasRenderer.SetMesh(this.sharedMesh);
            }
        }

        private void Update()
        {
            // Because of ExecuteInEditMode, this also runs in the editor, and it ignores the cull
            // flag that Rebuild checks.
            canvasRenderer.SetMesh(this.sharedMesh);
        }
    }
}
