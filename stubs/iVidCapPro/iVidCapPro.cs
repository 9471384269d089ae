// Stands in for iVidCapPro (the iOS video capture plug-in): a recorder component that records nothing.
using UnityEngine;

public class iVidCapPro : MonoBehaviour
{
}
