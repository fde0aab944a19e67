/*
 * Finds a scene Transform by GameObject path and caches it, so the search runs on each access only
 * until a match is found.
 */
using UnityEngine;

namespace QUATELOR.TrailEffects {
    public class TransformSearchTarget : ITarget {
        string _path;
        Transform _cached;

        public TransformSearchTarget(string path) {
            _path = path;
        }

        public Transform TransformTo {
            get {
                // Unity's null check also treats a destroyed cached Transform as null, which
                // triggers a fresh search.
                if (_cached != null) {
                    return _cached;
                }
                GameObject go = GameObject.Find(_path);
                if (go != null) {
                    _cached = go.transform;
                }
                return _cached;
            }
        }
    }
}
