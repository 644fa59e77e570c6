using System;

namespace CalroVex.InstrumentMercuryTga.Properties
{
	/// <summary>
	/// Indicates that a parameter or method is an ASP.NET MVC partial view.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
	public sealed class AspMvcPartialViewAttribute : PathReferenceAttribute
	{ }

	/// <summary>
	/// Indicates Name property as path reference value.
	/// </summary>
	[
		AttributeUsage(
	  AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Field |
	  AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Method)]
	public class PathReferenceAttribute : Attribute
	{ }

	/// <summary>
	/// Indicates that a parameter or method is an ASP.NET MVC view.
	/// </summary>
	[
		AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)
	]
	public sealed class AspMvcViewAttribute : PathReferenceAttribute { }

	/// <summary>
	/// Indicates that a parameter is an ASP.NET MVC master page.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class AspMvcMasterAttribute : Attribute { }

	/// <summary>
	/// Indicates that the specified method is an ASP.NET MVC controller model argument.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class AspMvcModelTypeAttribute : Attribute { }

	/// <summary>
	/// Indicates that a parameter is an ASP.NET MVC template.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class AspMvcTemplateAttribute : Attribute { }

	/// <summary>
	/// Indicates that a parameter is an ASP.NET MVC display template.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class AspMvcDisplayTemplateAttribute : Attribute { }

	/// <summary>
	/// Indicates that a parameter is an ASP.NET MVC editor template.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class AspMvcEditorTemplateAttribute : Attribute { }

	/// <summary>
	/// Suppresses ASP.NET MVC view error checks for the marked class or method.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
	public sealed class AspMvcSupressViewErrorAttribute : Attribute { }

	/// <summary>
	/// Indicates that the marked parameter is an ASP.NET action selector.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
	public sealed class AspMvcActionSelectorAttribute : Attribute { }

	/// <summary>
	/// Marker attribute with no members. It can be placed on parameters only.
	/// </summary>
	[
		AttributeUsage(AttributeTargets.Parameter, Inherited = true)
	]
	public sealed class InstantHandleAttribute : Attribute
	{ }

	/// <summary>
	/// Marker attribute with no members. It can be placed on methods only.
	/// </summary>
	[
		AttributeUsage(AttributeTargets.Method, Inherited = true)
	]
	public sealed class PureAttribute : Attribute
	{ }

	/// <summary>
	/// AllowMultiple lets an assembly declare several formats. The constructor keeps no copy of
	/// format, so the value can be read only from the attribute's declaration through reflection
	/// metadata.
	/// </summary>
	[
		AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)
	]
	public sealed class AspMvcAreaViewLocationFormatAttribute : Attribute
	{
		public AspMvcAreaViewLocationFormatAttribute(string format)
		{ }
	}

	/// <summary>
	/// Same pattern as the area view location format attribute: repeatable at assembly level, with
	/// the format argument not stored.
	/// </summary>
	[
		AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)
	]
	public sealed class AspMvcAreaMasterLocationFormatAttribute : Attribute
	{
		public AspMvcAreaMasterLocationFormatAttribute(string format)
		{ }
	}

	/// <summary>
	/// Same pattern as the area view location format attribute: repeatable at assembly level, with
	/// the format argument not stored.
	/// </summary>
	[
		AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)
	]
	public sealed class AspMvcAreaPartialViewLocationFormatAttribute : Attribute
	{
		public AspMvcAreaPartialViewLocationFormatAttribute(string format)
		{ }
	}

	[
		AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter, Inherited = true)
	]
	public sealed class RazorSectionAttribute : Attribute
	{ }

	/// <summary>
	/// Same pattern as the area view location format attribute: repeatable at assembly level, with
	/// the format argument not stored.
	/// </summary>
	[
		AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)
	]
	public sealed class AspMvcViewLocationFormatAttribute : Attribute
	{
		public AspMvcViewLocationFormatAttribute(string format)
		{ }
	}

	/// <summary>
	/// Same pattern as the area view location format attribute: repeatable at assembly level, with
	/// the format argument not stored.
	/// </summary>
	[
		AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)
	]
	public sealed class AspMvcMasterLocationFormatAttribute : Attribute
	{
		public AspMvcMasterLocationFormatAttribute(string format)
		{ }
	}

	/// <summary>
	/// Same pattern as the area view location format attribute: repeatable at assembly level, with
	/// the format argument not stored.
	/// </summary>
	[
		AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)
	]
	public sealed class AspMvcPartialViewLocationFormatAttribute : Attribute
	{
		public AspMvcPartialViewLocationFormatAttribute(string format)
		{ }
	}
}
