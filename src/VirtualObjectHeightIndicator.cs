/*
 * Each frame, finds the nearest valid ARCore plane whose centre is at or below the object and has
 * the controller stretch its height indicator down to that plane. With no such plane, the
 * indicator is hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using GoogleARCore;

public class VirtualObjectHeightIndicator : MonoBehaviour
{
    public VirtualObjectController VirtualObject;

    /// <summary>
    /// Refilled in place by Frame.GetAllPlanes each frame rather than reallocated.
    /// </summary>
    List<TrackedPlane> arCoreDetectedPlanes = new List<TrackedPlane>();

    void Start ()
    {

    }
	
	void Update ()
    {
        ProcessARKitPlanes();
        ProcessARCorePlanes();
    }

    void ProcessARKitPlanes()
    {
    }

    void ProcessARCorePlanes()
    {
        float closestArCoreDistance = float.PositiveInfinity;
        TrackedPlane closestArCorePlane = null;

        Frame.GetAllPlanes(ref arCoreDetectedPlanes);

        //Process ARCore Extracted Planes
        foreach (var detectedPlane in arCoreDetectedPlanes)
        {
            if (detectedPlane.IsValid)
            {
                // Distance is measured to the plane's centre position, and planes above the object
                // are skipped.
                var distance = Vector3.Distance(detectedPlane.Position, VirtualObject.transform.position);
                if (distance < closestArCoreDistance)
                {
                    if (VirtualObject.transform.position.y >= detectedPlane.Position.y)
                    {
                        closestArCoreDistance = distance;
                        closestArCorePlane = detectedPlane;
                    }
                }
            }
        }

        if (closestArCorePlane != null)
        {
            // Switched on before sizing, so that ApplyScaleAndInsetToHeightIndicator can hide it
            // again when the size comes out non-positive.
            VirtualObject.HeightIndicatorOn = true;
            VirtualObject.ApplyScaleAndInsetToHeightIndicator(closestArCorePlane.Position);
        }
        else
        {
            VirtualObject.HeightIndicatorOn = false;
        }
    }

	void OnDestroy ()
    {
    }
}
