/*
 * Draws a selector for a script and returns the chosen script, updating the method name through
 * ref.
 */
using UnityEngine;

public interface IGUIScriptSelector
{
  MonoBehaviour DrawScriptSelection( MonoBehaviour script, ref string method );
}
