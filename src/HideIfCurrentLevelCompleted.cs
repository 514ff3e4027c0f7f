using UnityEngine;

public class HideIfCurrentLevelCompleted : MonoBehaviour {
	
	public UISprite sprite;
	
	// Use this for initialization
	private void Awake() {
		 // Subscribed from Awake until destroy, so it reacts even while disabled.
		 LevelTransition.levelAlreadyCompleted += Hide;
	}
	
	private void OnDestroy() {
		LevelTransition.levelAlreadyCompleted -= Hide;
	}
	
	private void Start() {
		
	}
	
	private void OnEnabled() {
		
	}
	
	private void Hide() {
		// Hides by making the material transparent. The object stays active.
		sprite.material.color = Color.clear;
	}
	
	// Update is called once per frame
	private void Update() {
		
	}
}
