/*
 * Camera constraint contract that is bound to a CameraController through Init, updated, and used
 * to clamp target positions.
 */
using UnityEngine;

public interface ICameraConstraints
{
	void Init(CameraController cc);
	
	void Update();
	
	Vector2 ClampTargetPosition(Vector2 position);
}
