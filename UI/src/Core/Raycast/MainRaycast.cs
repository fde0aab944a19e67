/*
 * Finds what is under the mouse by casting a ray from the main camera through the cursor and
 * sorting all hits nearest first. Fleet lines are chosen by the distance from the nearest hit
 * point to each line's ray. Other types are matched by a GameObject tag equal to the enum name.
 */
using System.Linq;
using Game.GlobalMode.Visual.Fleets;
using Game.LocalMode.Behaviour.Buildings;
using UnityEngine;

namespace Core.Raycast
{
    public class MainRaycast
    {
        public T Get<T>(RaycastableType expectedType) where T : Component
        {
            // The as cast gives null when the component found is not a T.
            return Get(expectedType) as T;
        }

        public Component Get(RaycastableType expectedType)
        {
            var result = Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition), Mathf.Infinity).ToList().OrderBy(hit => hit.distance);

            // No hits means null for every type.
            if (!result.Any())
                return null;

            if(expectedType == RaycastableType.FleetLine)
            {
                RaycastHit[] hits = result.ToArray();
                int count = hits.Length;
                float distMin = float.MaxValue;
                FleetLine bestResult = null;
                // The nearest hit of any kind is the reference point, whether or not it belongs to
                // a fleet line.
                Vector3 start = hits[0].point;
                for (int i = 0; i < count; i++)
                {
                    Transform child = hits[i].transform;
                    var line = child.GetComponent<FleetLine>();
                    if(line == null)
                    {
                        // A FleetLine may sit on the hit object or on its direct parent.
                        if (child.parent == null)
                            continue;
                        line = child.parent.GetComponent<FleetLine>();
                        if (line == null)
                            continue;
                    }

                    Ray ray = line.FleetLineRay;
                    // With Unity's normalized ray direction, the cross product magnitude is the
                    // point's perpendicular distance to the line: direction (1,0,0) from the
                    // origin and point (3,2,0) give 2.
                    float dist = Vector3.Cross(ray.direction, start - ray.origin).magnitude;
                    if(dist < distMin)
                    {
                        distMin = dist;
                        bestResult = line;
                    }
                }
                return bestResult;
            }

            foreach (var gameObject in result.Where(hit => hit.transform.gameObject.tag == expectedType.ToString()).Select(hit => hit.transform.gameObject))
            {
                switch (expectedType)
                {
                    case (RaycastableType.Building):
                        // BuildingVisual is looked up on the parent, then on the grandparent; the
                        // first tagged hit that has a grandparent ends the search, even if the
                        // result is null.
                        var parent = gameObject.transform.parent;

                        if (parent == null)
                            continue;

                        BuildingVisual buildingVisual = parent.GetComponent<BuildingVisual>();

                        if (buildingVisual != null)
                            return buildingVisual;

                        parent = parent.transform.parent;

                        if (parent == null)
                            continue;

                        return parent.GetComponent<BuildingVisual>();
                    case (RaycastableType.Planet):
                        // Planet hits are not resolved, so the loop ends and returns null.
                        break;

                    case (RaycastableType.FleetLine):
                        var line = gameObject.GetComponent<FleetLine>();
                        return line;
                }
            }
            return null;
        }
    }
}
