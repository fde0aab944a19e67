/*
 * Plain data holder for a stored map's hash, width, height and type code.
 */
namespace SA.ParamsManager {
    public class MapStorageManifest {
		public int MapHash { get; set; }
		public long Width { get; set; }
		public long Height { get; set; }
		public int MapType { get; set; }
    }
}
