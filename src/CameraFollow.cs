/*
 * Keeps a camera centred on the average position of a list of transforms and can zoom an
 * orthographic camera so they all fit. Transforms join and leave through MessageKit messages,
 * which CameraFollowed posts and AddTransformToFollow and RemoveTransformToFollow receive. Each
 * FixedUpdate eases the position toward the average and the orthographic size toward a padded
 * bounding box. It does nothing while the list is empty.
 */
using System.Collections.Generic;
using Prime31.MessageKit;
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    /// <summary>
    /// Needs to be orthographic only when zoom is used; its aspect is also read for the size math.
    /// </summary>
    public Camera _orthographicCamera;

    [Space]
    public List<Transform> _transformsToFollow;

    /// <summary>
    /// Fraction of the remaining gap closed each fixed step; 0 never moves, and 1 jumps straight to
    /// the average.
    /// </summary>
    [Space]
    [Range(0, 1)]
    public float _followLerpPercent;
    /// <summary>
    /// Same easing fraction, applied to the orthographic size instead of the position.
    /// </summary>
    [Range(0, 1)]
    public float _zoomLerpPercent;
    Transform _transform;

    /// <summary>
    /// Read once in Start, so the zoom math keeps using the aspect the camera had then.
    /// </summary>
    float _cameraAspectRatio;

    public bool _startAtObject = true;

    [Space]
    public bool _useZoom = true;
    /// <summary>
    /// Extra world units kept around the followed objects, vertically and, scaled by aspect,
    /// horizontally.
    /// </summary>
    public float _zoomPaddingOrthographicUnits = 5;
    /// <summary>
    /// Floor for the orthographic size, so the camera never zooms in closer than this.
    /// </summary>
    public float _minimumZoomOrthographicSize = 10;

    private void Start()
    {
        // Only logs and carries on; nothing here turns zoom off.
        if (_useZoom && !_orthographicCamera.orthographic)
        {
            Debug.LogError("Orthographic camera required for zooming");
        }

        _transform = transform;
        _cameraAspectRatio = _orthographicCamera.aspect;

        // The list can also be filled in the inspector; these observers add and remove entries at
        // runtime.
        MessageKit<Transform>.addObserver(MessageType.StartCameraFollow, AddTransformToFollow);
        MessageKit<Transform>.addObserver(MessageType.EndCameraFollow, RemoveTransformToFollow);

        if (_startAtObject)
        {
            StartCameraAtObject();
        }
    }

    private void OnDestroy()
    {
        // Unregisters the same two handlers added in Start, so later messages do not reach a
        // destroyed component.
        MessageKit<Transform>.removeObserver(MessageType.StartCameraFollow, AddTransformToFollow);
        MessageKit<Transform>.removeObserver(MessageType.EndCameraFollow, RemoveTransformToFollow);
    }

    void FixedUpdate()
    {
        // This guard also protects the averaging division and the [0] read in the bounding-box
        // helper.
        if (_transformsToFollow.Count == 0)
        {
            return;
        }

        var averageObjectPosition = GetAveragePositionOfObjects();

        // Lerp runs in 2D, so only x and y follow the objects.
        var objectPosition = (Vector3)Vector2.Lerp(_transform.position, averageObjectPosition, _followLerpPercent);
        // Restores the camera's own depth, which the Vector2 conversion set to zero.
        objectPosition.z = _transform.position.z;
        _transform.position = objectPosition;

        if (_useZoom)
        {
            // Eases toward the target size rather than jumping, so zoom changes spread over
            // several steps.
            _orthographicCamera.orthographicSize = Mathf.Lerp(_orthographicCamera.orthographicSize, GetNewOrthographicSize(), _zoomLerpPercent);
        }
    }

    public void AddTransformToFollow(Transform follow)
    {
        // No duplicate check, so adding the same transform twice weights it double in the average.
        _transformsToFollow.Add(follow);
    }

    public void RemoveTransformToFollow(Transform unfollow)
    {
        // List.Remove drops only the first matching entry and returns false when none is found.
        var success = _transformsToFollow.Remove(unfollow);

        if (!success)
        {
            Debug.Log("Unable to remove tranform from camera follow");
        }
    }

    private void StartCameraAtObject()
    {
        if (_transformsToFollow.Count == 0)
        {
            return;
        }

        // Snaps straight to the average without easing, so the first frame already frames the
        // objects.
        var objectPosition = (Vector3)GetAveragePositionOfObjects();
        
        objectPosition.z = _transform.position.z;

        _transform.position = objectPosition;
    }

    Vector2 GetAveragePositionOfObjects()
    {
        var positionVectorSum = Vector3.zero;

        foreach (var transformToFollow in _transformsToFollow)
        {
            positionVectorSum += transformToFollow.position;
        }

        // Callers return early on an empty list, so Count is never zero here.
        positionVectorSum /= _transformsToFollow.Count;

        return positionVectorSum;
    }

    float GetNewOrthographicSize()
    {
        var objectSizes = GetBoundingOrthographicSizeWithpadding();

        // Ortho size is half the view height, and half-width equals size times aspect. Dividing
        // the half-width by aspect gives the size that fits it.
        var width = objectSizes.x / _cameraAspectRatio;

        var newOrthoSize = _minimumZoomOrthographicSize;

        // Example: aspect 2, padding 5, and objects spanning 40 wide and 4 tall give half-sizes
        // (30, 7). Then 30 / 2 = 15 beats both 7 and the minimum 10, so the size is 15.
        if (Mathf.Max(objectSizes.y, width) > _minimumZoomOrthographicSize)
        {
            newOrthoSize = Mathf.Max(objectSizes.y, width);
        }

        return newOrthoSize;
    }

    Vector2 GetBoundingOrthographicSizeWithpadding()
    {
        // Starts min and max at the first object, so the scan needs no sentinel values.
        var objectLocation = _transformsToFollow[0].position;

        var min_x = objectLocation.x;
        var max_x = objectLocation.x;
        var min_y = objectLocation.y;
        var max_y = objectLocation.y;

        foreach (var transformToFollow in _transformsToFollow)
        {
            if (transformToFollow.position.x < min_x)
            {
                min_x = transformToFollow.position.x;
            }
            else if (transformToFollow.position.x > max_x)
            {
                max_x = transformToFollow.position.x;
            }

            if (transformToFollow.position.y < min_y)
            {
                min_y = transformToFollow.position.y;
            }
            else if (transformToFollow.position.y > max_y)
            {
                max_y = transformToFollow.position.y;
            }
        }

        // min_y - max_y is zero or negative; the Abs calls below turn both spans into positive
        // sizes.
        var boundingBox = new Vector2(max_x - min_x, min_y - max_y);

        boundingBox.x = Mathf.Abs(boundingBox.x);
        boundingBox.y = Mathf.Abs(boundingBox.y);

        // Horizontal padding is scaled by aspect so that, after the later divide by aspect, it
        // matches the vertical padding. It is doubled to cover both sides.
        boundingBox.x += _zoomPaddingOrthographicUnits * _cameraAspectRatio * 2;
        boundingBox.y += _zoomPaddingOrthographicUnits * 2;

        // Halves the full spans to match orthographicSize, which measures from centre to edge.
        boundingBox /= 2;

        return boundingBox;
    }
}
