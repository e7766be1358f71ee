using UnityEngine;

public class StairsConstructor : MonoBehaviour {
	
	/// <summary>
	/// With the default vertical scale, 10 stairs make a mesh 2.9 high and a collider 3.4 high
	/// after the 0.5 padding.
	/// </summary>
	private const float STAIR_HEIGHT = 0.29f;
	private const float STAIR_WIDTH = 1f;
	private const float STAIR_DEPTH = 2f;
	private const float VERTICAL_DOUBLE_PADDING = 0.5f; 
	
	public int stairsCount;
	public float u_size;
	public float v_size;
	
	//старое выставленное значение stairsCount
	private int currentStairsCount;
	
	//нижняя-левая точка графической поверхности лестницы, задается в мировых координатах
	private Vector3 resizePos;
	
	void Start ()
	{
	
	}
	
	private GameObject CreateStair() {
		GameObject stair = new GameObject("stair");
		BoxCollider stairCollider = stair.AddComponent<BoxCollider>();
		// The center Y is half of STAIR_HEIGHT, so each step's box sits on its pivot; Z is shifted
		// by half the depth behind it.
		stairCollider.center = new Vector3(0, 0.145f, -STAIR_DEPTH/2);
		stairCollider.size = new Vector3(STAIR_WIDTH, STAIR_HEIGHT, STAIR_DEPTH);
		return stair;
	}
	
	/// <summary>
	/// Calculates resize position - bottom left point of the
	/// mesh surface and preserve its default position
	/// </summary>
	private void UpdateResizePos() {
		// Only the bottom edge is kept; X and Z stay at the current transform values when the mesh
		// moves.
		resizePos = new Vector3(0,
			renderer.bounds.min.y, 0);
	}
	
	/// <summary>
	/// Moves the mesh.
	/// </summary>
	private void UpdateMeshPos() {
		// Puts the bottom of the new bounds back where the old bottom was, so the stairs grow
		// upward.
		transform.position = new Vector3(transform.position.x,
			resizePos.y + renderer.bounds.size.y/2, transform.position.z);
	}
	
	/// <summary>
	/// Sets the size of the mesh
	/// </summary>
	/// <param name='count'>
	/// Count of the stairs
	/// </param>
	private void SetMeshSize(int count){
		// Must run before the mesh is replaced, because it reads the old renderer bounds.
		UpdateResizePos();
		
		float wm = STAIR_WIDTH / 2;
		float hm = count*STAIR_HEIGHT/2;
		
		// пересоздаем меш спрайта
		Mesh spriteMesh = new Mesh();
		// A new mesh is assigned on every call; the old one is not destroyed here.
		GetComponent<MeshFilter>().mesh = spriteMesh;
		spriteMesh.vertices = new Vector3[] {
			new Vector3(-wm, hm, 0),
			new Vector3(wm, -hm, 0),
			new Vector3(-wm, -hm, 0),
			new Vector3(wm, hm, 0)
		};
		
		//правильно задаем текстурные координаты
		spriteMesh.uv = new Vector2[] {
			new Vector2(0,0),
			new Vector2(0, v_size),
			new Vector2(u_size, v_size),
			new Vector2(u_size, 0)
		};
		
		//соединяем точки между собой
		spriteMesh.triangles = new int[] {
			0,1,2,
			1,0,3
		};
		
		spriteMesh.RecalculateNormals();
		spriteMesh.RecalculateBounds();
		
		UpdateMeshPos();
	}
	

	/// <summary>
	/// Добавляет или удаляет ступеньки лестницы
	/// и расставляет их по высоте
	/// </summary>
	private void SetStairs() {
			
		// The child count is the real number of steps, so objects added by hand as children are
		// counted as steps too.
		currentStairsCount = transform.childCount;
		// Добавляем или убираем ступеньки при изменении размера
		if (currentStairsCount != stairsCount){
			int toAddCount = stairsCount - currentStairsCount;
			if (toAddCount > 0){
				for(int i = 0; i<toAddCount;i++){
					GameObject obj_stair = CreateStair();
					obj_stair.tag = "stair_item";
					obj_stair.transform.parent = transform;
					obj_stair.transform.localScale = new Vector3(1, 1, 1);	
				}
			} else{
				for(int i = 0; i<(-toAddCount);i++){
					// Removes from the front; DestroyImmediate is needed so the child count drops
					// at once in the editor.
					DestroyImmediate(transform.GetChild(0).gameObject);	
				}	
			}
			
			//задаем координаты лестницы в редакторе
			int levelCount = 0;
			foreach (Transform childStair in transform){
				// Steps are stacked from the mesh bottom, each one STAIR_HEIGHT above the
				// previous.
				childStair.position = new Vector3(transform.position.x, renderer.bounds.min.y + levelCount*STAIR_HEIGHT, transform.position.z);
				levelCount++;
			}
			currentStairsCount = stairsCount;
		}
	}
	
	/// <summary>
	/// Sets the size of the collider
	/// </summary>
	private void SetColliderSize(int count){
		// The collider is 0.4 wider than a step and half a unit taller than all steps together.
		GetComponent<BoxCollider>().size = new Vector3(STAIR_WIDTH + 0.4f, count * STAIR_HEIGHT + VERTICAL_DOUBLE_PADDING, STAIR_DEPTH);
	}
	
	/// <summary>
	/// Sets the UV size.
	/// </summary>
	/// <param name='u'>
	/// width of the texture
	/// </param>
	/// <param name='v'>
	/// height of the texture
	/// </param>
	private void SetUvSize(float u, float v) {
		 Vector2[] uv = new Vector2[4];
		 uv[0] = new Vector2(u, 0);
		 uv[1] = new Vector2(0, v);
		 uv[2] = new Vector2(u, v);
		 uv[3] = new Vector2(0, 0);
		GetComponent<MeshFilter>().sharedMesh.uv = uv;
	}
	
	/// <summary>
	/// The mesh is resized first because SetStairs places the steps from the new renderer bounds.
	/// </summary>
	public void SetStairsParameters() {
		SetMeshSize(stairsCount);
		SetColliderSize(stairsCount);	
		// UV scale follows world size; with v_size 1 and 4 stairs, V spans 1.16.
		SetUvSize(u_size*STAIR_WIDTH, v_size*STAIR_HEIGHT*stairsCount);
		SetStairs();
	}
	
	// Receivers of ActorBehaviour's broadcasts: the actor drops through these stairs while ignored.
	private void StairsCollisionDisabled(GameObject actor) {
		foreach (Collider c in GetComponentsInChildren<Collider>()) Physics.IgnoreCollision(actor.collider, c, true);
	}
	
	private void StairsCollisionEnabled(GameObject actor) {
		foreach (Collider c in GetComponentsInChildren<Collider>()) Physics.IgnoreCollision(actor.collider, c, false);
	}
}
