/*
 * Camera follow run in LateUpdate after the target has moved. Each frame the camera's yaw and
 * height ease toward the target's, and the camera is placed distance units behind the target along
 * the eased yaw, then aimed at it. Player.TurnCameraView changes height to switch views.
 */
using UnityEngine;
 
// 一个简单的平滑跟随相机。
// 使用目标的方向（旋转）和高度来调整相机的位置。
 
[AddComponentMenu("Camera-Control/Smooth Follow C#")]
public class SmoothFollow : MonoBehaviour
{
 	// 与目标的距离
 	public 	Transform	target;
 	public 	float 		distance = 10.0f;
 	public 	float 		height = 5.0f;
 	public	float 		heightDamping = 2.0f;
 	public 	float 		rotationDamping = 3.0f;
	
	void  LateUpdate (){
		if (!target)		return;
		
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		// The eased step is damping × deltaTime of the remaining gap: with damping 3 at 60 fps,
		// about 5% per frame.
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		// 将旋转值转化为四元数
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);

		// 将相机的位置设置为相对于角色，与高度
		transform.position = target.position;

		transform.position -= currentRotation * Vector3.forward * distance;

		transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

		transform.LookAt (target);
	}
}
