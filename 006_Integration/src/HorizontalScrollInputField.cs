/*
 * Declares an InputField subclass that adds and overrides nothing, so it behaves as a plain
 * InputField.
 */
using UnityEngine;
using UnityEngine.UI;

public class HorizontalScrollInputField : InputField
{
}
