using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;

namespace CalroVex.InstrumentMercuryTga.Properties
{
	/// <summary>
	/// Indicates that the value of the marked element could be <c>null</c> sometimes,
	/// so checking for <c>null</c> is required before its usage.
	/// <example>[CanBeNull] public object Test() { return null; }</example>
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = false, Inherited = true)]
	public sealed class CanBeNullAttribute : Attribute
	{
	}

	/// <summary>
	/// Indicates that the value of the marked element could never be <c>null</c>.
	/// <example>[NotNull] public object Foo() { return null; }</example>
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = false, Inherited = true)]
	public sealed class NotNullAttribute : Attribute
	{
	}

	/// <summary>
	/// Indicates that the marked method builds string by format pattern and (optional) arguments.
	/// Parameter, which contains format string, should be given in constructor.
	/// The format string should be in <see cref="string.Format(IFormatProvider,string,object[])"/> -like form.
	/// </summary>
	[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
	public sealed class StringFormatMethodAttribute : Attribute
	{
		#region Constructors

		/// <param name="formatParameterName">
		/// Specifies which parameter of an annotated method should be treated as format-string
		/// </param>
		public StringFormatMethodAttribute(string formatParameterName)
		{
			// These attributes only store what they are given and change no runtime behaviour;
			// code analysis tools read them. The name is not checked against the annotated
			// method's parameters.
			FormatParameterName = formatParameterName;
		}
		#endregion
		#region Properties

		/// <summary>
		/// Gets the format parameter name
		/// </summary>
		public string FormatParameterName { get; private set; }

		#endregion
	}

	/// <summary>
	/// Indicates the value used in the marked element to specify a method that can be invoked via [Invoker(...)]
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
	public sealed class InvokerParameterNameAttribute : Attribute
	{
	}

	/// <summary>
	/// Indicates that the marked method is used to notify that a property value has changed.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
	public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
	{

	  /// <summary>
	  /// The parameterless form leaves ParameterName null.
	  /// </summary>
	  public NotifyPropertyChangedInvocatorAttribute()
		{
		}

	  /// <summary>
	  /// ParameterName is set only through this constructor and names the argument that carries the
	  /// property name.
	  /// </summary>
	  public NotifyPropertyChangedInvocatorAttribute(string parameterName)
		{
			ParameterName = parameterName;
		}

		public string ParameterName { get; private set; }
	}

	/// <summary>
	/// Describes a dependency between method input and output value.
	/// <see href="https://www.jetbrains.com/resharper/help/Code_Analysis__Value_Contracts.html#1-ContractAnnotation"/>.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
	public sealed class ContractAnnotationAttribute : Attribute
	{
		#region Constructors
		/// <param name="contract">"contract" tag of the annotation</param>
		public ContractAnnotationAttribute([NotNull] string contract)
			: this(contract, false)
		{
		}
		/// <param name="contract">"contract" tag of the annotation</param>
		/// <param name="forceFullStates">Force complete reference state analysis. This option could affect performance, but allows to more accurately analyze method behavior</param>
		public ContractAnnotationAttribute([NotNull] string contract, bool forceFullStates)
		{
			// The contract text is stored unparsed, so a malformed contract is not caught here.
			// AllowMultiple lets one method carry several contracts.
			Contract = contract;
			ForceFullStates = forceFullStates;
		}
		#endregion
		#region Properties

		/// <summary>
		/// Gets the "contract" tag value
		/// </summary>
		public string Contract { get; private set; }

		/// <summary>
		/// Gets a boolean flag that forces complete states analysis for a method. 
		/// </summary>
		public bool ForceFullStates { get; private set; }

		#endregion
	}

	/// <summary>
	/// Indicates whether the marked element should be localized or not.
	/// <example>[LocalizationRequiredAttribute(true)]
	/// public class Foo {
	///     private string str = "my string"; // Warning: Localizable string
	/// }</example>
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	public sealed class LocalizationRequiredAttribute : Attribute
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="LocalizationRequiredAttribute"/> class
		/// with <see cref="Required"/> property initialized to <c>true</c>.
		/// </summary>
		public LocalizationRequiredAttribute()
			: this(true)
		{
		}
		/// <param name="required"><c>true</c> if the element should be localized; otherwise, <c>false</c>.</param>
		public LocalizationRequiredAttribute(bool required)
		{
			// The parameterless constructor passes true here.
			Required = required;
		}
		#endregion
		#region Properties

		/// <summary>
		/// Gets a value indicating whether a element should be localized.
		/// </summary>
		/// <value><c>true</c> if a element should be localized; otherwise, <c>false</c>.</value>
		public bool Required { get; private set; }


		#endregion
	}

	/// <summary>
	/// Indicates the type parameter can not be applied with equality operator == or !=.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface, AllowMultiple = false, Inherited = true)]
	public sealed class CannotApplyEqualityOperatorAttribute : Attribute
	{
	  /// <summary>
	  /// Marker only; it carries no data.
	  /// </summary>
	  public CannotApplyEqualityOperatorAttribute()
		{
		}
	}

	/// <summary>
	/// Indicates the base type that a class marked with this attribute must derive from.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	[BaseTypeRequired(typeof(Attribute))]
	public sealed class BaseTypeRequiredAttribute : Attribute
	{
		#region Constructors
		/// <param name="baseType">The required base type.</param>
		public BaseTypeRequiredAttribute([NotNull] Type baseType)
		{
			// Null is not rejected here; the NotNull marks on the parameter and property are hints
			// to analysis only.
			BaseType = baseType;
		}
		#endregion
		#region Properties

		/// <summary>
		/// Gets the required base type.
		/// </summary>
		[NotNull]
		public Type BaseType { get; private set; }
		#endregion
	}
}
