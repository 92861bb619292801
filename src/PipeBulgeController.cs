/*
 * Every frame, and also in edit mode, publishes this transform's position with thickness as the
 * global shader vector _Obstacle and strength as _BulgeStrength. OnDestroy overwrites _Obstacle
 * with fixed values.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PipeBulgeController : MonoBehaviour
{
	public float thickness = 100f;

	public float strength = 1;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		Shader.SetGlobalVector("_Obstacle", new Vector4(transform.position.x, transform.position.y, transform.position.z, thickness));
		Shader.SetGlobalFloat("_BulgeStrength", strength);
	}

	void OnDestroy()
	{
		Shader.SetGlobalVector("_Obstacle", new Vector4(100000, 100000, 100000, 100000));
	}
}
