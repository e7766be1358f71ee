/*
 * Scrolls the main texture offset of this object's material by moveSpeedVector units per second.
 */
using UnityEngine;

public class TexMover : MonoBehaviour {
	
	private const string texName = "_MainTex";
	
	public Vector2 moveSpeedVector;
	
	private Material mainMat;
	private Vector2 currentOffset;
	
	void Start () {
		mainMat = gameObject.renderer.material;
		currentOffset = mainMat.GetTextureOffset(texName);
	}
	
	void Update () {
		// Applies the offset before advancing it, so the first frame shows the starting offset.
		mainMat.SetTextureOffset(texName, currentOffset);
		currentOffset += moveSpeedVector * Time.deltaTime;
	}
}
