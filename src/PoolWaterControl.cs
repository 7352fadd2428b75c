/*
 * Scrolls the material's main and bump textures together at waveSpeed per second, wrapping each
 * offset component into 0..1.
 */
using UnityEngine;

public class PoolWaterControl : MonoBehaviour {

	public Vector2 waterOffset,waveSpeed = Vector2.one;

	void Start () {
		waterOffset = renderer.material.mainTextureOffset;
	}
	void Update () {
		waterOffset += waveSpeed*Time.deltaTime;
		waterOffset.x = Mathf.Repeat(waterOffset.x,1);
		waterOffset.y = Mathf.Repeat(waterOffset.y,1);

		renderer.material.SetTextureOffset("_MainTex",waterOffset);
		renderer.material.SetTextureOffset("_BumpMap",waterOffset);
	}
}
