/*
 * Collects the type names of the components on a source UIWidget and on this object into two
 * property references. The source defaults to the parent's widget. AnimatedProperyReference keeps
 * a component type name, a property name and a field name as strings, and turns its stored type
 * string back into a Type on demand. AnimatedPropertyRatio holds a float array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace QUATELOR.Common.NAnimation.Animated
{
	[ExecuteInEditMode]
	public class AnimatedProperty : MonoBehaviour
	{
		private UIWidget mWidget;

		public UIWidget RelativeTo;
		public AnimatedProperyReference SourcePropertyName;
		public AnimatedProperyReference TargetPropertyName;
		public AnimatedPropertyRatio NormalizedValue;

		/// <summary>
		/// Both references are created here only when missing, keeping any serialized values.
		/// </summary>
		private void Awake()
		{
			// Awake runs before OnEnable, so both references exist when OnEnable fills their
			// lists.
			mWidget = GetComponent<UIWidget>();
			if (SourcePropertyName == null) SourcePropertyName = new AnimatedProperyReference();
			if (TargetPropertyName == null) TargetPropertyName = new AnimatedProperyReference();

			// Logs each stored target component name with a >>> prefix.
			foreach (var str in TargetPropertyName.ComponentsList)
			{
				Debug.Log(">>>" + str);
			}
		}

		private void OnEnable()
		{
			mWidget = GetComponent<UIWidget>();
			if (RelativeTo == null)
			{
				// Falls back to the UIWidget on the parent object; the error below follows when
				// the parent has none.
				RelativeTo = mWidget.transform.parent.gameObject.GetComponent<UIWidget>();
			}

			if (RelativeTo == null)
			{
				Debug.LogError(string.Format("Animation Error: Can not find UIWidget in parent: {0}",
					gameObject.name));
				return;
			}

			// Rebuilt on every enable, replacing the serialized list with the full type name of
			// each component on RelativeTo.
			SourcePropertyName.ComponentsList =
				RelativeTo.gameObject.GetComponents<Component>().Select(x => x.GetType().ToString()).
				           ToList();

			// Transform's type name is appended after the scanned names.
			SourcePropertyName.ComponentsList.Add(typeof(Transform).ToString());
			
			TargetPropertyName.ComponentsList = GetComponents<Component>().Select(x => x.GetType().ToString()).
			                                                               ToList();

			TargetPropertyName.ComponentsList.Add(typeof(Transform).ToString());

			
			LateUpdate();
		}

		private void LateUpdate()
		{
			if (mWidget != null && RelativeTo != null)
			{
			}
		}
	}

	[Serializable]
	public class AnimatedPropertyRatio
	{
		public float[] values;
		public AnimatedPropertyRatio(int len = 1)
		{
			// len sets the array length; the default gives a single value.
			values = new float[len];
		}
	}

	[Serializable]
	public class AnimatedProperyReference
	{
		[SerializeField]
		public List<string> ComponentsList = new List<string>();
		[SerializeField]
		public string POwnerType = typeof (Transform).ToString();
		
		[SerializeField]
		public string PName = string.Empty;

		[SerializeField]
		private string _pType = string.Empty;
		/// <summary>
		/// Returns null for an empty type name. Otherwise it asks AssemblyUtils, and when that
		/// gives null, for which GetTypeCode reports Empty, it falls back to GetType below.
		/// </summary>
		public Type PType
		{
			get
			{
				if (string.IsNullOrEmpty(_pType))
				{
					return null;
				}
				
				Core.Utilities.Assembly.AssemblyUtils.FindTypeFromLoadedAssemblies(_pType);
				var systemType = Core.Utilities.Assembly.AssemblyUtils.FindTypeFromLoadedAssemblies(_pType);
				if (Type.GetTypeCode(systemType) == TypeCode.Empty)
				{
					systemType = GetType(_pType); 
				}

				return systemType;
			}
		}
		
		[SerializeField]
		public string PField = string.Empty;

		
		/// <summary>
		/// Tries Type.GetType first. Failing that, it loads the assembly named by the text before
		/// the first dot, or Assembly-CSharp when there is no dot, and looks the type up there.
		/// Example: QUATELOR.Common.Foo loads assembly QUATELOR. Assembly.Load throws when no such
		/// assembly can be found.
		/// </summary>
		public static Type GetType(string TypeName)
		{
			var type = Type.GetType(TypeName);
			if (type != null)
				return type;

			string assemblyName = ("Assembly-CSharp");
			if (TypeName.Contains("."))
			{
				assemblyName = (TypeName.Substring(0, TypeName.IndexOf('.')));
			}
			System.Reflection.Assembly assembly = System.Reflection.Assembly.Load(assemblyName);
			if (assembly == null) return null;
			return assembly.GetType(TypeName);
		}
	}
}
