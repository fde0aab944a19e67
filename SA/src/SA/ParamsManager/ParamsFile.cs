/*
 * One manifest entry. Format selects the loader, and ConvertToBaseClassOnly decides whether
 * ClassID picks the parse type.
 */
namespace SA.ParamsManager {
	public class ParamsFile {
		public string ClassID { get; set; }
		public string Path { get; set; }
		public bool Downloadable { get; set; }
		public string Format { get; set; }
		public bool ConvertToBaseClassOnly { get; set; }
		public bool ExplicitLoad { get; set; }
	}
}
