using UnityEngine;
using System;

#if UNITY_EDITOR
using UnityEditor;
#endif

[ExecuteInEditMode]
public class LevelSequenceColors : MonoBehaviour
{
	// Variables
	public SequenceColor[] sequenceColors;
	
	public Texture2D defaultEdgeHighlightTexture;
	
	// Methods
	public SequenceColor GetSequenceColor(LevelSequence seq)
	{
		for (int i = 0; i < this.sequenceColors.Length; i++)
		{
			if (this.sequenceColors[i].sequence == seq)
			{
				return this.sequenceColors[i];
			}
		}
		
		return null;
	}
	
	public Color GetLabelColorForSequence(LevelSequence seq)
	{
		return this.GetSequenceColor(seq).titleColor;
	}
	
	public Color GetFontColorForSequence(LevelSequence seq)
	{
		return this.GetSequenceColor(seq).fontColor;
	}
	
	public Color GetBannerColorForSequence(LevelSequence seq)
	{
		return this.GetSequenceColor(seq).bannerColor;
	}
	
	public Color GetBadgeColorForSequence(LevelSequence seq)
	{
		return this.GetSequenceColor(seq).badgeColor;
	}
	
	public Texture2D GetEdgeHighlightTextureForSequence(LevelSequence seq)
	{
		if (seq != null)
		{
			Texture2D edgeHighlightTexture = this.GetSequenceColor(seq).edgeHighlightTexture;
			if (edgeHighlightTexture != null)
			{
				return edgeHighlightTexture;
			}
		}
		return this.defaultEdgeHighlightTexture;
	}
	

	[Serializable]
	public class SequenceColor
	{
		[HideInInspector]
		[SerializeField]
		public string resourceName;
		public LevelSequence sequence;
		
		public Color titleColor;
		
		public Color fontColor;
		
		public Color bannerColor;
		
		public Color badgeColor;
		
		public Texture2D edgeHighlightTexture;
	}
}
