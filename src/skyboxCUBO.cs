using UnityEngine;

/// <summary>
/// Runs in edit mode too, so the fixed orientation also shows in the editor.
/// </summary>
[ExecuteInEditMode]
public class skyboxCUBO : MonoBehaviour {
	public Vector3 rotacion = new Vector3 (90.0f, 0, 0);

	// Use this for initialization
	void Start () {
		this.gameObject.hideFlags = HideFlags.None;
		
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// Runs after every Update each frame, so any other rotation is overwritten.
		transform.eulerAngles = rotacion;
	}
}
