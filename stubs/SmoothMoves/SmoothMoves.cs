// Small replacement for the SmoothMoves 2D animation library: a bone sprite keeps its texture name, colour and
// scale, a bone animation the clip it plays; nothing is drawn.
using UnityEngine;

namespace SmoothMoves
{
	public class Sprite : MonoBehaviour
	{
		public Vector2 scale = new Vector2(1f, 1f);
		public string textureName;
		public Color color = Color.white;

		public void SetTextureName(string textureName)
		{
			this.textureName = textureName;
		}

		public void SetColor(Color color)
		{
			this.color = color;
		}
	}

	public class BoneAnimation : MonoBehaviour
	{
		public string playing;

		public void Play(string animationName)
		{
			playing = animationName;
		}

		public void Stop()
		{
			playing = null;
		}
	}
}
