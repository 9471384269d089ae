/*
 * Answers to a prompt asking the user to rate the app, as the integer codes 1000 to 1002.
 */
using UnityEngine;

public enum OSXRateResult : int {
    RATED = 1000,
    REMIND = 1001,
    DECLINED = 1002,
}
