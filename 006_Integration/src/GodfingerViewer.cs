/*
 * Creates a coloured marker from godfingerPrefab under each player named by a visible godfinger
 * entry, skipping players missing from Board3DManager.playerHash. The marker instances and their
 * source entries are kept in two index-aligned arrays. UpdateVisibilityForFrame then toggles each
 * marker by its entry's frame range, and DestroyGodfingers destroys the instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GodfingerViewer : MonoBehaviour
{
    private readonly Vector3 DEFAULT_SCALE = new Vector3(0.35f, 2f, 0.35f);

    public GameObject godfingerPrefab;

    private GameObject[] godfingerObjects;
    private GodfingerView[] referenceGodfingerModels;

    public void CreateGodfingers(Godfingers godfingers)
    {
        var godfingersToRender = new List<GameObject>();
        var godfingerReferenceModels = new List<GodfingerView>();
        for (int i = 0; i < godfingers.godfingerList.Count; i++)
        {
            var godfingerView = godfingers.godfingerList[i];
            if (!godfingerView.isVisible) continue;
            var playerTransform = GetPlayerTransform(godfingerView.playerGuid);
            if (playerTransform == null) continue; //jogador não está em campo
            var godfinger = InstantiateGodfinger();
            SetGodfingerColor(godfinger, godfingerView.color);

            // Parenting with worldPositionStays false keeps the prefab's local placement relative
            // to the player, and the fixed scale is applied after that.
            godfinger.transform.SetParent(playerTransform, false);
            godfinger.transform.localScale = DEFAULT_SCALE;
            // A marker starts visible only when its range begins at frame 0.
            godfinger.SetActive(godfingerView.startIndex == 0);
            godfingersToRender.Add(godfinger);
            godfingerReferenceModels.Add(godfingerView);
        }
        this.godfingerObjects = godfingersToRender.ToArray();
        this.referenceGodfingerModels = godfingerReferenceModels.ToArray();
    }

    public void DestroyGodfingers()
    {
        if(godfingerObjects != null)
        {
            for (int i = 0; i < godfingerObjects.Length; i++)
            {
                Destroy(godfingerObjects[i]);
            }
            godfingerObjects = null;
        }
    }

    Transform GetPlayerTransform(Guid playerGuid)
    {
        if (Board3DManager.playerHash.ContainsKey(playerGuid))
        {
            return ((GameObject)Board3DManager.playerHash[playerGuid]).transform;
        }
        return null;
    }

    GameObject InstantiateGodfinger()
    {
        return GameObject.Instantiate(godfingerPrefab);
    }

    void SetGodfingerColor(GameObject godfingerObject, Color color)
    {
        // Colours the first child's Renderer. Reading material gives that renderer its own
        // material instance, so other markers keep their colour.
        Renderer renderer = godfingerObject.transform.GetChild(0).gameObject.GetComponent<Renderer>();
        renderer.material.color = color;
    }

    public void UpdateVisibilityForFrame(int currentFrameIndex)
    {
        if (godfingerObjects == null) return;
        for (int i = 0; i < godfingerObjects.Length; i++)
        {
            GodfingerView referenceGodfingerView = this.referenceGodfingerModels[i];
            // The range is inclusive, and endIndex -1 means it has no end. With start 2 and end 5,
            // frames 2 to 5 show the marker.
            if (currentFrameIndex >= referenceGodfingerView.startIndex
                && (referenceGodfingerView.endIndex == -1 || currentFrameIndex <= referenceGodfingerView.endIndex))
            {
                godfingerObjects[i].SetActive(true);
            }
            else
            {
                godfingerObjects[i].SetActive(false);
            }
        }
    }
}
