using UnityEngine;

[ExecuteInEditMode]
public class WallConstructor : MonoBehaviour {
	public float width;
	public float height;
	public float u_size;
	public float v_size;

	private float _collider_depth = 4f;
	/// <summary>
	/// rtl and ttb choose which edge stays fixed while resizing: the right or the bottom edge when
	/// true.
	/// </summary>
	private bool rtl;
	private bool ttb;
	//нижняя-левая точка графической поверхности стены, задается в мировых координатах
	private Vector3 resizePos;
	
	public bool ResizeToLeft{
		get{
			return this.rtl;
		}
		set {
			this.rtl = value;
			// The anchor is recomputed from the current bounds each time a side is chosen.
			this.UpdateResizePos();
		}
	}
	
	public bool ResizeToBottom{
		get{
			return this.ttb;
		}
		set {
			this.ttb = value;
			this.UpdateResizePos();
		}
	}

	/// <summary>
	/// Ищет граничные точки в мировом простанстве в случае
	/// изменения тирины и высоты, устанавливает граничные точки
	/// resizePos, в зависимости от значения rtl и ttb
	/// </summary>
	private void UpdateResizePos() {
		resizePos = new Vector3((this.rtl) ?
			renderer.bounds.max.x :
			renderer.bounds.min.x,
			(this.ttb) ?
			renderer.bounds.max.y :
			renderer.bounds.min.y, 0);
	}

	/// <summary>
	/// Двигает объект при изменении размера, что бы он изменялся
	/// сразу в само выбранное место
	/// </summary>
	private void UpdateMeshPos() {
		// The center is placed half a size away from the fixed edge, so only the opposite edge
		// moves.
		transform.position = new Vector3((this.rtl) ?
			resizePos.x - renderer.bounds.size.x/2 :
			resizePos.x + renderer.bounds.size.x/2,
			(this.ttb) ?
			resizePos.y - renderer.bounds.size.y/2 :
			resizePos.y + renderer.bounds.size.y/2,
			transform.position.z);
	}
	
	/// <summary>
	/// Меняем вершины меша в зависимости от ширины и высоты сцены
	/// </summary>
	/// <param name='wdth'>
	/// Тирина меша
	/// </param>
	/// <param name='hght'>
	/// Высота меша
	/// </param>
	private void SetMeshSize(float wdth, float hght){
		//обновляем текущие ширину и высоту для позиции
		//и задаем новые граничные точки
		this.UpdateResizePos();
		
		float wm = wdth/2;
		float hm = hght/2;
        Vector3[] verticles = new Vector3[]{
			new Vector3(-wm, hm, 0),
			new Vector3(wm, -hm, 0),
			new Vector3(-wm, -hm, 0),
			new Vector3(wm, hm, 0)
		};
		// обновляем вершины меша спрайта
        Mesh mesh = GetComponent<MeshFilter>().mesh;
        mesh.vertices = verticles;
		
		GetComponent<MeshFilter>().mesh.RecalculateBounds();
		
		//двигаем объект, что бы он остался в том же месте
		UpdateMeshPos();
	}
	

	private void SetColliderSize(float wdth, float hght) {
		if (GetComponent<BoxCollider>() != null) {
			// The collider is resized only if present; its depth is always 4.
			GetComponent<BoxCollider>().size = new Vector3(wdth, hght, _collider_depth);
		}
	}
	

	private void SetUvSize(float v, float u) {
		//правильно задаем текстурные координаты
		var uv = new Vector2[4];
		uv[0] = new Vector2(0, v);
		uv[1] = new Vector2(u, 0);
		uv[2] = new Vector2(0, 0);
		uv[3] = new Vector2(u, v);
		GetComponent<MeshFilter>().sharedMesh.uv = uv;
	}
	 
	public void SetWallParameters() {
		SetMeshSize(width, height);
		SetColliderSize(width, height);
		// Arguments go in the order (v, u), so the U span is u_size*width and the V span is
		// v_size*height.
		SetUvSize(v_size*height, u_size*width);
	}
}
