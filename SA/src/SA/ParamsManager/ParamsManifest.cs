/*
 * List of parameter file entries, searched by ClassID in order.
 */
namespace SA.ParamsManager {
    using System.Collections.Generic;
    
    public class ParamsManifest {
		public List<ParamsFile> ParamsFiles { get; set; }        
    }
}
