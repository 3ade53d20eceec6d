/*
 * Makes a circle sprite grow and fade along with its parent: Awake hides the sprite, and each
 * Update sizes it from the parent's x scale and copies the alpha of the parent's first child
 * sprite.
 */
using UnityEngine;
/**
    マップ上スタートの光の演出スクリプト
*/
public class GmapCircleEffect : MonoBehaviour {
	private GameObject		_parent;	// 親オブジェクト
	private SpriteRenderer	_sprite;	// スプライト
	/**
		起動時コール
	*/
	void Awake() {
		_parent		= transform.parent.gameObject;
		_sprite		= transform.GetChild(0).gameObject.GetComponent <SpriteRenderer>();
		Color color	= _sprite.color;
		color.a		= 0;
		_sprite.color = color;
	}
	/**
		スタートコール
	*/
	void Start() {
	}
	/**
		実行更新
	*/
	void Update() {
		Color color		= _sprite.color;
		Vector3 scale	= transform.localScale;
		Vector3 p_scale = _parent.transform.localScale;
		SpriteRenderer parent_spr = _parent.transform.GetChild(0).GetComponent <SpriteRenderer>();
		Color p_color = parent_spr.color;
		if ((p_scale.x > 1) && (p_color.a != 0)) {
			// Example: a parent x scale of 1.5 gives 0.5 × 1.2 = 0.6. In the hidden case the scale
			// keeps its last value.
			float size	= (p_scale.x-1) * (p_scale.x * 0.8f);
			scale.x		= size;
			scale.y		= size;
			color.a		= Mathf.Clamp(size-0.5f, 0, 1);
			color.a		= p_color.a;
		} else {
			color.a		= 0;
		}
		_sprite.color	= color;
		transform.localScale	= scale;
	}
}
