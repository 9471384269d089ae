/*
 * Compares two dotted version strings on their first three numeric parts and returns 1, -1 or 0,
 * in the manner of a comparer.
 */
using UnityEngine;

public class VersionUtils : MonoBehaviour
{
  public static int CompareVersionAToB(string a, string b)
  {
    string[] aSplit = a.Split('.');
    string[] bSplit = b.Split('.');

    int result_a = -1, result_b = -1;
    // Each string needs at least three dot-separated parts or the indexing throws; a part that
    // fails to parse counts as 0, so 1.2.3 beats 1.2.x.
    int.TryParse(aSplit[0], out result_a);
    int.TryParse(bSplit[0], out result_b);
    if(result_a > result_b)
      return 1;
    else if (result_a < result_b)
      return -1;

    result_a = result_b = -1;
    int.TryParse(aSplit[1], out result_a);
    int.TryParse(bSplit[1], out result_b);
    if (result_a > result_b)
      return 1;
    else if (result_a < result_b)
      return -1;

    result_a = result_b = -1;
    int.TryParse(aSplit[2], out result_a);
    int.TryParse(bSplit[2], out result_b);
    if (result_a > result_b)
      return 1;
    else if (result_a < result_b)
      return -1;

    return 0;
  }
}
