/*
 * The name under which scripts mark their inspector test buttons ([ExposedMethod("Name")]). It
 * stands in the namespace that all of them import, so that BreadControl.cs can alias the same name
 * to ExposedMethodsService.ExposedMethodAttribute, the attribute this one is.
 */
namespace UnityEngine
{
	public class ExposedMethodAttribute : ExposedMethodsService.ExposedMethodAttribute
	{
		public ExposedMethodAttribute(string methodName) : base(methodName)
		{
		}
	}
}
