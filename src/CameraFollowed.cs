/*
 * Announces this object's transform to camera followers through MessageKit when it starts and
 * withdraws it when destroyed, so CameraFollow tracks it for its lifetime.
 */
using Prime31.MessageKit;
using UnityEngine;

public class CameraFollowed : MonoBehaviour
{
	void Start()
    {
        MessageKit<Transform>.post(MessageType.StartCameraFollow, transform);
	}

    private void OnDestroy()
    {
        MessageKit<Transform>.post(MessageType.EndCameraFollow, transform);
    }
}
