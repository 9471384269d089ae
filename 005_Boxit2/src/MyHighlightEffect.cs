/*
 * Draws an extra highlight pass over a list of renderers each time a camera renders, while the
 * highlight flag is on. Setup records the current settings in the previous-value fields, fills the
 * renderer list from children when it is empty, and builds one clone of the reference material per
 * renderer. FixedUpdate compares the settings against those records and rebuilds when the
 * reference material or a color has changed. OnRenderObject pairs renderers with clones by
 * position, so both lists must stay in the same order.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Rendering;


public class MyHighlightEffect : MonoBehaviour {
        [SerializeField]
        List<Renderer> targetRenderers;
        float previousAlphaCut = 0;
        /// <summary>
        /// Clones owned by this component, one per target renderer at the same index;
        /// ClearMaterials destroys them.
        /// </summary>
        public List<Material> highlightMaterials = new List<Material>();
        public Color highlightColor;
        Color previousColor;
        public Color outlineColor;
        Color previousOutlineColor;
        bool highlighted = false;
        public Material referenceHighlightMaterial;
        Material previousRefMaterial;
        [Range(0f, 1f)]
        public float alphaCutOff = 0.1f;
        void OnRenderObject() {
                if(!highlighted) {
                        return;
                }
                // Skips cameras whose culling mask excludes this object's layer; for example,
                // layer 8 tests bit 1 << 8 = 256.
                if((Camera.current.cullingMask & (1 << gameObject.layer)) != 0 && targetRenderers != null && targetRenderers.Count > 0) {
                        CommandBuffer cmd = new CommandBuffer();
                        // i advances for every renderer, including skipped invisible or disabled
                        // ones, so it keeps pointing at the clone built for that renderer.
                        int i = 0;
                        foreach(Renderer rend in targetRenderers) {
                                if(rend.isVisible && rend.enabled) {
                                        cmd.DrawRenderer(rend, highlightMaterials[i]);
                                }
                                i++;
                        }
                        Graphics.ExecuteCommandBuffer(cmd);
                }
        }

        public void FixedUpdate() {
                if(highlighted) {
                        if(referenceHighlightMaterial != previousRefMaterial || previousColor != highlightColor || previousOutlineColor != outlineColor) {
                                Setup();
                        }
                }
        }

        public void OnEnable() {
                Setup();
        }

        public void Refresh() {
                Setup();
        }

        void Setup() {
                // With no reference material there is nothing to clone, so the recorded values and
                // the existing clones are left as they are.
                if(referenceHighlightMaterial == null) {
                        return;
                }
                previousColor = highlightColor;
                previousRefMaterial = referenceHighlightMaterial;
                previousAlphaCut = alphaCutOff;
                previousOutlineColor = outlineColor;
                ClearMaterials();
                if(targetRenderers == null || targetRenderers.Count == 0) {
                        // Passing true also collects renderers on inactive children.
                        targetRenderers = new List<Renderer>(GetComponentsInChildren<Renderer>(true));
                }
                SetupMaterials();
        }

        public void SetRenderers(List<Renderer> renderers, bool setupMaterialsToo = false) {
                // Only the list reference is stored, so later changes the caller makes to that
                // list also change what gets highlighted.
                targetRenderers = renderers;
                if(setupMaterialsToo)
                        SetupMaterials();
        }

        void ClearMaterials() {
                if(highlightMaterials != null && highlightMaterials.Count > 0) {
                        foreach(Material m in highlightMaterials) {
                                Destroy(m);
                        }
                }
                highlightMaterials.Clear();
        }

        void SetupMaterials() {
                ClearMaterials();
                if(targetRenderers != null && referenceHighlightMaterial != null) {
                        foreach(Renderer rend in targetRenderers) {
                                // Each renderer gets its own copy, so its texture and colors can
                                // be set without touching the shared reference material.
                                Material highlightMat = Instantiate(referenceHighlightMaterial);
                                highlightMaterials.Add(highlightMat);


                                // Both materials must have a main texture for the copy, so the
                                // highlight uses the renderer's texture, offset and scale.
                                if(highlightMat.HasProperty("_MainTex") && rend.material.HasProperty("_MainTex")) {
                                        highlightMat.mainTexture = rend.material.mainTexture;
                                        highlightMat.mainTextureOffset = rend.material.mainTextureOffset;
                                        highlightMat.mainTextureScale = rend.material.mainTextureScale;
                                }
                                highlightMat.SetFloat("_CutOff", alphaCutOff);

                                // An all-zero color counts as unset and keeps the reference
                                // material's _Color. For example, (0,0,0,0) is skipped, while
                                // opaque black (0,0,0,1) is applied.
                                if(highlightColor.a != 0 || highlightColor.r != 0 || highlightColor.g != 0 || highlightColor.b != 0) {
                                        highlightMat.SetColor("_Color", highlightColor);
                                }
                                if(outlineColor.a != 0 || outlineColor.r != 0 || outlineColor.g != 0 || outlineColor.b != 0) {
                                        highlightMat.SetColor("_OutlineColor", outlineColor);
                                }
                        }
                }
        }

        public void ClearRenderers()
        {
                if (targetRenderers != null)
                {
                        // The list is emptied in place, so a later Setup refills it from the
                        // children.
                        targetRenderers.Clear();
                }
                ClearMaterials();
        }

        public void SetHighlighted(bool activate) {
                highlighted = activate;
                // Enabling the component triggers OnEnable and therefore Setup. Disabling it also
                // stops FixedUpdate from checking for changes.
                this.enabled = activate;
                if(!highlighted) {
                        ClearMaterials();
                } else {
                        // Clones are usually already built by the OnEnable call above. They are
                        // only built here if the list is still empty, for example when the
                        // component was already enabled.
                        if(highlightMaterials == null || highlightMaterials.Count == 0)
                                SetupMaterials();
                }
        }

        public void AddRenderer(Renderer r)
        {
                if (targetRenderers == null)
                {
                        targetRenderers = new List<Renderer>();
                }
                // The new renderer gets no clone until Refresh or SetupMaterials runs again.
                targetRenderers.Add(r);
        }
}
