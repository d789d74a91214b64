/*
 * On Start, assigns a random sprite from the array to the SpriteRenderer, then removes this
 * component.
 */
using UnityEngine;

namespace Match3Engine
{
	public class RandomSprite : MonoBehaviour
	{
		public Sprite[] sprites;

		private void Start()
		{
			int index = Random.Range(0, sprites.Length);
			GetComponent<SpriteRenderer>().sprite = sprites[index];
			UnityEngine.Object.Destroy(this);
		}
	}
}
