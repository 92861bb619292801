using UnityEngine;

/// <summary>
/// Will shake the main camera according to the given intensity parameters.
/// </summary>
public class ScreenShakeControler : MonoBehaviour {
	private float CurrentIntensity;
	private float Falloff;

	private Camera MainCamera;
	private	Vector3 CameraStartPosition;
	private	Quaternion CameraStartRotation;

	void Start ()
	{
		//initialize these parameteres
		MainCamera = Camera.main;
		// The camera pose is captured once; every shake is an offset from it, and the camera goes
		// back to it when the shake ends.
		CameraStartPosition = MainCamera.transform.position;
		CameraStartRotation = MainCamera.transform.rotation;
	}
	
	void Update ()
	{
		//shake camera			
		MainCamera.transform.position = CameraStartPosition + (Vector3)Random.insideUnitCircle * CurrentIntensity;
		// The rotation components are jittered directly and not normalized, so the rotation is not
		// a unit quaternion.
		MainCamera.transform.rotation = new Quaternion(CameraStartRotation.x + Random.Range(-CurrentIntensity, CurrentIntensity) * .2f,
		                                              CameraStartRotation.y + Random.Range(-CurrentIntensity, CurrentIntensity) * .2f,
		                                              CameraStartRotation.z + Random.Range(-CurrentIntensity, CurrentIntensity) * .2f,
		                                              CameraStartRotation.w + Random.Range(-CurrentIntensity, CurrentIntensity) * .2f);
		
		//reduce CurrentIntensity by falloff value per frame until it 0, then stop
		CurrentIntensity -= Falloff * Time.deltaTime;
		// Stops once the intensity is below one frame's falloff. With a falloff of 0 it never
		// drops below zero, so the shake lasts until StopShake.
		if (CurrentIntensity < Falloff * Time.deltaTime) {
			CurrentIntensity = 0;
			MainCamera.transform.position = CameraStartPosition;
			MainCamera.transform.rotation = CameraStartRotation;
		}
	}

    /// <summary>
    /// Shake the camera
    /// </summary>
    /// <param name="intensity"> The intensity value determines the framewise range of the camera. Should never be higher than 1</param>
    /// <param name="fall_off"> The fall_off value determines by how much the CurrentIntensity of the shake should be reduced each frame until the Camera reaches its original potion and rotation</param>
    public void Shake (float intensity, float fall_off)
	{
		// A weaker shake never replaces a stronger one that is running; only a larger intensity
		// takes over, along with its falloff.
		if (CurrentIntensity < intensity)
		{
			CurrentIntensity = intensity;
			Falloff = fall_off;
        }
	}

    /// <summary>
    /// Starts the Shaking and makes it persistent. To stop this, call the method: StopShake()
    /// </summary>
    /// <param name="intensity"> The intensity value determines the framewise range of the camera. Should never be higher than 1</param>
    public void ShakeUntilFurtherNotice(float intensity)
    {
        Shake(intensity, 0f);
    }

    /// <summary>
    /// This method will stop the Shake().
    /// </summary>
    public void StopShake()
    {
        // Intensity 0 lets the next Update meet the stop condition and put the camera back to its
        // start pose.
        CurrentIntensity = 0;
    }
}
