/*
 * Pairs a completed and an incompleted sprite for one level's icon.
 */
using UnityEngine;

public class LevelIcon : MonoBehaviour
{
	public UISprite				completedSprite;
	public UISprite				incompletedSprite;
}
