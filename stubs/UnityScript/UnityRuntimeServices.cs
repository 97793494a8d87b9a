// Replacement for UnityScript's runtime library (served by no registry): an enumerator with nothing in it.
using System.Collections;

namespace UnityScript.Lang
{
	public class UnityRuntimeServices
	{
		public static IEnumerator EmptyEnumerator { get { return new object[0].GetEnumerator(); } }
	}
}
