/*
 * Scrolls the material's main texture upward at textureMovementSpeed offset units per second,
 * after setting its tiling once in Start. The offset wraps to 0 on reaching 1, which shows the
 * same image as 1.
 */
using UnityEngine;

public class MoveTexture : MonoBehaviour {

    public float textureMovementSpeed, tilingX, tilingY;
    private float textureOffsetY;

	// Use this for initialization
	void Start () {

        transform.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0f));
        transform.renderer.material.SetTextureScale("_MainTex", new Vector2(tilingX, tilingY));

	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void LateUpdate(){
        textureOffsetY += Time.deltaTime * textureMovementSpeed;
        transform.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, textureOffsetY));

        if(textureOffsetY >= 1f)
            textureOffsetY = 0f;
	}
}
