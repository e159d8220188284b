using UnityEngine;

/// <summary>
/// The box of suggestions under a MaterialInput; touching it or anything in it keeps the input
/// selected.
/// </summary>
public class AutoCompleteBox : MonoBehaviour
{
	public bool IsChild(GameObject obj)
	{
		if (obj == null)
		{
			return false;
		}
		for (Transform t = obj.transform.parent; t != null; t = t.parent)
		{
			if (t == transform)
			{
				return true;
			}
		}
		return false;
	}
}
