/*
 * Static helpers for cursor picking, spawning and formatting. The picking methods cast one ray
 * from origin along direction, limited to maxDist and the given layers, then look for a marker
 * component on the collider hit. The Check and Get variants return detail objects that stay at
 * their invalid defaults on a miss or when the component is absent. The Is variants return only
 * the matching yes or no.
 */
using UnityEngine;

public static class Utils
{
    /// <summary>
    /// Every component is float.MaxValue, a value no ordinary position takes.
    /// </summary>
    public static Vector3 INVALID_VECTOR3 = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);

    public static Vector3 alignObjectToSurface(Vector3 surfaceNormal)
    {
        // LookRotation points local Z along the normal, and the 90 degree turn about local X then
        // swings local Y onto that normal, so the object's up faces out of the surface. The result
        // is returned as Euler angles in degrees.
        var rotation = Quaternion.LookRotation(surfaceNormal, new Vector3(0, 1, 0));
        rotation *= Quaternion.Euler(90, 0, 0);

        return rotation.eulerAngles;
    }

    public class PlacementInfo
    {
        public bool valid;
        public Vector3 normal;
        public Vector3 position;
        public PlacementTargetProvider.PlacementTypes placeTypes;
    }
    
    
    public static PlacementInfo GetAttachSurfaceAtCursor(Vector3 origin, Vector3 direction, float maxDist, LayerMask layersToCheck)
    {
        var res = new PlacementInfo();
        
        var cursorRay = new Ray(origin, direction);
        if (Physics.Raycast(cursorRay, out var hit, maxDist, layersToCheck))
        {
            var placementTargetProvider = hit.collider.GetComponent<PlacementTargetProvider>();
            if (placementTargetProvider == null)
            {
                return res;
            }
            
            // The provider may adjust the raw hit normal and point, so the stored values can
            // differ from the hit.
            res.normal = placementTargetProvider.GetPlacementNormal(hit.normal);
            res.position = placementTargetProvider.GetPlacementPosition(hit.point);
            res.valid = true;
            res.placeTypes = placementTargetProvider.AllowedPlacementTypes;
        }

        return res;
    }

    /// <summary>
    /// actual is true only when a redirect on the hit collider named a real PipeBody; otherwise the
    /// other fields stay null.
    /// </summary>
    public class PipeHit
    {
        public bool actual;
        public PipeBody pipe;
        public ConnectionPointBody farthest;
        public ConnectionPointBody closest;
    }
    
    public static PipeHit CheckPipeUnderCursor(Vector3 origin, Vector3 direction, float maxDist, LayerMask layersToCheck)
    {
        var res = new PipeHit();
        
        var cursorRay = new Ray(origin, direction);
        if (Physics.Raycast(cursorRay, out var hit, maxDist, layersToCheck))
        {
            var redirect = hit.collider.GetComponent<PipeBodySelectionRedirect>();
            if (redirect == null)
            {
                return res;
            }

            // The hit collider holds only the redirect, and the PipeBody it names supplies the
            // connection points ranked by distance from the hit point.
            var realPipe = redirect.redirectTo;

            if (realPipe != null)
            {
                res.pipe = realPipe;
                res.farthest = realPipe.GetFarthestPointFromLocation(hit.point);
                res.closest = realPipe.GetClosestPointFromLocation(hit.point);
                res.actual = true;
            }
        }

        return res;
    }

    public static IAmMovable CheckMovableEndUnderCursor(Vector3 origin, Vector3 direction, float maxDist,
        LayerMask layersToCheck)
    {
        var cursorRay = new Ray(origin, direction);
        if (Physics.Raycast(cursorRay, out var hit, maxDist, layersToCheck))
        {
            // Returns null both when the ray misses and when nothing on the hit object implements
            // IAmMovable.
            var movable = hit.collider.GetComponent<IAmMovable>();
            if (movable == null)
            {
                return null;
            }

            return movable;
        }

        return null;
    }

    public static bool IsPipeUnderCursor(Vector3 origin, Vector3 direction, float maxDist,
        LayerMask layersToCheck)
    {
        var cursorRay = new Ray(origin, direction);
        if (Physics.Raycast(cursorRay, out var hit, maxDist, layersToCheck))
        {
            var redirect = hit.collider.GetComponent<PipeBodySelectionRedirect>();
            if (redirect == null)
            {
                return false;
            }

            if (redirect.redirectTo != null)
            {
                return true;
            }
        }

        return false;
    }

    public static bool IsMovableUnderCursor(Vector3 origin, Vector3 direction, float maxDist,
        LayerMask layersToCheck)
    {
        var cursorRay = new Ray(origin, direction);
        if (Physics.Raycast(cursorRay, out var hit, maxDist, layersToCheck))
        {
            var movable = hit.collider.GetComponent<IAmMovable>();
            if (movable == null)
            {
                return false;
            }

            return true;
        }

        return false;
    }

    public static bool IsPipeEndUnderCursor(Vector3 origin, Vector3 direction, float maxDist,
        LayerMask layersToCheck)
    {
        var cursorRay = new Ray(origin, direction);
        if (Physics.Raycast(cursorRay, out var hit, maxDist, layersToCheck))
        {
            var pipeEnd = hit.collider.GetComponent<ConnectionPointBody>();
            if (pipeEnd == null)
            {
                return false;
            }

            return true;
        }

        return false;
    }

    public static bool IsPlaceableAreaUnderCursor(Vector3 origin, Vector3 direction, float maxDist,
        LayerMask layersToCheck, PlacementTargetProvider.PlacementTypes needed)
    {
        var cursorRay = new Ray(origin, direction);
        if (Physics.Raycast(cursorRay, out var hit, maxDist, layersToCheck))
        {
            var provider = hit.collider.GetComponent<PlacementTargetProvider>();
            if (provider == null)
            {
                return false;
            }

            // True only when the hit collider has a provider and that provider accepts the needed
            // placement types.
            return provider.CanNeededBePlacedHere(needed);
        }

        return false;
    }

    /// <summary>
    /// Instantiating under an inactive holder keeps the copy inactive while every MonoBehaviour is
    /// switched off, including those on inactive children. So none of them is enabled when the copy
    /// first becomes active. The copy then moves to parent, or to the scene root when parent is
    /// null, and is already out of the holder by the time the holder is destroyed.
    /// </summary>
    public static GameObject instantiateWithAllMonoBehavioursDisabled(GameObject prefab, Transform parent = null)
    {
        var faker = new GameObject();
        faker.SetActive(false);

        var newObject = GameObject.Instantiate(prefab, faker.transform, false);
        foreach (var mb in newObject.GetComponentsInChildren<MonoBehaviour>(true))
        {
            mb.enabled = false;
        }

        newObject.transform.SetParent(parent);

        GameObject.Destroy(faker);

        return newObject;
    }

    /// <summary>
    /// Peels off whole days, hours and minutes in turn: 3725 gives 1h and leaves 125, then 2m and
    /// leaves 5, giving "1h 2m 5s". A unit appears only when the remainder is strictly greater than
    /// it, so exactly 60 prints "60s" and exactly 3600 prints "60m 0s".
    /// </summary>
    public static string formatSecondsAsTime(double seconds)
    {
        var timeString = "";
        var t = seconds;
        if (t > 24 * 60 * 60)
        {
            var days = System.Math.Floor(t / (24 * 60 * 60));
            t -= days * 24 * 60 * 60;
            timeString += $"{days}d ";
        }

        if (t > 60 * 60)
        {
            var hours = System.Math.Floor(t / (60 * 60));
            t -= hours * 60 * 60;
            timeString += $"{hours}h ";
        }

        if (t > 60)
        {
            var minutes = System.Math.Floor(t / 60);
            t -= minutes * 60;
            timeString += $"{minutes}m ";
        }

        timeString += $"{System.Math.Floor(t)}s";

        return timeString;
    }
}
