/*
 * At Start, points this object's SkinnedMeshRenderer at the mesh and bones of the original
 * object's renderer. Bones are matched by name, so this renderer's bone order is kept.
 */
using UnityEngine;

public class resetbonemap : MonoBehaviour {

	public GameObject original;
	internal SkinnedMeshRenderer skin;
	void Awake () {
	}

	void Start () {
		int foundBoneCount = 0;
		SkinnedMeshRenderer smr = this.GetComponent<SkinnedMeshRenderer>();

		SkinnedMeshRenderer orSmr = original.GetComponent<SkinnedMeshRenderer>();
		// The first name match wins when names repeat; bones with no match stay null in the new
		// array.
		Transform[] bones = new Transform[smr.bones.Length];
		for(int x = 0; x < smr.bones.Length; x++)
		{
			for(int y = 0; y < orSmr.bones.Length; y++)
			{
				if(smr.bones[x].name == orSmr.bones[y].name)
				{
					bones[x] = orSmr.bones[y];
					Debug.Log("Found bone: " + x + " x " + y);
					foundBoneCount++;
					break;
				}
			}
		}

		Debug.Log("Found bones: " + foundBoneCount);
		smr.sharedMesh = orSmr.sharedMesh;
		smr.bones = bones;
	}
}
