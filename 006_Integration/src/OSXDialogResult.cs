/*
 * Yes and no dialog answers, carried as the integer codes 1000 and 1001.
 */
using UnityEngine;

public enum OSXDialogResult : int {
    YES = 1000,
    NO = 1001,
}
