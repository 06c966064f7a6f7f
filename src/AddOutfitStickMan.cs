/*
 * Applies one color to a stick figure's body and torso parts. The SpriteRenderer arrays are tinted
 * by SetSkinStickMan and the Image arrays by SetSkinStickManUI, and neither method touches the
 * other method's set.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddOutfitStickMan : MonoBehaviour
{
	public void SetSkinStickMan(Color color)
	{
		for (int i = 0; i < this.spriteBody.Length; i++)
		{
			this.spriteBody[i].color = color;
		}
		for (int j = 0; j < this.torsoSprite.Length; j++)
		{
			this.torsoSprite[j].color = color;
		}
	}

	public void SetSkinStickManUI(Color color)
	{
		for (int i = 0; i < this.imgBody.Length; i++)
		{
			this.imgBody[i].color = color;
		}
		for (int j = 0; j < this.torsoImg.Length; j++)
		{
			this.torsoImg[j].color = color;
		}
	}

	public SpriteRenderer[] spriteBody;

	public Image[] imgBody;

	public SpriteRenderer[] torsoSprite;

	public Image[] torsoImg;

	public Transform[] body;

	public OufitController outfit;
}
