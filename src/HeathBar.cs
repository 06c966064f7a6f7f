using UnityEngine;

/// <summary>
/// Keeps a pooled health bar under the fighter it belongs to.
/// </summary>
public class HeathBar : MonoBehaviour
{
	public StickMan stickMan;

	private void LateUpdate()
	{
		// A destroyed fighter compares equal to null, so the bar stops following it.
		if (stickMan != null)
		{
			stickMan.SetPostionHealthBar(gameObject);
		}
	}
}
