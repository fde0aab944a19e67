/*
 * Base for parameter documents: DocumentType starts as "PROD", and Load does nothing unless a
 * subclass overrides it.
 */
using System;

namespace SA.Shared.Logic.Parameters
{
	public class BaseParams
    {
		 public BaseParams()
		{
			DocumentType = "PROD";
		}
        public Int64 Timestamp { get; set; }
        public string DocumentType { get; set; }
		public string Tier { get; set; }
        public virtual void Load(dynamic documentObject)
        {
        }
    }
}
