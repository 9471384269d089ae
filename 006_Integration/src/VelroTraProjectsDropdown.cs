/*
 * Base for the dialog's filter dropdowns: subclasses fill their items in Initialize, and open and
 * close requests go to projectsDialog, which must be assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class VelroTraProjectsDropdown : MonoBehaviour{

    public GameObject itemPrefab;
    public GameObject dropdownList;
    public GridLayoutGroup gridLayoutGroup;
    public VelroTraProjectsDialog projectsDialog;
    public Text label;

    public abstract void Initialize();

    public void OpenDropdown(){
        projectsDialog.OpenDropdown(this);
    }

    public void CloseDropdown(){
        projectsDialog.CloseDropdowns();
    }
}
