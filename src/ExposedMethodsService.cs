/*
 * Inspector test buttons: a public string field marked [ExposedMethod("MethodName")] shows its
 * text as a button that calls the named method of the same component.
 */
using System;

public static class ExposedMethodsService
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true, Inherited = true)]
	public class ExposedMethodAttribute : Attribute
	{
		public readonly string MethodName;

		public ExposedMethodAttribute(string methodName)
		{
			MethodName = methodName;
		}
	}
}
